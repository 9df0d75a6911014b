/*
 * Holds the game's user-facing strings as public static fields grouped in nested classes, with
 * English text as the initializers. Initialize may switch LanguageManager to the device language
 * and then overwrites most fields with values looked up by key. Callers read the fields directly,
 * so anything read before Initialize runs gets the English initializer. A few fields are never
 * looked up and stay in English in every language. Tips also builds combined messages, joining a
 * title and a description and picking a random variant for some of them.
 */
using UnityEngine;
using System;

/// <summary>
/// Never instantiated in the shown code; every member, including those of the nested classes, is
/// static.
/// </summary>
public class TextStrings  {
	/// <summary>
	/// Replaced by the "GameNameText" lookup in Initialize; this is the only key without a group
	/// prefix.
	/// </summary>
	public static string GameNameText = "War of Worlds";


	/// <summary>
	/// The language switch has to happen before the lookups, because each GetTextValue call reads
	/// from whatever language LanguageManager currently has selected. Calling Initialize again
	/// re-reads every key and overwrites the fields again.
	/// </summary>
	public static void Initialize () {
		string systemLanguage = LanguageManager.Instance.GetSystemLanguage();
		// The language only changes when the device language is both different from the default
		// and supported. In any other case, lookups use the language LanguageManager already has
		// selected.
		if (systemLanguage != LanguageManager.Instance.defaultLanguage 
		    && LanguageManager.Instance.IsLanguageSupported(systemLanguage)) {
			LanguageManager.Instance.ChangeLanguage(systemLanguage);
		}
		GameNameText = LanguageManager.Instance.GetTextValue("GameNameText");

		// Keys follow the pattern "Group.Field", matching the nested class and field names.
		// Renaming a field without renaming its key breaks the link. MainMenu.LeaderboardScoreText
		// has no lookup here and keeps its initializer.
		TextStrings.MainMenu.CloseButtonText = LanguageManager.Instance.GetTextValue("MainMenu.CloseButtonText");
		TextStrings.MainMenu.PlayerNameText = LanguageManager.Instance.GetTextValue("MainMenu.PlayerNameText");
		TextStrings.MainMenu.PlayerScoreText = LanguageManager.Instance.GetTextValue("MainMenu.PlayerScoreText");
		TextStrings.MainMenu.LoginFailedText = LanguageManager.Instance.GetTextValue("MainMenu.LoginFailedText");
		TextStrings.MainMenu.LeaderboardRankText = LanguageManager.Instance.GetTextValue("MainMenu.LeaderboardRankText");
		TextStrings.MainMenu.LeaderboardLoginText = LanguageManager.Instance.GetTextValue("MainMenu.LeaderboardLoginText");

		// All eleven Settings fields are loaded. They supply the labels and On/Off captions drawn
		// by the Setting screen.
		TextStrings.Settings.SettingText = LanguageManager.Instance.GetTextValue("Settings.SettingText");
		TextStrings.Settings.SpeedText = LanguageManager.Instance.GetTextValue("Settings.SpeedText");
		TextStrings.Settings.SlowText = LanguageManager.Instance.GetTextValue("Settings.SlowText");
		TextStrings.Settings.FastText = LanguageManager.Instance.GetTextValue("Settings.FastText");
		TextStrings.Settings.MusicText = LanguageManager.Instance.GetTextValue("Settings.MusicText");
		TextStrings.Settings.RecordingText = LanguageManager.Instance.GetTextValue("Settings.RecordingText");
		TextStrings.Settings.OnText = LanguageManager.Instance.GetTextValue("Settings.OnText");
		TextStrings.Settings.OffText = LanguageManager.Instance.GetTextValue("Settings.OffText");
		TextStrings.Settings.FaceCamText = LanguageManager.Instance.GetTextValue("Settings.FaceCamText");
		TextStrings.Settings.UseJoystickText = LanguageManager.Instance.GetTextValue("Settings.UseJoystickText");
		TextStrings.Settings.AutoFireText = LanguageManager.Instance.GetTextValue("Settings.AutoFireText");

		// GameOver has one field, and it is loaded.
		TextStrings.GameOver.NewHighScoreText = LanguageManager.Instance.GetTextValue("GameOver.NewHighScoreText");

		// Loads all 28 Achievements fields: AchievementsText, OfText, and thirteen
		// name/description pairs.
		TextStrings.Achievements.AchievementsText = LanguageManager.Instance.GetTextValue("Achievements.AchievementsText");
		TextStrings.Achievements.OfText = LanguageManager.Instance.GetTextValue("Achievements.OfText");
		TextStrings.Achievements.Hunter = LanguageManager.Instance.GetTextValue("Achievements.Hunter");
		TextStrings.Achievements.HunterDescription = LanguageManager.Instance.GetTextValue("Achievements.HunterDescription");
		TextStrings.Achievements.Assassin = LanguageManager.Instance.GetTextValue("Achievements.Assassin");
		TextStrings.Achievements.AssassinDescription = LanguageManager.Instance.GetTextValue("Achievements.AssassinDescription");
		TextStrings.Achievements.Slayer = LanguageManager.Instance.GetTextValue("Achievements.Slayer");
		TextStrings.Achievements.SlayerDescription = LanguageManager.Instance.GetTextValue("Achievements.SlayerDescription");
		TextStrings.Achievements.Massacrer = LanguageManager.Instance.GetTextValue("Achievements.Massacrer");
		TextStrings.Achievements.MassacrerDescription = LanguageManager.Instance.GetTextValue("Achievements.MassacrerDescription");
		TextStrings.Achievements.Shooter = LanguageManager.Instance.GetTextValue("Achievements.Shooter");
		TextStrings.Achievements.ShooterDescription = LanguageManager.Instance.GetTextValue("Achievements.ShooterDescription");
		TextStrings.Achievements.KillingSpree = LanguageManager.Instance.GetTextValue("Achievements.KillingSpree");
		TextStrings.Achievements.KillingSpreeDescription = LanguageManager.Instance.GetTextValue("Achievements.KillingSpreeDescription");
		TextStrings.Achievements.Rampage = LanguageManager.Instance.GetTextValue("Achievements.Rampage");
		TextStrings.Achievements.RampageDescription = LanguageManager.Instance.GetTextValue("Achievements.RampageDescription");
		TextStrings.Achievements.Godlike = LanguageManager.Instance.GetTextValue("Achievements.Godlike");
		TextStrings.Achievements.GodlikeDescription = LanguageManager.Instance.GetTextValue("Achievements.GodlikeDescription");
		TextStrings.Achievements.Survivor = LanguageManager.Instance.GetTextValue("Achievements.Survivor");
		TextStrings.Achievements.SurvivorDescription = LanguageManager.Instance.GetTextValue("Achievements.SurvivorDescription");
		TextStrings.Achievements.Unbeatable = LanguageManager.Instance.GetTextValue("Achievements.Unbeatable");
		TextStrings.Achievements.UnbeatableDescription = LanguageManager.Instance.GetTextValue("Achievements.UnbeatableDescription");
		TextStrings.Achievements.Invulnerable = LanguageManager.Instance.GetTextValue("Achievements.Invulnerable");
		TextStrings.Achievements.InvulnerableDescription = LanguageManager.Instance.GetTextValue("Achievements.InvulnerableDescription");
		TextStrings.Achievements.Immortal = LanguageManager.Instance.GetTextValue("Achievements.Immortal");
		TextStrings.Achievements.ImmortalDescription = LanguageManager.Instance.GetTextValue("Achievements.ImmortalDescription");
		TextStrings.Achievements.Invincible = LanguageManager.Instance.GetTextValue("Achievements.Invincible");
		TextStrings.Achievements.InvincibleDescription = LanguageManager.Instance.GetTextValue("Achievements.InvincibleDescription");

		// Five of the six Facebook fields are loaded; PostActionLove has no lookup and stays in
		// English.
		TextStrings.Facebook.PostDescription = LanguageManager.Instance.GetTextValue("Facebook.PostDescription");
		TextStrings.Facebook.PostTitleLoser = LanguageManager.Instance.GetTextValue("Facebook.PostTitleLoser");
		TextStrings.Facebook.PostTitleRunner = LanguageManager.Instance.GetTextValue("Facebook.PostTitleRunner");
		TextStrings.Facebook.PostTitleWinner = LanguageManager.Instance.GetTextValue("Facebook.PostTitleWinner");
		TextStrings.Facebook.EveryplayPostTitle = LanguageManager.Instance.GetTextValue("Facebook.EveryplayPostTitle");

		TextStrings.Toast.VideoPosted = LanguageManager.Instance.GetTextValue("Toast.VideoPosted");
		TextStrings.Toast.PhotoPosted = LanguageManager.Instance.GetTextValue("Toast.PhotoPosted");

		// Loads all five dialog captions.
		TextStrings.Dialogs.Never = LanguageManager.Instance.GetTextValue("Dialogs.Never");
		TextStrings.Dialogs.No = LanguageManager.Instance.GetTextValue("Dialogs.No");
		TextStrings.Dialogs.SureExit = LanguageManager.Instance.GetTextValue("Dialogs.SureExit");
		TextStrings.Dialogs.Yes = LanguageManager.Instance.GetTextValue("Dialogs.Yes");
		TextStrings.Dialogs.Dismiss = LanguageManager.Instance.GetTextValue("Dialogs.Dismiss");

		// Loads all seven Billing fields.
		TextStrings.Billing.BillingNotSupported = LanguageManager.Instance.GetTextValue("Billing.BillingNotSupported");
		TextStrings.Billing.Coins = LanguageManager.Instance.GetTextValue("Billing.Coins");
		TextStrings.Billing.Inventory = LanguageManager.Instance.GetTextValue("Billing.Inventory");
		TextStrings.Billing.Purchased = LanguageManager.Instance.GetTextValue("Billing.Purchased");
		TextStrings.Billing.Using = LanguageManager.Instance.GetTextValue("Billing.Using");
		TextStrings.Billing.ExtralifeForever = LanguageManager.Instance.GetTextValue("Billing.ExtralifeForever");
		TextStrings.Billing.AlreadyPurchased = LanguageManager.Instance.GetTextValue("Billing.AlreadyPurchased");

		// Tip titles and descriptions are loaded separately. The Tips helpers join them later, so
		// the separator itself is never translated.
		TextStrings.Tips.TrySetting1 = LanguageManager.Instance.GetTextValue("Tips.TrySetting1");
		TextStrings.Tips.TrySetting1Desc = LanguageManager.Instance.GetTextValue("Tips.TrySetting1Desc");
		TextStrings.Tips.TrySetting2 = LanguageManager.Instance.GetTextValue("Tips.TrySetting2");
		TextStrings.Tips.TrySetting2Desc = LanguageManager.Instance.GetTextValue("Tips.TrySetting2Desc");
		TextStrings.Tips.TrySetting3 = LanguageManager.Instance.GetTextValue("Tips.TrySetting3");
		TextStrings.Tips.TrySetting3Desc = LanguageManager.Instance.GetTextValue("Tips.TrySetting3Desc");
		TextStrings.Tips.WatchVideo1 = LanguageManager.Instance.GetTextValue("Tips.WatchVideo1");
		TextStrings.Tips.WatchVideo1Desc = LanguageManager.Instance.GetTextValue("Tips.WatchVideo1Desc");
		TextStrings.Tips.ShareVideo1 = LanguageManager.Instance.GetTextValue("Tips.ShareVideo1");
		TextStrings.Tips.ShareVideo1Desc = LanguageManager.Instance.GetTextValue("Tips.ShareVideo1Desc");
		TextStrings.Tips.Rate1 = LanguageManager.Instance.GetTextValue("Tips.Rate1");
		TextStrings.Tips.Rate1Desc = LanguageManager.Instance.GetTextValue("Tips.Rate1Desc");
		TextStrings.Tips.Rate2 = LanguageManager.Instance.GetTextValue("Tips.Rate2");
		TextStrings.Tips.Rate2Desc = LanguageManager.Instance.GetTextValue("Tips.Rate2Desc");
		TextStrings.Tips.Rate3 = LanguageManager.Instance.GetTextValue("Tips.Rate3");
		TextStrings.Tips.Rate3Desc = LanguageManager.Instance.GetTextValue("Tips.Rate3Desc");
		TextStrings.Tips.Rate4 = LanguageManager.Instance.GetTextValue("Tips.Rate4");
		TextStrings.Tips.Rate4Desc = LanguageManager.Instance.GetTextValue("Tips.Rate4Desc");
		TextStrings.Tips.Rate5 = LanguageManager.Instance.GetTextValue("Tips.Rate5");
		TextStrings.Tips.Rate5Desc = LanguageManager.Instance.GetTextValue("Tips.Rate5Desc");

		// Loads all six HelpPlane fields.
		TextStrings.HelpPlane.MoveTilt = LanguageManager.Instance.GetTextValue("HelpPlane.MoveTilt");
		TextStrings.HelpPlane.MoveJoystick = LanguageManager.Instance.GetTextValue("HelpPlane.MoveJoystick");
		TextStrings.HelpPlane.AutoFire = LanguageManager.Instance.GetTextValue("HelpPlane.AutoFire");
		TextStrings.HelpPlane.NonAutoFire = LanguageManager.Instance.GetTextValue("HelpPlane.NonAutoFire");
		TextStrings.HelpPlane.SwitchToJoystick = LanguageManager.Instance.GetTextValue("HelpPlane.SwitchToJoystick");
		TextStrings.HelpPlane.SwitchToTilt = LanguageManager.Instance.GetTextValue("HelpPlane.SwitchToTilt");
	}

