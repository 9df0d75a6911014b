/*
 * Drives the game scene through the player's flows: the help screen and HUD at the start, pausing,
 * dying with and without a bought extra life, paid continues, and the game-over summary. Each test
 * builds the scene and advances the engine by frames or simulated seconds. It taps objects or
 * screen points, then checks which planes are active, the coin counts, the stored scores and the
 * texts the GUI drew. Die reports the player dead as an enemy would and runs the engine past the
 * delay before the continue offer.
 */
using UnityEngine;
using Xunit;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameTests : SceneTest
{
    [Fact]
    public void GameStartsWithTheHudTheHelpOnFirstVisitAndTheScreenBoundary()
    {
        Scenes.Game game = Scenes.GameScene();
        // One frame lets the scene's start-up code run before the planes are checked; the help
        // stays up and the HUD hidden until the first tap.
        EngineHost.Frame();

        Assert.True(game.helpPlane.activeSelf);
        Assert.False(game.guiPlane.activeSelf);
        Assert.False(game.gameOverPlane.activeSelf);
        Assert.False(game.continuePlane.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(-1.9125f, Constants.Boundary.xMin, 3);
        Assert.Equal(4.1f, Constants.Boundary.yMax, 3);
        // The property is an obscured type from the anti-cheat library, so it is cast to bool
        // before the check.
        Assert.True((bool)ApplicationData.instance.PlayerExtraLifeRemaining);
        // The scene's start is reported to analytics as a hit whose text contains GameOn.
        Assert.Contains(GoogleAnalytics.instance.hits, hit => hit.Contains("GameOn"));

        // A tap at the centre of the screen closes the help and brings up the HUD.
        Scenes.Tap(0.5f, 0.5f);
        Assert.False(game.helpPlane.activeSelf);
        Assert.True(game.guiPlane.activeSelf);
    }

    /// <summary>
    /// The player is hit (as an enemy reports it) and the continue offer has had time to come up.
    /// </summary>
    static void Die(Scenes.Game game)
    {
        game.controller.PlayerIsDead();
        EngineHost.Run(1.1f);
    }

    [Fact]
    public void PauseButtonStopsTimeUnderThePausePlaneAndPlayButtonResumes()
    {
        Scenes.Game game = StartGame();
        GUIText scoreText = game.score.GetComponent<GUIText>();
        EasyButton pause = game.pauseButton.GetComponent<EasyButton>();
        EasyButton play = game.playButton.GetComponent<EasyButton>();

        // Pausing sets the time scale to 0, covers the game with the layover plane, hides the
        // score text and swaps which of the two buttons is enabled; tapping play reverses each of
        // these.
        Scenes.Tap(game.pauseButton);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(game.layoverPlane.activeSelf);
        Assert.False(scoreText.enabled);
        Assert.False(pause.enable);
        Assert.True(play.enable);

        Scenes.Tap(game.playButton);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(game.layoverPlane.activeSelf);
        Assert.True(scoreText.enabled);
        Assert.True(pause.enable);
        Assert.False(play.enable);
    }

    [Fact]
    public void ContinuesArePaidAtRisingPricesARefusedOneShowsItsPriceAndTheFourthDeathEndsTheGame()
    {
        Scenes.Game game = StartGame();
        // This one login bonus pays for exactly the first continue: the coin count drops from it
        // to 0 at the tap below.
        CoinManager.instance.AddBonusEvent(CoinEventsManager.BonusEvents.FbLogin);

        // No extra life was bought, so the first death already offers the continue.
        Die(game);
        Assert.False(game.player.activeSelf);
        Assert.True(game.continuePlane.activeSelf);
        Scenes.Tap(game.continueButton);
        Assert.Equal(0, CoinManager.instance.GetCoins());
        Assert.True(game.player.activeSelf);
        Assert.False(game.continuePlane.activeSelf);
        Assert.True(game.guiPlane.activeSelf);
        // After a revive the spawner stays off; 1.5 s later it is running again.
        Assert.False(game.spawner.activeSelf);
        EngineHost.Run(1.5f);
        Assert.True(game.spawner.activeSelf);

        Die(game);
        Scenes.Tap(game.continueButton);
        // With 0 coins the second continue cannot be paid, so the buy-coins plane opens with the
        // second price, CONTINUE_UNIT[1] followed by the coins label, and the player stays down.
        Assert.True(game.buyCoinsPlane.activeSelf);
        Assert.Contains(Constants.Coins.CONTINUE_UNIT[1] + " " + TextStrings.Billing.Coins, GUI.shown);
        Assert.False(game.player.activeSelf);

        GUI.Press(TextStrings.MainMenu.CloseButtonText);
        EngineHost.Run(1f);
        Assert.False(game.buyCoinsPlane.activeSelf);
        // At 50 coins a bonus, as the login test shows, six bonuses give 300; the second continue
        // leaves 200, so it cost 100, and the third takes the remaining 200.
        for (int i = 0; i < 6; i++)
        {
            CoinManager.instance.AddBonusEvent(CoinEventsManager.BonusEvents.FbLogin);
        }
        Scenes.Tap(game.continueButton);
        Assert.Equal(200, CoinManager.instance.GetCoins());
        Die(game);
        Scenes.Tap(game.continueButton);
        Assert.Equal(0, CoinManager.instance.GetCoins());
        Assert.True(game.player.activeSelf);

        Die(game);
        // The fourth death offers no continue and goes straight to the game-over plane.
        Assert.True(game.gameOverPlane.activeSelf);
        Assert.False(game.continuePlane.activeSelf);
        // The last revive's spawner restart was still due when the game ended.
        EngineHost.Run(0.5f);
        // The late spawner restart must not raise an exception that analytics records.
        Assert.DoesNotContain(GoogleAnalytics.instance.hits, hit => hit.Contains("exception"));
    }

    [Fact]
    public void ABoughtExtraLifeRevivesTheFirstDeathAndTheSecondOffersTheContinue()
    {
        // Setting the inventory flag before the scene starts gives the player one extra life for
        // this game.
        ApplicationData.instance.InventoryHasExtraLife = true;
        Scenes.Game game = StartGame();

        // The first death spends the extra life: the player is revived at once and no continue is
        // offered.
        Die(game);
        Assert.True(game.player.activeSelf);
        Assert.False(game.continuePlane.activeSelf);

        Die(game);
        Assert.False(game.player.activeSelf);
        Assert.True(game.continuePlane.activeSelf);
    }

    [Fact]
    public void GameOverShowsTheScoreTheNewHighScoreAndOnlyTheFirstAchievementByPriority()
    {
        Scenes.Game game = StartGame();
        // With the spawner off, no enemy can kill the player during the 15 simulated seconds.
        game.spawner.SetActive(false);
        EngineHost.Run(15f);
        game.controller.DragonKilled();
        game.controller.AddScore(150);
        Die(game);
        // Skipping the continue offer leads straight to the game-over summary.
        Scenes.Tap(game.skipButton);

        Assert.False(game.continuePlane.activeSelf);
        // A kill, 15 s survived and a score of 100 all qualify; the kill count goes first.
        Assert.True(game.gameOverPlane.activeSelf);
        // The new top score is kept both in ApplicationData and in the obscured prefs under
        // LOCAL_TOPSCORE_KEY.
        Assert.Equal(150L, (long)ApplicationData.instance.topScore);
        Assert.Equal(150, ObscuredPrefs.GetInt("LOCAL_TOPSCORE_KEY", 0));
        // Three achievements qualify, but only one is unlocked, and only its title and description
        // are drawn.
        Assert.Equal(1, ApplicationData.instance.CountUnlockedAchievements());
        Assert.Contains("150", GUI.shown);
        Assert.Contains(TextStrings.GameOver.NewHighScoreText + 150, GUI.shown);
        Assert.Contains(TextStrings.Achievements.Hunter, GUI.shown);
        Assert.Contains(TextStrings.Achievements.HunterDescription, GUI.shown);

        // The next game scores less: no high score; survival time goes before score.
        Scenes.Unload(game);
        // The second game starts with the top score and the achievement unlocked in the first.
        game = StartGame();
        game.spawner.SetActive(false);
        EngineHost.Run(15f);
        game.controller.AddScore(120);
        Die(game);
        Scenes.Tap(game.skipButton);

        Assert.Contains("120", GUI.shown);
        Assert.DoesNotContain(GUI.shown, text => text.StartsWith(TextStrings.GameOver.NewHighScoreText));
        // 120 is below the stored 150, so the top score stays and no new-high-score line is drawn.
        Assert.Equal(150L, (long)ApplicationData.instance.topScore);
        Assert.Contains(TextStrings.Achievements.Survivor, GUI.shown);
        // Without a kill, Survivor is the first achievement that qualifies; it joins Hunter for a
        // count of 2.
        Assert.Equal(2, ApplicationData.instance.CountUnlockedAchievements());
    }
}
