using UnityEngine;

/// <summary>
/// The menu's music, on the AudioSource of this object; it starts as the saved setting says.
/// </summary>
public class ToggleAudio : MonoBehaviour
{
	void Start()
	{
		Toggle(ApplicationData.instance.userSetting.musicOn);
	}

	public void Toggle(bool on)
	{
		GetComponent<AudioSource>().mute = !on;
	}
}
