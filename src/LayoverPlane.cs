using UnityEngine;

/// <summary>
/// Base of the overlays shown over a scene (Settings, Achievements): the area they take, their
/// heading, and the close button and back key that close them by deactivating the overlay.
/// </summary>
public class LayoverPlane : MonoBehaviour
{
	/// <summary>
	/// Top-left corner, width and height of the overlay as fractions of the screen; the subclasses
	/// also scale their gaps by width and height.
	/// </summary>
	protected Vector2 pivot = new Vector2(0.05f, 0.1f);
	protected float width = 0.9f;
	protected float height = 0.8f;
	protected string heading = string.Empty;
	protected string subHeading = string.Empty;

	protected void OnEnable()
	{
		subHeading = string.Empty;
	}

	protected void OnDisable()
	{
	}

	protected void Update()
	{
		if(EscapeButtonCheck.IsEscape())
		{
			Close();
		}
	}

	void Close()
	{
		gameObject.SetActive(false);
	}

	protected void OnGUIStart()
	{
		GUILayout.BeginArea(new Rect(pivot.x * Screen.width, pivot.y * Screen.height, width * Screen.width, height * Screen.height));
		GUILayout.Label(heading, GUI.skin.GetStyle("heading"));
		if(!string.IsNullOrEmpty(subHeading))
		{
			GUILayout.Label(subHeading, GUI.skin.GetStyle("subHeading"));
		}
	}

	protected void OnGuiEnd()
	{
		if(GUILayout.Button(TextStrings.MainMenu.CloseButtonText, GUI.skin.GetStyle("button")))
		{
			Close();
		}
		GUILayout.EndArea();
	}
}
