using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The main menu scene's controller. It reads the saved settings and pauses the menu while an
/// outside screen (an ad, a social dialog) covers it.
/// </summary>
public class MainMenuController : MonoBehaviour, IFbUtil
{
	private float timeScaleInitial = 1f;

	void Awake()
	{
		ReadSettingsPrefs();
	}

	/// <summary>
	/// Reads back the SETTING_* keys the Setting overlay writes; the booleans are stored as "True" or
	/// "False". A key never written leaves its setting as it is.
	/// </summary>
	public void ReadSettingsPrefs()
	{
		ApplicationData.UserSetting userSetting = ApplicationData.instance.userSetting;
		userSetting.hSpeedValue = PlayerPrefs.GetInt("SETTING_HSPEED", userSetting.hSpeedValue);
		userSetting.musicOn = ReadBool("SETTING_MUSIC", userSetting.musicOn);
		userSetting.recordingOn = ReadBool("SETTING_RECORDING", userSetting.recordingOn);
		userSetting.faceCamOn = ReadBool("SETTING_FACECAM", userSetting.faceCamOn);
		userSetting.useJoyStick = ReadBool("SETTING_JOYSTICK", userSetting.useJoyStick);
		userSetting.autoFireMode = ReadBool("SETTING_AUTOFIRE", userSetting.autoFireMode);
	}

	bool ReadBool(string key, bool defaultValue)
	{
		return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key) == true.ToString() : defaultValue;
	}

	#region IFbUtil implementation

	void IFbUtil.HideGame()
	{
		timeScaleInitial = Time.timeScale;
		Time.timeScale = 0;
	}

	void IFbUtil.ShowGame()
	{
		Time.timeScale = timeScaleInitial;
	}

	// The menu shows none of the social results.
	void IFbUtil.LoginSuccess() { }
	void IFbUtil.LoginFail(string error) { }
	void IFbUtil.PlayerInfoSuccess(PlayerInfo info) { }
	void IFbUtil.PlayerScoreSuccess(ScoreInfo info) { }
	void IFbUtil.FriendsScoreSuccess(List<ScoreInfo> info) { }
	void IFbUtil.PlayerAchievementsSuccess(List<AchievementInfo> info) { }
	void IFbUtil.PlayerPermissionsSuccess(Permissions info) { }
	void IFbUtil.PostScoreSuccess(bool success, int errorCode) { }
	void IFbUtil.PostAchievementSuccess(bool success, int errorCode) { }

	#endregion
}
