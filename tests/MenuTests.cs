/*
 * Checks the main menu: settings saved through PlayerPrefs and read back at the next start, the
 * achievements overlay's count and its scroll bounce, the footer filled from a downloaded feed,
 * and texts loaded from the system language's file. FooterAfterTap runs a local feed server and
 * routes the HTTP client's default proxy to it. It then loads the menu, waits, taps the footer,
 * and puts the previous proxy back whatever happens. The language test swaps LanguageManager's
 * folder and language and restores both afterwards. It then resets the manager and TextStrings so
 * later tests read the usual texts.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
    /// <summary>
    /// The footer text expected whenever no feed entry replaces it.
    /// </summary>
    const string DefaultFooter = "www.calvolin.com";

    /// <summary>
    /// The menu with its footer fed by the stand-in feed server (through the HTTP proxy), run
    /// until the text is typed out, then the footer tapped; the footer's text.
    /// </summary>
    static string FooterAfterTap(string feed = null, bool serverDown = false)
    {
        // The default proxy is process-wide, so it is saved here and restored in the finally
        // block; otherwise later tests would send their requests to a server this method has
        // disposed.
        IWebProxy proxy = HttpClient.DefaultProxy;
        using (FeedServer server = new FeedServer(0).Start())
        {
            // A null feed keeps whatever the server serves by default.
            server.feed = feed ?? server.feed;
            if (serverDown)
            {
                // Stopping the server before the menu starts makes the feed download fail.
                server.Stop();
            }
            // The proxy URL uses the port the server reports, so the menu's requests reach it.
            HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + server.port);
            try
            {
                Scenes.Menu menu = Scenes.MainMenu();
                EngineHost.Run(3f);
                // The tap lands where the footer sits and opens the link of the entry shown, if it
                // has one.
                Scenes.Tap(0.5f, 0.05f);
                return menu.footer.GetComponentInChildren<GUIText>().text;
            }
            finally
            {
                HttpClient.DefaultProxy = proxy;
            }
        }
    }

    [Fact]
    public void SettingsClosedWithTheBackKeySaveOnlyTheChangedKeysWhichTheMenuReadsAtItsStart()
    {
        Scenes.Menu menu = Scenes.MainMenu();
        EngineHost.Frame();
        // Activating the settings object and running a frame opens the overlay before its fields
        // are changed.
        menu.setting.gameObject.SetActive(true);
        EngineHost.Frame();
        menu.setting.musicOn = false;
        menu.setting.useJoyStick = true;
        menu.setting.hSpeedValue = 3.7f;
        // The back key closes the settings and triggers the save.
        PressBackAfterAWhile();

        Assert.False(menu.setting.gameObject.activeSelf);
        // Turning music off mutes the menu's music source straight away.
        Assert.True(menu.music.mute);
        Assert.Equal("False", PlayerPrefs.GetString("SETTING_MUSIC"));
        Assert.Equal("True", PlayerPrefs.GetString("SETTING_JOYSTICK"));
        // The speed is stored as an int: 3.7 becomes 3, truncated rather than rounded.
        Assert.Equal(3, PlayerPrefs.GetInt("SETTING_HSPEED"));
        // Recording, face-cam and auto-fire were left unchanged, so none of their keys is written.
        Assert.All(new[] { "SETTING_RECORDING", "SETTING_FACECAM", "SETTING_AUTOFIRE" }, key => Assert.False(PlayerPrefs.HasKey(key)));

        // The next start: the persistent data anew, then the menu.
        Scenes.Unload(menu);
        // Destroying the singleton lets Persistent build a new one that loads the user settings
        // from PlayerPrefs, as a new program start would.
        Object.DestroyImmediate(ApplicationData.instance.gameObject);
        Scenes.Persistent();
        menu = Scenes.MainMenu();
        EngineHost.Frame();

        ApplicationData.UserSetting setting = ApplicationData.instance.userSetting;
        Assert.False(setting.musicOn);
        Assert.True(menu.music.mute);
        Assert.True(setting.useJoyStick);
        Assert.Equal(3, setting.hSpeedValue);
        // Auto-fire has no saved key, so its default of true comes back.
        Assert.True(setting.autoFireMode);
    }

    [Fact]
    public void AchievementsOverlayHeadingCountsTheUnlockedOnes()
    {
        Scenes.Menu menu = Scenes.MainMenu();
        // Unlocking entries 0 and 8 gives two of the thirteen achievements.
        ApplicationData.instance.UnlockedAchievement(ApplicationData.instance.achievements[0].url);
        ApplicationData.instance.UnlockedAchievement(ApplicationData.instance.achievements[8].url);

        menu.achievements.gameObject.SetActive(true);
        EngineHost.Frame();

        Assert.Contains("Achievements", GUI.shown);
        // The heading puts two spaces on either side of the word of.
        Assert.Contains("2  of  13", GUI.shown);

        // A flick past the top of the list stops at the edge and bounces back down it.
        FieldInfo scroll = typeof(Achievements).GetField("scrollPosition", BindingFlags.NonPublic | BindingFlags.Instance);
        Vector2 at = new Vector2(Screen.width / 2, Screen.height / 2);
        // A move of -30 in y drags past the top edge; after that frame the position is clamped at
        // 0.
        Input.SetTouches(new Touch { phase = TouchPhase.Moved, position = at, deltaPosition = new Vector2(0, -30) });
        EngineHost.Frame();
        Assert.Equal(0f, ((Vector2)scroll.GetValue(menu.achievements)).y);
        Input.SetTouches(new Touch { phase = TouchPhase.Ended, position = at });
        EngineHost.Frame();
        // With no touches left, the half second that follows is the bounce alone.
        Input.SetTouches();
        EngineHost.Run(0.5f);
        Assert.True(((Vector2)scroll.GetValue(menu.achievements)).y > 0);
    }

    [Fact]
    public void FooterShowsAFeedEntryAndTappingItOpensItsLink()
    {
        // The feed entries the server serves by default, each with the link a tap on it should
        // open.
        var links = new Dictionary<string, string>
        {
            ["New high scores this week: can you beat them?"] = "https://games.example/scores",
            ["Tip: dragons swerve to the sides, so aim ahead of them."] = "http://games.example/tips",
            ["The game has a new look. Tell us what you think!"] = "https://games.example/news",
        };

        string text = FooterAfterTap();

        // Any of the three may be shown, so the test accepts each one and checks the link that
        // belongs to it.
        Assert.Contains(text, links.Keys);
        Assert.Equal(links[text], Application.lastOpenedURL);
    }

    /// <summary>
    /// Each case shows a text yet opens nothing: the server is down, the feed's data array is
    /// empty, or the only entry's link is a javascript: URL rather than a web address.
    /// </summary>
    [Theory]
    [InlineData(null, true, DefaultFooter)]
    [InlineData("{\"data\":[]}", false, DefaultFooter)]
    [InlineData("{\"data\":[{\"text\":\"Call us\",\"link\":\"javascript:alert(1)\"}]}", false, "Call us")]
    public void FooterKeepsItsTextOnAFailedDownloadOrEmptyFeedAndOpensNoNonWebLink(string feed, bool serverDown, string text)
    {
        Assert.Equal(text, FooterAfterTap(feed, serverDown));
        // lastOpenedURL stays null because no link is opened in any of the three cases.
        Assert.Null(Application.lastOpenedURL);
    }

    [Fact]
    public void TextsComeFromTheSystemLanguageFileAndTipsFallBackOutOfRange()
    {
        // A temporary folder gets the English file copied from the current data folder and a small
        // German file with a settings label and two tips.
        string folder = Directory.CreateTempSubdirectory("languages").FullName;
        File.Copy(Path.Combine(LanguageManager.dataFolder, "en.txt"), Path.Combine(folder, "en.txt"));
        File.WriteAllText(Path.Combine(folder, "de.txt"), "Settings.SettingText=Einstellungen\n"
            + "Tips.TrySetting1=Zu langsam?\nTips.TrySetting1Desc=Ändere das Tempo\n"
            + "Tips.Rate5=Bewerte uns\nTips.Rate5Desc=Es dauert nur eine Minute\n");
        (string dataFolder, string systemLanguage) = (LanguageManager.dataFolder, LanguageManager.systemLanguage);
        try
        {
            (LanguageManager.dataFolder, LanguageManager.systemLanguage) = (folder, "de");
            // Reset drops the texts already loaded, so the next lookup reads the German file.
            LanguageManager.Reset();
            // A new ApplicationData and a new menu are built under the German language.
            Object.DestroyImmediate(ApplicationData.instance.gameObject);
            Scenes.Persistent();
            Scenes.Menu menu = Scenes.MainMenu();
            menu.setting.gameObject.SetActive(true);
            EngineHost.Frame();

            Assert.Contains("Einstellungen", GUI.shown);
            // With German as the language the menu has no footer; the == check counts a destroyed
            // Unity object as null, which Assert.Null would not.
            Assert.True(menu.footer == null);
            // A tip's title and description are joined by a space, two newlines and a space.
            Assert.Equal("Zu langsam? \n\n Ändere das Tempo", TextStrings.Tips.TrySetting(1));
            // The German file has only TrySetting1, so TrySetting(4) gives the same text as
            // TrySetting(1).
            Assert.Equal(TextStrings.Tips.TrySetting(1), TextStrings.Tips.TrySetting(4));
            // RateMe(0) returns the Rate5 pair, the only rate tip in the German file.
            Assert.Equal("Bewerte uns \n\n Es dauert nur eine Minute", TextStrings.Tips.RateMe(0));
        }
        finally
        {
            (LanguageManager.dataFolder, LanguageManager.systemLanguage) = (dataFolder, systemLanguage);
            // Resetting again and re-initialising TextStrings puts the usual texts back for the
            // tests that follow.
            LanguageManager.Reset();
            TextStrings.Initialize();
            // The temporary folder is removed along with its files.
            Directory.Delete(folder, true);
        }
    }
}