	/// <summary>
	/// Tip titles paired with descriptions. The combining methods return the two parts joined by
	/// NEWLINE, reading the current field values each time they are called, so results follow
	/// whatever Initialize loaded.
	/// </summary>
	public class Tips{
		/// <summary>
		/// A space, two line breaks and a space, which leaves a blank line between the title and
		/// the description.
		/// </summary>
		private const string NEWLINE = " \n\n ";
		public static string TrySetting1 = "Moving too Slow?";
		public static string TrySetting1Desc = "Consider changing speed in Setting";
		public static string TrySetting2 = "Tilt Vs Joystick";
		public static string TrySetting2Desc = "Consider changing play mode in Setting";
		public static string TrySetting3 = "Like Auto-Fire?";
		public static string TrySetting3Desc = "Consider changing auto-fire in Setting";
		public static string WatchVideo1 = "Well played";
		public static string WatchVideo1Desc = "Watch your gameplay tape recording";
		public static string ShareVideo1 = "Nice run";
		public static string ShareVideo1Desc = "Share your gameplay tape recording";
		public static string Rate1 = "Please rate us";
		public static string Rate1Desc = " Good karma gauranteed";
		public static string Rate2 = "Rate War of Worlds";
		public static string Rate2Desc = "Good luck gauranteed";
		public static string Rate3 = "Rate War of Worlds";
		public static string Rate3Desc = "We would love to have 5 stars from you";
		public static string Rate4 = "Rate us";
		public static string Rate4Desc = "Shine brighter and higher";
		public static string Rate5 = "Rate War of Worlds";
		public static string Rate5Desc = "It will not take more than a minute";

