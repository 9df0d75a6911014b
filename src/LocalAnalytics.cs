using UnityEngine;

/// <summary>
/// Counts events on the device, in PlayerPrefs under the event type's name. Single instance kept
/// across scene loads.
/// </summary>
public class LocalAnalytics : MonoBehaviour
{
	public static LocalAnalytics instance;

	public enum ProfilerEventType
	{
		VIDEO_AD_VIEWED
	}

	public class ProfilerEvent
	{
		private readonly string key;

		public ProfilerEvent(ProfilerEventType type)
		{
			key = type.ToString();
		}

		public int count
		{
			get { return PlayerPrefs.GetInt(key, 0); }
		}

		public void Increment()
		{
			PlayerPrefs.SetInt(key, count + 1);
		}
	}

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

	public ProfilerEvent getEvent(ProfilerEventType type)
	{
		return new ProfilerEvent(type);
	}
}
