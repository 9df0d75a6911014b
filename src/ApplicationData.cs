using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The player's data shared by every scene: permissions, top score, settings, the state of the last
/// game and the achievements. Single instance kept across scene loads.
/// </summary>
public class ApplicationData : MonoBehaviour
{
	public static ApplicationData instance;

	private const string ACHIEVEMENT_URL_FORMAT = "http://games.example/ref/warofworlds/facebook/achievements/{0}/{1}.html";

	public bool hasBasicPermissions;
	public bool hasWritePermissions;
	public ObscuredLong topScore;
	public ObscuredBool PlayerExtraLifeRemaining;
	/// <summary>
	/// Holds only while the extra life is owned. Nothing in this project buys it, so it stays false.
	/// </summary>
	public bool InventoryHasExtraLife;
	public bool isPlayerStar;
	public GameState gameState = new GameState();
	public UserSetting userSetting = new UserSetting();
	public List<Achievement> achievements = new List<Achievement>();

	public class GameState
	{
		public int score;
		public int killCount;
		public float timeOfPlay;
	}

	/// <summary>
	/// Defaults as the Setting overlay's fields.
	/// </summary>
	public class UserSetting
	{
		public bool musicOn = true;
		public int hSpeedValue = 0;
		public bool recordingOn = true;
		public bool faceCamOn = true;
		public bool useJoyStick = false;
		public bool autoFireMode = true;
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
			TextStrings.Initialize();
			// "True" only when both permissions were held, as GameController stores it.
			hasBasicPermissions = hasWritePermissions = PlayerPrefs.GetString("FB_PERMISSIONS_KEY") == true.ToString();
			topScore = ObscuredPrefs.GetInt("LOCAL_TOPSCORE_KEY", 0);
			AddAchievement("killcount", "hunter", TextStrings.Achievements.Hunter, TextStrings.Achievements.HunterDescription);
			AddAchievement("killcount", "assassin", TextStrings.Achievements.Assassin, TextStrings.Achievements.AssassinDescription);
			AddAchievement("killcount", "slayer", TextStrings.Achievements.Slayer, TextStrings.Achievements.SlayerDescription);
			AddAchievement("killcount", "massacrer", TextStrings.Achievements.Massacrer, TextStrings.Achievements.MassacrerDescription);
			AddAchievement("score", "shooter", TextStrings.Achievements.Shooter, TextStrings.Achievements.ShooterDescription);
			AddAchievement("score", "killingspree", TextStrings.Achievements.KillingSpree, TextStrings.Achievements.KillingSpreeDescription);
			AddAchievement("score", "rampage", TextStrings.Achievements.Rampage, TextStrings.Achievements.RampageDescription);
			AddAchievement("score", "godlike", TextStrings.Achievements.Godlike, TextStrings.Achievements.GodlikeDescription);
			AddAchievement("timesurvival", "survivor", TextStrings.Achievements.Survivor, TextStrings.Achievements.SurvivorDescription);
			AddAchievement("timesurvival", "unbeatable", TextStrings.Achievements.Unbeatable, TextStrings.Achievements.UnbeatableDescription);
			AddAchievement("timesurvival", "invulnerable", TextStrings.Achievements.Invulnerable, TextStrings.Achievements.InvulnerableDescription);
			AddAchievement("timesurvival", "immortal", TextStrings.Achievements.Immortal, TextStrings.Achievements.ImmortalDescription);
			AddAchievement("timesurvival", "invincible", TextStrings.Achievements.Invincible, TextStrings.Achievements.InvincibleDescription);
		}
	}

	void AddAchievement(string group, string id, string name, string description)
	{
		achievements.Add(new Achievement(string.Format(ACHIEVEMENT_URL_FORMAT, group, id), name, description, new Texture2D(100, 100)));
	}

	/// <summary>
	/// An unlock is kept in PlayerPrefs under the achievement's url, as GameController's offline path
	/// writes it.
	/// </summary>
	public bool IsAchievementUnlocked(string url)
	{
		return PlayerPrefs.GetString(url) == true.ToString();
	}

	public void UnlockedAchievement(string url)
	{
		PlayerPrefs.SetString(url, true.ToString());
	}

	public int CountUnlockedAchievements()
	{
		return achievements.FindAll(a => IsAchievementUnlocked(a.url)).Count;
	}

	public bool canRecordVideo()
	{
		return Everyplay.IsSupported() && Everyplay.IsRecordingSupported() && userSetting.recordingOn;
	}

	/// <summary>
	/// The device's support only: faceCamOn is not read here, since the Setting row that turns it
	/// back on shows only while this holds.
	/// </summary>
	public bool canRecordFaceCam()
	{
		return Everyplay.FaceCamIsVideoRecordingSupported();
	}
}
