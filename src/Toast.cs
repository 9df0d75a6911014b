using UnityEngine;

/// <summary>
/// Shows a short message over any scene for a number of seconds. Single instance kept across scene
/// loads.
/// </summary>
public class Toast : MonoBehaviour
{
	public static Toast instance;

	private const float DEFAULT_SECONDS = 2f;

	private string message;
	private bool realTime;
	private float hideAt;

	void Awake()
	{
		if(instance)
		{
			DestroyImmediate(gameObject);
		}
		else
		{
			DontDestroyOnLoad(gameObject);
			instance = this;
		}
	}

	public void Show(string message)
	{
		Show(message, true, DEFAULT_SECONDS);
	}

	/// <summary>
	/// With realTime the message stays its seconds even while the game is paused; otherwise it
	/// counts game time.
	/// </summary>
	public void Show(string message, bool realTime, float seconds)
	{
		this.message = message;
		this.realTime = realTime;
		hideAt = Now() + seconds;
	}

	float Now()
	{
		return realTime ? Time.realtimeSinceStartup : Time.time;
	}

	void OnGUI()
	{
		if(message == null)
		{
			return;
		}
		if(Now() >= hideAt)
		{
			message = null;
			return;
		}
		GUILayout.Label(message, GUI.skin.GetStyle("toast"));
	}
}