		/// <summary>
		/// The int overload of UnityEngine.Random.Range excludes its upper bound, so this picks 1,
		/// 2 or 3, each handled by its own case.
		/// </summary>
		public static string TrySetting() {
			return TrySetting(UnityEngine.Random.Range(1,4));
		}

		/// <summary>
		/// Picks 1 through 5, since the upper bound 6 is excluded; every result has its own case.
		/// </summary>
		public static string RateMe() {
			return RateMe(UnityEngine.Random.Range(1,6));
		}

		/// <summary>
		/// Only one variant exists, so there is no random pick.
		/// </summary>
		public static string WatchVideo() {
			return WatchVideo1 + NEWLINE + WatchVideo1Desc;
		}

		public static string ShareVideo() {
			return ShareVideo1 + NEWLINE + ShareVideo1Desc;
		}

		/// <summary>
		/// For example, TrySetting(2) returns "Tilt Vs Joystick", then NEWLINE, then "Consider
		/// changing play mode in Setting". Any index outside 1 to 3, such as 0 or 7, falls back to
		/// the first variant.
		/// </summary>
		public static string TrySetting (int index) {
			switch (index) {
			case 1:
				return TrySetting1 + NEWLINE + TrySetting1Desc;
			case 2:
				return TrySetting2 + NEWLINE + TrySetting2Desc;
			case 3:
				return TrySetting3 + NEWLINE + TrySetting3Desc;
			default:
				return TrySetting1 + NEWLINE + TrySetting1Desc;
			}
		}

