/*
 * Runs one play session in a Unity scene. It finds the UI planes, player, score and spawner by tag
 * in Awake, then starts the session: time scale, screen boundary, an FbUtil instance and optional
 * Everyplay recording. Deaths go from PlayerIsDead to a one-time extra life, to a paid continue
 * (Continue, counted by continueCount), or to GameOver. GameOver saves the results, posts a high
 * score, picks at most one achievement and hands the outcome to GameOverController. FbUtil calls
 * back through the IFbUtil methods, which hide or restore the game and update ApplicationData once
 * a score or achievement post finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Doubles as the IFbUtil receiver: Start passes this to the FbUtil constructor, so the explicit
/// interface methods below are its callbacks.
/// </summary>
public class GameController : MonoBehaviour, IFbUtil {
    private const float CONTINUE_DELAY = 1.5f;
    private EasyButton pauseButton, playButton;
    private GameObject gameOverPlane;
    private GameObject guiPlane;
    private GameObject layoverPlane;
    private GameObject recordingPlane;
    private GameObject continuePlane;
    private GameObject buyCoinsPlane;
    private GameObject helpPlane;
    private Score score;
    private FbUtil fbUtil;
    private ApplicationData appData;
    private PlayerController playerController;
    private GameOverController gameOverController;
    /// <summary>
    /// Counts kills reported through DragonKilled; GameOver copies it into the game state and
    /// SaveResults uses it for the kill-count achievement tier.
    /// </summary>
    private int dragonKilled;
    private float timeStart;
    private GameObject enemySpawner;
    /// <summary>
    /// The *Initial fields and timeScaleInitial hold what HideGame captured, so ShowGame can
    /// restore exactly that state.
    /// </summary>
    private bool gameOverPlaneInitial;
    private bool guiPlaneInitial;
    private bool recordingPlaneInitial;
    private bool continuePlaneInitial;
    private float timeScaleInitial;
    /// <summary>
    /// Set by HideGame and cleared by ShowGame, so a second HideGame does not overwrite the saved
    /// state with the already-hidden values.
    /// </summary>
    private bool hidden;

    /// <summary>
    /// Number of paid continues used this session; it is the tier index passed to CoinManager and
    /// is compared against CONTINUE_UNIT.Length to cap continues.
    /// </summary>
    private int continueCount;

    public const float DELAY_GAME_OVER_SCREEN = 2f;

    private float timeOfPlay;
    /// <summary>
    /// Address of the achievement unlocked most recently by an Unlock* method; read by
    /// PostAchievementSuccess and by getAchievementFromUrl when the game-over screen is built.
    /// </summary>
    private string url;

    #region IFbUtil implementation

    void IFbUtil.HideGame () {
        if (hidden) {
            return;
        }
        hidden = true;
        // Unity overloads == so a destroyed MonoBehaviour compares equal to null; this stops a
        // late callback from touching planes that no longer exist.
        if (this == null) {
            return;
        }
        timeScaleInitial = Time.timeScale;
        Debug.Log ("HideGame time = " + timeScaleInitial);
        gameOverPlaneInitial = gameOverPlane.activeSelf;
        guiPlaneInitial = guiPlane.activeSelf;
        continuePlaneInitial = continuePlane.activeSelf;
        // Freezing time first and then hiding every plane except the layover leaves a static
        // covered screen while the FB dialog is up.
        Time.timeScale = 0;
        FlipRecording (true);
        gameOverPlane.SetActive (false);
        guiPlane.SetActive (false);
        continuePlane.SetActive (false);
        layoverPlane.SetActive (true);
    }

    void IFbUtil.ShowGame () {
        if (this == null) {
            return;
        }
        Debug.Log ("ShowGame time = " + timeScaleInitial);
        // Restores the captured scale rather than 1, so a game that was paused when hidden stays
        // paused afterwards.
        Time.timeScale = timeScaleInitial;
        FlipRecording (false);
        gameOverPlane.SetActive (gameOverPlaneInitial);
        guiPlane.SetActive (guiPlaneInitial);
        continuePlane.SetActive (continuePlaneInitial);
        layoverPlane.SetActive (false);
        hidden = false;
    }

    void IFbUtil.LoginSuccess () {
    }

    void IFbUtil.LoginFail (string error) {
        if (this == null) {
            return;
        }
    }

    void IFbUtil.PlayerInfoSuccess (PlayerInfo info) {
    }

    void IFbUtil.PlayerScoreSuccess (ScoreInfo info) {
    }

    void IFbUtil.FriendsScoreSuccess (List<ScoreInfo> info) {
    }

    void IFbUtil.PlayerAchievementsSuccess (List<AchievementInfo> info) {
    }

    void IFbUtil.PlayerPermissionsSuccess (Permissions info) {
        appData.hasBasicPermissions = info.hasFbBasicPermissions;
        appData.hasWritePermissions = info.hasFbWritePermissions;
        // bool.ToString stores "True" only when both permissions are held, and "False" otherwise.
        PlayerPrefs.SetString ("FB_PERMISSIONS_KEY", (info.hasFbWritePermissions && info.hasFbBasicPermissions).ToString ());
    }

    void IFbUtil.PostScoreSuccess (bool success, int errorCode) {
        if (success) {
            // topScore changes only after the post is confirmed; PostHighScore leaves it alone
            // while logged in.
            appData.topScore = score.GetScore ();
        }
        // XOR is true when the cached write permission disagrees with the result. Posting
        // succeeded without the flag, or failed with it. In either case the permissions are
        // fetched again to correct the cache.
        if (appData.hasWritePermissions ^ success) {
            fbUtil.GetPermissions (null);
        }
    }

    void IFbUtil.PostAchievementSuccess (bool success, int errorCode) {
        if (success) {
            appData.UnlockedAchievement (url);
        }
        if (appData.hasWritePermissions ^ success) {
            fbUtil.GetPermissions (null);
        }
    }

    #endregion


    #region Unity callbacks

    /// <summary>
    /// Shrinks the shared play-area bounds to the visible camera area, inset by 0.9 world units on
    /// every side. A bound is replaced only when the new value is tighter. For example, if the left
    /// edge maps to x = -5, xMin becomes -4.1, and it replaces a stored -6 but not a stored -3.
    /// </summary>
    void SetBoundary () {
        float xScreenMin = 0.9f;
        float yScreenMin = 0.9f;

        // Distance along z from the camera to this object, so ViewportToWorldPoint projects onto
        // the plane the controller sits on.
        float z = transform.position.z - Camera.main.transform.position.z;        
        float xMin = Camera.main.ViewportToWorldPoint (new Vector3 (0, 0, z)).x + xScreenMin;
        float xMax = Camera.main.ViewportToWorldPoint (new Vector3 (1, 0, z)).x - xScreenMin;
        
        float yMin = Camera.main.ViewportToWorldPoint (new Vector3 (0, 0, z)).y + yScreenMin;
        float yMax = Camera.main.ViewportToWorldPoint (new Vector3 (0, 1, z)).y - yScreenMin;

        bool forceNewMinMax = false;
        if (xMin > Constants.Boundary.xMin || forceNewMinMax) {
            Constants.Boundary.xMin = xMin;
        }
        if (xMax < Constants.Boundary.xMax || forceNewMinMax) {
            Constants.Boundary.xMax = xMax;
        }
        if (yMin > Constants.Boundary.yMin || forceNewMinMax) {
            Constants.Boundary.yMin = yMin;
        }
        if (yMax < Constants.Boundary.yMax || forceNewMinMax) {
            Constants.Boundary.yMax = yMax;
        }
    }

    void Awake () {
        // All scene references are resolved by tag here so later methods can use them directly;
        // InitializePlanes runs last because it needs every plane.
        try {
            gameOverPlane = GameObject.FindWithTag ("GameOver");
            guiPlane = GameObject.FindWithTag ("GUIPlane");
            layoverPlane = GameObject.FindWithTag ("LayoverPlane");
            recordingPlane = GameObject.FindWithTag ("RecordingPlane");
            continuePlane = GameObject.FindWithTag ("ContinuePlane");
            buyCoinsPlane = GameObject.FindWithTag ("BuyCoinsPlane");
            helpPlane = GameObject.FindWithTag ("HelpPlane");
            pauseButton = GameObject.FindWithTag ("Pause").GetComponent<EasyButton> ();
            playButton = GameObject.FindWithTag ("Play").GetComponent<EasyButton> ();
            score = GameObject.FindWithTag ("Score").GetComponent<Score> ();
            playerController = GameObject.FindWithTag ("Player").GetComponent<PlayerController> ();
            appData = GameObject.FindWithTag ("ApplicationData").GetComponent<ApplicationData> ();
            gameOverController = gameOverPlane.GetComponent<GameOverController> ();
            enemySpawner = GameObject.FindWithTag ("EnemySpawner");
            InitializePlanes ();
        } catch (Exception) {

        }
    }

    void Start () {
        AndroidFullScreen.HideSystemUI ();
        // Grants the once-per-session extra life; PlayerIsDead clears it when it is used.
        ApplicationData.instance.PlayerExtraLifeRemaining = true;
        if (ApplicationData.instance.InventoryHasExtraLife) {
            Toast.instance.Show (TextStrings.Billing.ExtralifeForever + " : " + TextStrings.Dialogs.Yes, true, 2f);
        }
        // Session start in scaled time; GameOver subtracts it to get timeOfPlay.
        timeStart = Time.time;
        SetBoundary ();
        fbUtil = new FbUtil (this, "email", false, false, false, false, false, false);
        GoogleAnalytics.instance.TrackAppview ("GameOn");
        // Handlers are subscribed only under canRecordVideo, and OnDestroy unsubscribes under the
        // same check so the two stay paired.
        if (ApplicationData.instance.canRecordVideo ()) {
            Everyplay.ReadyForRecording += HandleReadyForRecording;
            Everyplay.RecordingStarted += HandleRecordingStarted;
            Everyplay.RecordingStopped += HandleRecordingStopped;
            Everyplay.StartRecording ();
        }
    }

    void OnDestroy () {
        // The instance null check lets teardown proceed even if ApplicationData is destroyed
        // before this object.
        if (ApplicationData.instance != null && ApplicationData.instance.canRecordVideo ()) {
            Everyplay.ReadyForRecording -= HandleReadyForRecording;
            Everyplay.RecordingStarted -= HandleRecordingStarted;
            Everyplay.RecordingStopped -= HandleRecordingStopped;
        }
    }

    void HandleRecordingStopped () {
        recordingPlane.SetActive (false);
    }

    void HandleRecordingStarted () {
        recordingPlane.SetActive (true);
    }

    void HandleReadyForRecording (bool granted) {
        // Starts recording once permission arrives, but not a second recording and not after the
        // game-over screen is showing.
        if (granted && ApplicationData.instance.canRecordVideo () && !Everyplay.IsRecording () && !gameOverPlane.activeInHierarchy) {
            Everyplay.StartRecording ();
        }
    }

    #endregion

    public void DragonKilled () {
        dragonKilled++;
    }

    public void AddScore (int deltaScore) {
        score.AddScore (deltaScore);
    }

    public void PauseGameNoLayover () {
        FlipPause (true);
    }

    public void OnPause () {
        GoogleAnalytics.instance.TrackEvent ("Button", "PauseButton");
        layoverPlane.SetActive (true);
        FlipPause (true);
    }

    public void OnPlay () {
        GoogleAnalytics.instance.TrackEvent ("Button", "PlayButton");
        FlipPause (false);
        layoverPlane.SetActive (false);
    }

    public void PlayerIsDead () {
        playerController.Death ();
        // An owned extra life revives the player at most once per session. Otherwise the continue
        // offer appears after 1 second. Invoke delays use scaled time.
        if (ApplicationData.instance.InventoryHasExtraLife && ApplicationData.instance.PlayerExtraLifeRemaining) {
            Invoke ("PlayAlive", 0.8f);
            Toast.instance.Show (TextStrings.Billing.Using + " " + TextStrings.Billing.ExtralifeForever, true, 2f);
            ApplicationData.instance.PlayerExtraLifeRemaining = false;
        } else {
            Invoke ("EnableContinuePlane", 1f);

        }

    }

    /// <summary>
    /// Revives the player after an extra life or a paid continue. It hides the continue plane,
    /// clears every enemy on screen and holds the spawner off for CONTINUE_DELAY seconds, so the
    /// player respawns into an empty field.
    /// </summary>
    private void PlayAlive () {
        playerController.gameObject.SetActive (true);
        FlipContinue (false);
        foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy")) {
            GameObject.Destroy (enemy);
        }
        enemySpawner.SetActive (false);
        Invoke ("ActivateEnemySpawner", CONTINUE_DELAY);
    }

    /// <summary>
    /// A true value means showing the continue offer, with recording paused and the HUD hidden;
    /// false reverses both planes and resumes recording.
    /// </summary>
    private void FlipContinue (bool isPaused) {
        FlipRecording (isPaused);
        continuePlane.SetActive (isPaused);
        guiPlane.SetActive (!isPaused);
    }


    public void EnableContinuePlane () {
        // Each entry of CONTINUE_UNIT allows one continue. With three entries, the fourth death
        // skips the offer and ends the game.
        if (continueCount < Constants.Coins.CONTINUE_UNIT.Length) {
            FlipContinue (true);
        } else {
            GameOver ();
        }
    }

    private void ActivateEnemySpawner () {
        enemySpawner.SetActive (true);
    }

    public void Continue () {
        // SubtractIncBuyEvent is given the current continue count as its tier; the counter goes up
        // only when coins were actually taken, so a failed purchase leaves the tier unchanged.
        if (CoinManager.instance.SubtractIncBuyEvent (CoinEventsManager.IncBuyEvents.Continue, continueCount)) {
            continueCount++;
            PlayAlive ();
        } else {
            BuyCoinsPlane buyCoinsPlaneScript = buyCoinsPlane.GetComponent<BuyCoinsPlane> ();
            if (buyCoinsPlaneScript != null) {
                // When coins are short, the buy-coins plane is shown with the coin value of that
                // same tier, so the player sees the price that was refused.
                buyCoinsPlaneScript.Show (CoinManager.instance.GetIncEventCoinValue (CoinEventsManager.IncBuyEvents.Continue, continueCount));
            }
        }
    }

    /// <summary>
    /// Ends the session. Recording resumes, so the game-over screen can be captured, and the
    /// game-over plane replaces all other planes. The score, kill count and play time are stored in
    /// the shared game state before SaveResults runs.
    /// </summary>
    public void GameOver () {
        FlipRecording (false);
        gameOverPlane.SetActive (true);
        guiPlane.SetActive (false);
        layoverPlane.SetActive (false);
        continuePlane.SetActive (false);

        // store so we can reference after game over has played
        timeOfPlay = Time.time - timeStart;
        ApplicationData.instance.gameState.score = score.GetScore ();
        ApplicationData.instance.gameState.killCount = dragonKilled;
        ApplicationData.instance.gameState.timeOfPlay = timeOfPlay;
        SaveResults ();
    }

    private void SaveResults () {
        // Result flags for the game-over screen; beatHighScore compares against topScore before
        // PostHighScore can update it.
        bool beatHighScore = false;
        bool unlockedAchievementThisGame = false;
        if (score.GetScore () > ApplicationData.instance.topScore) {
            beatHighScore = true;
            PostHighScore ();
        }
        // if we're not logged in... only unlock achievement. if we are logged in and may fail to post...
        // don't unlock the locally saved version.
        if (!FB.IsLoggedIn || appData.hasWritePermissions || !beatHighScore) {
            // The else-if chain unlocks at most one achievement per game, checking kill count,
            // then survival time, then score.
            if (UnlockKillCount (dragonKilled)) {
                unlockedAchievementThisGame = true;
            } else if (UnlockTimeSurvival (timeOfPlay)) {
                unlockedAchievementThisGame = true;
            } else if (UnlockScore (score.GetScore ())) {
                unlockedAchievementThisGame = true;
            }
        }

		
		// Passes the achievement matching url; if nothing was unlocked this game, url may still be
		// null or hold an earlier value.
		gameOverController.GameOver (beatHighScore, unlockedAchievementThisGame, score.GetScore (), getAchievementFromUrl(url));

        enemySpawner.SetActive (false);
        // The spawner is disabled, any pending reactivation from PlayAlive is cancelled and the
        // spawner is then destroyed, so no enemies spawn behind the game-over screen.
        CancelInvoke ("ActivateEnemySpawner");
        GameObject.Destroy (enemySpawner);
    }

    public void SetLayover () {
        layoverPlane.SetActive (true);
    }

    /// <summary>
    /// Linear search of the configured achievements by address; returns null when no entry matches.
    /// </summary>
    private Achievement getAchievementFromUrl (string url)
    {
        foreach (Achievement a in ApplicationData.instance.achievements) {
            if (a.url.Equals (url)) {
                return a;
            }
        }
        return null;
    }

    public void FbLoginWrite () {
        // Already able to publish, so there is nothing to do. Otherwise the request asks for
        // publish_actions when logged in, and email for a first login.
        if (FB.IsLoggedIn && appData.hasWritePermissions) {
        } else if (FB.IsLoggedIn && !appData.hasWritePermissions) {
            fbUtil.Login (true, false, false, false, true, "publish_actions");
        } else {
            fbUtil.Login (true, false, false, false, true, "email");
        }
    }

    public void FbShareScreenshot () {
        if (FB.IsLoggedIn) {
            if (!appData.hasWritePermissions) {
                fbUtil.Login (true, false, false, false, true, "publish_actions");
            } else {
                // Posting needs write permission; without it this call only requests the
                // permission, and the player must share again after granting it.
                StartCoroutine ("PostScreenshot");
            }
        } else {
            fbUtil.Login (true, false, false, false, true, "email");
        }
    }

    /// <summary>
    /// Mirrors where CaptureScreenshot writes a relative file name: the project folder in the
    /// editor and persistentDataPath on a device.
    /// </summary>
    string getScreenShotFilePath () {
        string dest = "screenshot.png";
        if (!Application.isEditor) {
            dest = System.IO.Path.Combine (Application.persistentDataPath, "screenshot.png");
        }
        return dest;
    }

    IEnumerator PostScreenshot () {
        // Waits for the end of the frame so the capture contains the fully rendered frame, GUI
        // included.
        yield return new WaitForEndOfFrame ();
        Application.CaptureScreenshot ("screenshot.png");
        // wait until the screenshot actually appears as a file (latency 1 frame actually)
        yield return null;
        // If the file has not appeared after one frame, nothing is posted and no retry is made.
        if (System.IO.File.Exists (getScreenShotFilePath ())) {
            fbUtil.PostPhoto (System.IO.File.ReadAllBytes (getScreenShotFilePath ()));
        }
    }

    /// <summary>
    /// Records a new best score. While logged in, the local copy is saved at once, but topScore
    /// waits for PostScoreSuccess. Without write permission the score goes through a permission
    /// login first. When logged out, topScore is set directly.
    /// </summary>
    private void PostHighScore () {
        if (FB.IsLoggedIn) {
            ObscuredPrefs.SetInt ("LOCAL_TOPSCORE_KEY", score.GetScore ());

            if (!appData.hasWritePermissions) {
                fbUtil.LoginAndPostScore ("publish_actions", score.GetScore ());
            } else {
                fbUtil.PostScore (score.GetScore ());
            }
        } else {
            ApplicationData.instance.topScore = score.GetScore ();
            ObscuredPrefs.SetInt ("LOCAL_TOPSCORE_KEY", score.GetScore ());
        }
    }

    /// <summary>
    /// Unlocks an achievement. Logged in, it is posted, going through a permission login if needed,
    /// and recorded locally by PostAchievementSuccess. Logged out, it is stored at once in
    /// PlayerPrefs under its address and marked in ApplicationData.
    /// </summary>
    private void PostAchievement (string url, string text = "") {
        if (FB.IsLoggedIn) {
            if (!appData.hasWritePermissions) {
                fbUtil.LoginAndPostAchievement ("publish_actions", url, text);
            } else {
                fbUtil.PostAchievement (url, text);
            }
        } else {
            PlayerPrefs.SetString (url, true.ToString ());
            appData.UnlockedAchievement (url);
        }
    }

    /// <summary>
    /// Tiers are checked from highest to lowest, and the first tier that is reached and still
    /// locked is unlocked. With 30 kills, slayer (25) is chosen; if slayer is already unlocked, it
    /// falls through to assassin (10).
    /// </summary>
    private bool UnlockKillCount (int numSmartAliensKilled) {
        if (numSmartAliensKilled >= 500 && !appData.IsAchievementUnlocked ("http://games.example/ref/warofworlds/facebook/achievements/killcount/massacrer.html")) {
            PostAchievement ("http://games.example/ref/warofworlds/facebook/achievements/killcount/massacrer.html");
            url = "http://games.example/ref/warofworlds/facebook/achievements/killcount/massacrer.html";
            return true;
        } else if (numSmartAliensKilled >= 25 && !appData.IsAchievementUnlocked ("http://games.example/ref/warofworlds/facebook/achievements/killcount/slayer.html")) {
            PostAchievement ("http://games.example/ref/warofworlds/facebook/achievements/killcount/slayer.html");
            url = "http://games.example/ref/warofworlds/facebook/achievements/killcount/slayer.html";
            return true;
        } else if (numSmartAliensKilled >= 10 && !appData.IsAchievementUnlocked ("http://games.example/ref/warofworlds/facebook/achievements/killcount/assassin.html")) {
            PostAchievement ("http://games.example/ref/warofworlds/facebook/achievements/killcount/assassin.html");
            url = "http://games.example/ref/warofworlds/facebook/achievements/killcount/assassin.html";
            return true;
        } else if (numSmartAliensKilled >= 1 && !appData.IsAchievementUnlocked ("http://games.example/ref/warofworlds/facebook/achievements/killcount/hunter.html")) {
            PostAchievement ("http://games.example/ref/warofworlds/facebook/achievements/killcount/hunter.html");
            url = "http://games.example/ref/warofworlds/facebook/achievements/killcount/hunter.html";
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same highest-first rule on seconds of scaled play time, with tiers at 3600, 600, 180, 60 and
    /// 15. For example, 200 seconds with the 180 tier already unlocked yields the 60-second tier.
    /// </summary>
    private bool UnlockTimeSurvival (float timeOfPlay) {
        if (timeOfPlay >= 3600 && !appData.IsAchievementUnlocked ("http://games.example/ref/warofworlds/facebook/achievements/timesurvival/invincible.html")) {
            PostAchievement ("http://games.example/ref/warofworlds/facebook/achievements/timesurvival/invincible.html");
            url = "http://games.example/ref/warofworlds/facebook/achievements/timesurvival/invincible.html";
            return true;
        } else if (timeOfPlay >= 600 && !appData.IsAchievementUnlocked ("http://games.example/ref/warofworlds/facebook/achievements/timesurvival/immortal.html")) {
            PostAchievement ("http://games.example/ref/warofworlds/facebook/achievements/timesurvival/immortal.html");
            url = "http://games.example/ref/warofworlds/facebook/achievements/timesurvival/immortal.html";
            return true;
        } else if (timeOfPlay >= 180 && !appData.IsAchievementUnlocked ("http://games.example/ref/warofworlds/facebook/achievements/timesurvival/invulnerable.html")) {
            PostAchievement ("http://games.example/ref/warofworlds/facebook/achievements/timesurvival/invulnerable.html");
            url = "http://games.example/ref/warofworlds/facebook/achievements/timesurvival/invulnerable.html";
            return true;
        } else if (timeOfPlay >= 60 && !appData.IsAchievementUnlocked ("http://games.example/ref/warofworlds/facebook/achievements/timesurvival/unbeatable.html")) {
            PostAchievement ("http://games.example/ref/warofworlds/facebook/achievements/timesurvival/unbeatable.html");
            url = "http://games.example/ref/warofworlds/facebook/achievements/timesurvival/unbeatable.html";
            return true;
        } else if (timeOfPlay >= 15 && !appData.IsAchievementUnlocked ("http://games.example/ref/warofworlds/facebook/achievements/timesurvival/survivor.html")) {
            PostAchievement ("http://games.example/ref/warofworlds/facebook/achievements/timesurvival/survivor.html");
            url = "http://games.example/ref/warofworlds/facebook/achievements/timesurvival/survivor.html";
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same highest-first rule on the final score, with tiers at 10000, 3000, 1000 and 100; a score
    /// below 100 never unlocks one.
    /// </summary>
    private bool UnlockScore (int score) {
        if (score >= 10000 && !appData.IsAchievementUnlocked ("http://games.example/ref/warofworlds/facebook/achievements/score/godlike.html")) {
            PostAchievement ("http://games.example/ref/warofworlds/facebook/achievements/score/godlike.html");
            url = "http://games.example/ref/warofworlds/facebook/achievements/score/godlike.html";
            return true;
        } else if (score >= 3000 && !appData.IsAchievementUnlocked ("http://games.example/ref/warofworlds/facebook/achievements/score/rampage.html")) {
            PostAchievement ("http://games.example/ref/warofworlds/facebook/achievements/score/rampage.html");
            url = "http://games.example/ref/warofworlds/facebook/achievements/score/rampage.html";
            return true;
        } else if (score >= 1000 && !appData.IsAchievementUnlocked ("http://games.example/ref/warofworlds/facebook/achievements/score/killingspree.html")) {
            PostAchievement ("http://games.example/ref/warofworlds/facebook/achievements/score/killingspree.html");
            url = "http://games.example/ref/warofworlds/facebook/achievements/score/killingspree.html";
            return true;
        } else if (score >= 100 && !appData.IsAchievementUnlocked ("http://games.example/ref/warofworlds/facebook/achievements/score/shooter.html")) {
            PostAchievement ("http://games.example/ref/warofworlds/facebook/achievements/score/shooter.html");
            url = "http://games.example/ref/warofworlds/facebook/achievements/score/shooter.html";
            return true;
        }
        return false;
    }

    /// <summary>
    /// A true value pauses an active recording and hides the recording indicator. A false value
    /// resumes only a paused recording, so it never starts one.
    /// </summary>
    private void FlipRecording (bool isPaused) {
        if (isPaused) {
            if (ApplicationData.instance.canRecordVideo () && Everyplay.IsRecording ()) {
                Everyplay.PauseRecording ();
            }
            // Null-checked here because HideGame may run before Awake has found the plane, while
            // the resume branch assumes it exists.
            if (recordingPlane != null) {
                recordingPlane.SetActive (false);
            }
        } else if (ApplicationData.instance.canRecordVideo () && Everyplay.IsPaused ()) {
            Everyplay.ResumeRecording ();
            recordingPlane.SetActive (true);
        }


    }

    /// <summary>
    /// Sets the global time scale to 0 or 1, swaps which of the pause and play buttons is enabled,
    /// shows or hides the score, and pauses or resumes recording to match.
    /// </summary>
    private void FlipPause (bool isPaused) {
        if (isPaused) {
            Time.timeScale = 0.0f;
            pauseButton.enable = false;
            playButton.enable = true;
            score.Hide ();
        } else {
            Time.timeScale = 1.0f;
            pauseButton.enable = true;
            playButton.enable = false;
            score.Show ();
        }
        FlipRecording (isPaused);
    }

    /// <summary>
    /// Sets the starting visibility. When the help plane reports it should be shown, it replaces
    /// the HUD. The closing FlipPause(false) resets the global time scale to 1, since a 0 left by
    /// an earlier scene would persist.
    /// </summary>
    private void InitializePlanes () {
        gameOverPlane.SetActive (false);
        guiPlane.SetActive (true);
        layoverPlane.SetActive (false);
        recordingPlane.SetActive (false);
        continuePlane.SetActive (false);
        buyCoinsPlane.SetActive (false);
        HelpPlane helpPlaneScript = helpPlane.GetComponent<HelpPlane> ();
        if (helpPlaneScript != null && helpPlaneScript.CheckVisibility (guiPlane)) {
            helpPlane.SetActive (true);
            guiPlane.SetActive (false);
        }
        FlipPause (false);
    }


}
