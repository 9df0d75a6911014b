using UnityEngine;

/// <summary>
/// Types a text into the GUIText of this object, a few characters at a time. It runs on real time,
/// so it goes on while the game is paused.
/// </summary>
public class AnimateGuiText : MonoBehaviour
{
	public float charactersPerSecond = 40f;

	private GUIText guiText;
	private string value = string.Empty;
	private float shown;

	void Awake()
	{
		guiText = GetComponent<GUIText>();
	}

	public void SetValue(string value)
	{
		this.value = value;
		shown = 0;
		guiText.text = string.Empty;
	}

	void Update()
	{
		if(guiText.text.Length < value.Length)
		{
			shown += charactersPerSecond * Time.unscaledDeltaTime;
			guiText.text = value.Substring(0, Mathf.Min(value.Length, (int)shown));
		}
	}
}