		/// <summary>
		/// Indexes 1 to 5 map to the matching pair. Any other value, such as 0 or -3, returns the
		/// fifth variant instead of failing.
		/// </summary>
		public static string RateMe (int index) {
			switch (index) {
			case 1:
				return Rate1 + NEWLINE + Rate1Desc;
			case 2:
				return Rate2 + NEWLINE + Rate2Desc;
			case 3:
				return Rate3 + NEWLINE + Rate3Desc;
			case 4:
				return Rate4 + NEWLINE + Rate4Desc;
			case 5:
				return Rate5 + NEWLINE + Rate5Desc;
			default:
				return Rate5 + NEWLINE + Rate5Desc;
			}			
		}
	}


	/// <summary>
	/// All of these are overwritten by Initialize with their "Billing." keys.
	/// </summary>
	public class Billing {
		public static string BillingNotSupported = "Billing not supported. Please enable In App Purchase.";
		public static string Coins = "Coins";
		public static string Purchased = "Purchased";
		public static string Inventory = "Inventory";
		public static string Using = "Using";
		public static string ExtralifeForever = "Extra Life Forever";
		public static string AlreadyPurchased = "Already purchased";
	}

	/// <summary>
	/// Short button and prompt captions, all loaded under "Dialogs." keys.
	/// </summary>
	public class Dialogs {
		public static string Dismiss = "Dismiss";
		public static string Yes = "Yes";
		public static string No = "No";
		public static string Never = "Never";
		public static string SureExit = "Do you want to exit?";
	}

