using UnityEngine;

public class WelrinorTime
{
	/// <summary>
	/// Both clocks are in seconds; realtimeSinceStartup runs on while the time scale is 0.
	/// </summary>
	public static float getTime(bool timeScaleAgnostic = false)
	{
		if(timeScaleAgnostic)
			return Time.realtimeSinceStartup;
		else
			return Time.time;
	}
}
