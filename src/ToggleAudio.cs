using UnityEngine;

/// <summary>
/// The menu's music, on the AudioSource of this object.
/// </summary>
public class ToggleAudio : MonoBehaviour
{
	public void Toggle(bool on)
	{
		GetComponent<AudioSource>().mute = !on;
	}
}