	/// <summary>
	/// Six of these seven fields are loaded in Initialize.
	/// </summary>
	public class MainMenu {
		public static string CloseButtonText = "Close";
		public static string PlayerNameText = "Guest";
		public static string PlayerScoreText = "WoW: ";
		public static string LoginFailedText = "Login failed..";
		public static string LeaderboardRankText = "Rank#";
		public static string LeaderboardLoginText = "Login to see friends";
		/// <summary>
		/// No lookup exists for this field, so it keeps its initializer in every language.
		/// </summary>
		public static string LeaderboardScoreText = "";
	}

	/// <summary>
	/// Never touched by Initialize, so these names are the same whatever the language.
	/// </summary>
	public class DummyNames {
		public static string Female1 = "Kate";
		public static string Female2 = "Britney";
		public static string Female3 = "Penelope";
		public static string Male1 = "Tom";
		public static string Male2 = "Jack";
		public static string Male3 = "William";
	}

	/// <summary>
	/// Read by the Setting screen on every OnGUI call, so values loaded by Initialize show up on
	/// the next frame that draws it.
	/// </summary>
	public class Settings {
		public static string SettingText = "Settings";
		public static string SpeedText = "Speed";
		public static string SlowText = "Slow";
		public static string FastText = "Fast";
		public static string MusicText = "Music";
		public static string RecordingText = "Record Game";
		public static string FaceCamText = "Face Camera";
		public static string UseJoystickText = "Joystick";
		public static string AutoFireText = "Auto Fire";
		public static string OnText = "On";
		public static string OffText = "Off";

	}
	public class GameOver {
		public static string NewHighScoreText = "New High Score ";
	}		

