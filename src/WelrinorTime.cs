using UnityEngine;

public class WelrinorTime
{
	/// <summary>
	/// Both clocks are in seconds; timeSinceLevelLoad restarts at zero on each level load.
	/// </summary>
	public static float getTime(bool timeScaleAgnostic = false)
	{
		if(timeScaleAgnostic)
			return Time.timeSinceLevelLoad;
		else
			return Time.time;
	}
}
