using UnityEngine;

/// <summary>
/// The instructions shown in place of the HUD on the first visits to the game. A tap closes it.
/// </summary>
public class HelpPlane : MonoBehaviour
{
	private const int MAX_VISITS = 3;

	private GameObject guiPlane;

	/// <summary>
	/// Counts this visit and tells whether the plane is still to be shown; when it is not, the plane
	/// hides itself.
	/// </summary>
	public bool CheckVisibility(GameObject guiPlane)
	{
		this.guiPlane = guiPlane;
		string key = EventVisibilityManager.HelpEvents.InstructionScreen.ToString();
		int visits = PlayerPrefs.GetInt(key, 0);
		if(visits >= MAX_VISITS)
		{
			gameObject.SetActive(false);
			return false;
		}
		PlayerPrefs.SetInt(key, visits + 1);
		return true;
	}

	void Update()
	{
		for(int i = 0; i < Input.touchCount; i++)
		{
			if(Input.GetTouch(i).phase == TouchPhase.Ended)
			{
				gameObject.SetActive(false);
				guiPlane.SetActive(true);
				return;
			}
		}
	}

	void OnGUI()
	{
		GUILayout.Label(ApplicationData.instance.userSetting.useJoyStick ? TextStrings.HelpPlane.MoveJoystick : TextStrings.HelpPlane.MoveTilt);
		GUILayout.Label(ApplicationData.instance.userSetting.autoFireMode ? TextStrings.HelpPlane.AutoFire : TextStrings.HelpPlane.NonAutoFire);
	}
}