	/// <summary>
	/// Initialize loads every field here except PostActionLove.
	/// </summary>
	public class Facebook {
		public static string PostDescription = "Join me in this epic battle. Let's team up and save the planet.";
		public static string PostTitleLoser = "I just saved the planet. Come help me in killing those aliens.";
		public static string PostTitleRunner = "I am coming for the crown. Save it if you can?";
		public static string PostTitleWinner = "I am the King. Dare you touch my crown?";	
		/// <summary>
		/// Has no matching lookup, so it always stays in English.
		/// </summary>
		public static string PostActionLove = "Love";
		public static string EveryplayPostTitle = "Checkout my video trying to save the world !!!";
	}

	/// <summary>
	/// Both fields are loaded under "Toast." keys.
	/// </summary>
	public class Toast {
		public static string VideoPosted = "Video Uploaded";
		public static string PhotoPosted = "Photo Posted";
	}

	/// <summary>
	/// The descriptions state thresholds only as display text; nothing in this class ties those
	/// numbers to the code that awards the achievements.
	/// </summary>
	public class Achievements {
		public static string AchievementsText = "Achievements";
		/// <summary>
		/// The leading and trailing spaces are part of the default value; a loaded translation
		/// replaces the whole string, spaces included.
		/// </summary>
		public static string OfText = " of ";
		public static string Hunter = "Hunter";
		public static string HunterDescription = "Killed an alien";
		public static string Assassin = "Assassin";
		public static string AssassinDescription = "Killed 10 aliens";
		public static string Slayer = "Slayer";
		public static string SlayerDescription = "Killed 25 aliens";
		public static string Massacrer = "Massacrer";
		public static string MassacrerDescription = "Killed 500 aliens";
		public static string Shooter = "Shooter";
		public static string ShooterDescription = "Scored 100 points";
		public static string KillingSpree = "Killing Spree";
		public static string KillingSpreeDescription = "Scored 1000 points";
		public static string Rampage = "Rampage";
		public static string RampageDescription = "Scored 3000 points";
		public static string Godlike = "Godlike";
		public static string GodlikeDescription = "Scored 10,000 points";
		public static string Survivor = "Survivor";
		public static string SurvivorDescription = "Survived 15 seconds";
		public static string Unbeatable = "Unbeatable";
		public static string UnbeatableDescription = "Survived 1 minute";
		public static string Invulnerable = "Invulnerable";
		public static string InvulnerableDescription = "Survived 3 minutes";
		public static string Immortal = "Immortal";
		public static string ImmortalDescription = "Survived 10 minutes";
		public static string Invincible = "Invincible";
		public static string InvincibleDescription = "Survived an hour";
	}

	/// <summary>
	/// Both the movement and the firing captions exist in two forms, and all six fields are loaded
	/// in Initialize.
	/// </summary>
	public class HelpPlane {
		public static string MoveTilt = "Tilt to move";
		public static string MoveJoystick = "Use joystick to move";
		public static string NonAutoFire = "Tap to fire";
		public static string AutoFire = "Auto-fire is ON";
		public static string SwitchToJoystick = "Switch to Joystick mode";
		public static string SwitchToTilt = " Switch to Tilt mode";
	}

	
}
