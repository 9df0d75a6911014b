/*
 * Plays one scripted session and prints each step as a line starting with "----". It starts a
 * local feed server and points HttpClient's default proxy at it, resets the engine host and seeds
 * Random, then builds the persistent singletons before any scene, because MainMenuController's
 * Awake reads ApplicationData.instance. It opens and closes the menu's settings and achievements,
 * unloads the menu and builds the game scene. In the game it logs in twice, shoots a dragon, dies
 * twice and pays for only the first continue. It ends the game and prints the kill count, top
 * score, graph data and analytics hits.
 */
using System;
using System.Net;
using System.Net.Http;
using UnityEngine;

/// <summary>
/// The start: the menu, then one game played until it ends, printing what the screen shows.
/// </summary>
public static class Program
{
    static void Screenshot (string when) {
        Console.WriteLine ("---- " + when + ": " + string.Join (" | ", GUI.shown));
    }

    /// <summary>
    /// Scans every object tagged "Enemy" and returns the first that carries a T component, or null
    /// when none does.
    /// </summary>
    static Enemy FirstEnemy<T> () where T : Enemy {
        foreach (GameObject enemy in GameObject.FindGameObjectsWithTag ("Enemy")) {
            if (enemy.GetComponent<T> () != null) {
                return enemy.GetComponent<T> ();
            }
        }
        return null;
    }

    /// <summary>
    /// Steps frames until the spawner has produced a T; if none ever appears, this never returns.
    /// </summary>
    static Enemy WaitForEnemy<T> () where T : Enemy {
        while (FirstEnemy<T> () == null) {
            EngineHost.Frame ();
        }
        return FirstEnemy<T> ();
    }

    /// <summary>
    /// The player steps under a falling enemy and is hit.
    /// </summary>
    static void Die (Scenes.Game game) {
        Enemy enemy = WaitForEnemy<EnemyUfo> ();
        // The centres end up 0.5 apart, less than the 0.8 sum of the two 0.4 collider radii, so
        // player and enemy overlap at once.
        game.player.transform.position = enemy.transform.position + new Vector3 (0, -0.5f, 0);
        EngineHost.Run (1.2f);
        Console.WriteLine ("---- player hit: continue offered " + game.continuePlane.activeSelf + ", " + CoinManager.instance.GetCoins () + " coins");
    }

    public static int Main () {
        // The footer's feed comes from the stand-in feed server, reached through the HTTP proxy.
        using (FeedServer feedServer = new FeedServer (0)) {
            feedServer.Start ();
            // The proxy address uses the port the server reports, so Start must run before this
            // line.
            HttpClient.DefaultProxy = new WebProxy ("http://127.0.0.1:" + feedServer.port);
            Debug.isQuiet = true;
            EngineHost.Reset ();
            // The same waves on every run.
            UnityEngine.Random.InitState (1);
            Scenes.Persistent ();

            Scenes.Menu menu = Scenes.MainMenu ();
            // At AnimateGuiText's default 40 characters per second, 3 seconds types at most 120
            // characters of the footer.
            EngineHost.Run (3f);
            Console.WriteLine ("---- menu footer: " + menu.footer.GetComponentInChildren<GUIText> ().text.Replace ("\n", " "));
            menu.setting.gameObject.SetActive (true);
            // One frame lets the newly active overlay run before its screen is captured.
            EngineHost.Frame ();
            Screenshot ("settings");
            menu.setting.musicOn = false;
            menu.setting.hSpeedValue = 3;
            EngineHost.Frame ();
            // The key is held for one frame, which the overlay's Update sees as Escape, then
            // released so later frames don't close anything else.
            Input.SetKey (KeyCode.Escape, true);
            EngineHost.Frame ();
            Input.SetKey (KeyCode.Escape, false);
            // Reads ApplicationData's copy of the speed, so the line shows whether the overlay's
            // value reached the shared settings.
            Console.WriteLine ("---- settings closed: music muted " + menu.music.mute + ", speed " + ApplicationData.instance.userSetting.hSpeedValue);
            menu.achievements.gameObject.SetActive (true);
            EngineHost.Frame ();
            Screenshot ("achievements");
            menu.achievements.gameObject.SetActive (false);
            Scenes.Unload (menu);

            Scenes.Game game = Scenes.GameScene ();
            EngineHost.Frame ();
            Screenshot ("game start");
            // The tap's second frame carries a touch in the Ended phase, which closes the help
            // plane, if it shows, and brings back the HUD.
            Scenes.Tap (0.5f, 0.5f);
            // The first login asks for the basic permissions, the second for the write permission.
            Scenes.Tap (game.loginButton);
            EngineHost.Run (1f);
            Scenes.Tap (game.loginButton);
            EngineHost.Run (0.1f);
            Console.WriteLine ("---- logged in as " + FB.UserId + ": " + CoinManager.instance.GetCoins () + " coins");

            Enemy dragon = WaitForEnemy<EnemyDragon> ();
            Console.WriteLine ("---- wave spawning: " + GameObject.FindGameObjectsWithTag ("Enemy").Length + " enemies");
            // The rocket's 0.2 radius and the dragon's 0.4 add to 0.6, so the rocket starts
            // touching the dragon.
            Scenes.FireRocket (dragon.transform.position + new Vector3 (0, -0.6f, 0));
            EngineHost.Frame ();
            Console.WriteLine ("---- rocket kill: score " + game.score.GetScore ());

            Die (game);
            // The first continue costs CONTINUE_UNIT[0], 50 coins, the same as one FbLogin bonus.
            Scenes.Tap (game.continueButton);
            EngineHost.Run (2f);
            Console.WriteLine ("---- continued: player back " + game.player.activeSelf + ", " + CoinManager.instance.GetCoins () + " coins left");
            Die (game);
            // The second continue costs 100 coins; when the balance is short, SubtractIncBuyEvent
            // leaves it unchanged and returns false.
            Scenes.Tap (game.continueButton);
            Screenshot ("continue refused");
            GUI.Press (TextStrings.MainMenu.CloseButtonText);
            EngineHost.Frame ();
            Scenes.Tap (game.skipButton);
            EngineHost.Run (0.2f);
            Screenshot ("game over");
            // topScore is an ObscuredLong, so it is cast to long before printing.
            Console.WriteLine ("---- kills " + ApplicationData.instance.gameState.killCount + ", top score " + (long)ApplicationData.instance.topScore
                + ", graph: score " + FB.scores[0].score + ", achievements " + FB.achievements.Count + ", analytics hits " + GoogleAnalytics.instance.hits.Count);
        }
        return 0;
    }
}
