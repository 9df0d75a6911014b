/*
 * Tests the social login layer in two ways: through the game scene's login button and controller,
 * and by driving FbUtil directly with a controller that records each callback. FB's static state
 * is reset before every test. It decides how logins and requests turn out through nextLogin,
 * cancelNextRequest and RespondWith, and keeps what was posted (scores, achievements, photos,
 * requests) for the checks. Each asynchronous step is finished by running the engine for a short
 * simulated time before the results are read.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SocialTests : SceneTest
{
    /// <summary>
    /// The address of the achievement posted for a game score of 150; it is checked both in the
    /// posted list and in the local unlock record.
    /// </summary>
    const string ShooterUrl = "http://games.example/ref/warofworlds/facebook/achievements/score/shooter.html";

    /// <summary>Keeps what FbUtil hands back, for the results only its callbacks show.</summary>
    class RecordingController : IFbUtil
    {
        /// <summary>
        /// Counts success callbacks, so a test can check that login succeeded exactly once.
        /// </summary>
        public int loginSuccesses;
        /// <summary>
        /// Holds the last failure text; null while no login has failed.
        /// </summary>
        public string loginFail;
        public PlayerInfo player;
        public ScoreInfo score;
        public List<ScoreInfo> leaderboard;
        public List<AchievementInfo> achievements;
        public Permissions permissions;

        /// <summary>
        /// Showing or hiding the game and the post results are ignored here; the posting tests read
        /// what FB recorded instead.
        /// </summary>
        public void HideGame() { }
        public void ShowGame() { }
        public void LoginSuccess() => loginSuccesses++;
        public void LoginFail(string error) => loginFail = error;
        public void PlayerInfoSuccess(PlayerInfo info) => player = info;
        public void PlayerScoreSuccess(ScoreInfo info) => score = info;
        public void FriendsScoreSuccess(List<ScoreInfo> info) => leaderboard = info;
        public void PlayerAchievementsSuccess(List<AchievementInfo> info) => achievements = info;
        public void PlayerPermissionsSuccess(Permissions info) => permissions = info;
        public void PostScoreSuccess(bool success, int errorCode) { }
        public void PostAchievementSuccess(bool success, int errorCode) { }
    }

    /// <summary>
    /// The coins held right now, read before and after an action to see the bonus it gave.
    /// </summary>
    static int Coins => CoinManager.instance.GetCoins();

    /// <summary>The game with its help closed and the login button tapped once (basic permissions).</summary>
    static Scenes.Game GameLoggedIn()
    {
        Scenes.Game game = StartGame();
        Scenes.Tap(game.loginButton);
        // One second is enough for the login to finish and its bonus to be granted.
        EngineHost.Run(1f);
        return game;
    }

    /// <summary>A second tap asks for the write permission.</summary>
    static Scenes.Game GameLoggedInWithWritePermission()
    {
        Scenes.Game game = GameLoggedIn();
        // With basic permissions already held, the second tap asks for the write permission
        // instead of logging in again.
        Scenes.Tap(game.loginButton);
        EngineHost.Run(0.1f);
        return game;
    }

    [Fact]
    public void LoginButtonLogsInWithTheBonusThenAsksForTheWritePermission()
    {
        Scenes.Game game = GameLoggedIn();

        Assert.True(FB.IsLoggedIn);
        // The login bonus is 50 coins.
        Assert.Equal(50, Coins);
        Assert.True(ApplicationData.instance.hasBasicPermissions);
        Assert.False(ApplicationData.instance.hasWritePermissions);

        Scenes.Tap(game.loginButton);
        EngineHost.Run(0.1f);
        Assert.True(ApplicationData.instance.hasWritePermissions);
        // The write permission is also cached in PlayerPrefs as the string True.
        Assert.Equal("True", PlayerPrefs.GetString("FB_PERMISSIONS_KEY"));
    }

    [Fact]
    public void LoginDeliversPlayerInfoWithFirstAndLastNameAndLogoutEndsTheSession()
    {
        var controller = new RecordingController();
        // FbUtil is used without a scene; its results come back only through the controller's
        // callbacks.
        var fbUtil = new FbUtil(controller);

        fbUtil.Login();
        EngineHost.Run(0.1f);

        Assert.Equal(1, controller.loginSuccesses);
        Assert.Equal("Alex", controller.player.firstName);
        Assert.Equal("Rivera", controller.player.lastName);
        // The full name is the first and last name joined by a space.
        Assert.Equal("Alex Rivera", controller.player.fullName);
        Assert.Equal("alex.rivera@example.com", controller.player.email);

        fbUtil.Logout();
        // Logout ends the session at once, with no run time needed.
        Assert.False(FB.IsLoggedIn);
    }

    [Theory]
    [InlineData(FB.LoginOutcome.Cancel, "Login cancelled by Player")]
    [InlineData(FB.LoginOutcome.Fail, "Error Response: Login failed")]
    public void CancelledOrFailedLoginReportsLoginFailWithoutBonus(FB.LoginOutcome outcome, string text)
    {
        var controller = new RecordingController();
        var fbUtil = new FbUtil(controller);
        // nextLogin makes the next login end with the chosen outcome.
        FB.nextLogin = outcome;

        fbUtil.Login();
        EngineHost.Run(0.1f);

        // StartsWith leaves room for further detail after the fixed text.
        Assert.StartsWith(text, controller.loginFail);
        Assert.Equal(0, controller.loginSuccesses);
        Assert.False(FB.IsLoggedIn);
        // No bonus coins are granted when the login did not succeed.
        Assert.Equal(0, Coins);
    }

    [Fact]
    public void GameOverBeatingTheTopScoreWithWritePermissionPostsTheScoreAndSetsTheTopScore()
    {
        Scenes.Game game = GameLoggedInWithWritePermission();
        game.controller.AddScore(150);

        // The score is posted because 150 beats the top score of 0 and the session holds the write
        // permission.
        game.controller.GameOver();
        EngineHost.Run(0.1f);

        // The posted entry carries the player's id and the exact score.
        Assert.Contains(FB.scores, s => s.id == FB.player.id && s.score == 150);
        Assert.Equal(150L, (long)ApplicationData.instance.topScore);
    }

    [Fact]
    public void PostedAchievementIsRecordedAsUnlockedAndLeavesTheTopScore()
    {
        Scenes.Game game = GameLoggedInWithWritePermission();
        // 150 does not beat a top score of 500, so no score is posted, while the achievement that
        // 150 points earn still is.
        ApplicationData.instance.topScore = 500;
        game.controller.AddScore(150);

        game.controller.GameOver();
        EngineHost.Run(0.1f);

        Assert.Contains(FB.achievements, a => a.url == ShooterUrl);
        // A posted achievement is also recorded locally by its URL.
        Assert.True(ApplicationData.instance.IsAchievementUnlocked(ShooterUrl));
        Assert.Equal(500L, (long)ApplicationData.instance.topScore);
        Assert.Empty(FB.scores);
    }

    [Fact]
    public void ScorePostRefusedWithoutPublishActionsKeepsTopScoreAndFetchesPermissionsAgain()
    {
        Scenes.Game game = GameLoggedIn();
        // The cached permission is stale: the session holds email only.
        ApplicationData.instance.hasWritePermissions = true;
        // Too few points for an achievement, so only the score is posted.
        game.controller.AddScore(50);

        // The post is refused, so nothing is recorded and the top score stays 0; the refusal
        // starts a fresh permission fetch, which clears the stale flag.
        game.controller.GameOver();
        EngineHost.Run(0.1f);

        Assert.Empty(FB.scores);
        Assert.Equal(0L, (long)ApplicationData.instance.topScore);
        Assert.False(ApplicationData.instance.hasWritePermissions);
    }

    [Fact]
    public void ShareScreenshotWithWritePermissionPostsAPhoto()
    {
        Scenes.Game game = GameLoggedInWithWritePermission();

        game.controller.FbShareScreenshot();
        EngineHost.Run(0.1f);

        // Exactly one photo is posted, and it holds bytes.
        byte[] photo = Assert.Single(FB.photos);
        Assert.NotEmpty(photo);
    }

    [Fact]
    public void InviteGivesTheInviteBonusUnlessCancelled()
    {
        var fbUtil = new FbUtil(new RecordingController());
        fbUtil.Login();
        EngineHost.Run(0.1f);
        // Coins are read after the login, so its bonus is left out of the invite checks.
        int coins = Coins;

        fbUtil.SendInvite("Join me", TextStrings.GameNameText);
        EngineHost.Run(0.1f);
        // A completed invite adds 10 coins.
        Assert.Equal(coins + 10, Coins);

        // cancelNextRequest makes the next request come back cancelled: no coins are added, and
        // FB.requests still holds only the first invite.
        FB.cancelNextRequest = true;
        fbUtil.SendInvite("Join me", TextStrings.GameNameText);
        EngineHost.Run(0.1f);
        Assert.Equal(coins + 10, Coins);
        Assert.Single(FB.requests);
    }

    [Fact]
    public void LeaderboardAndAchievementsListComeFromTheGraph()
    {
        // Friend scores of 300 and 900 are added in that order.
        FB.AddFriendScore("Sam Lee", "200", 300);
        FB.AddFriendScore("Kim Park", "300", 900);
        FB.achievements.Add(new FB.AchievementEntry { id = "1", objectId = "2", url = ShooterUrl, title = "Shooter" });
        var controller = new RecordingController();
        var fbUtil = new FbUtil(controller);
        fbUtil.Login();
        EngineHost.Run(0.1f);

        fbUtil.GetFriendsScoreBoard();
        fbUtil.GetAchievements();
        EngineHost.Run(0.1f);

        // The leaderboard comes back highest score first, 900 then 300, the reverse of the order
        // the scores were added in.
        Assert.Equal(new[] { "Kim Park", "Sam Lee" }, controller.leaderboard.Select(s => s.name));
        Assert.Equal(new long[] { 900, 300 }, controller.leaderboard.Select(s => s.score));
        AchievementInfo achievement = Assert.Single(controller.achievements);
        Assert.Equal(ShooterUrl, achievement.achievementUrl);
        Assert.Equal("Shooter", achievement.achievementTitle);
    }

    [Fact]
    public void LoadsAskedForWhileLoggedOutAreDeliveredAfterTheLogin()
    {
        // The player's own score of 700 is entered among the friend scores, so GetScore has
        // something to find.
        FB.AddFriendScore(FB.player.name, FB.player.id, 700);
        var controller = new RecordingController();
        var fbUtil = new FbUtil(controller);

        // All five loads are asked for before any login has happened.
        fbUtil.GetScore();
        fbUtil.GetFriendsScoreBoard();
        fbUtil.GetAchievements();
        fbUtil.GetPermissions();
        fbUtil.GetPlayerInfo();
        EngineHost.Run(0.1f);

        Assert.Equal("Alex", controller.player.firstName);
        // The score of 700 set above reaches the controller, and the leaderboard holds only that
        // one entry.
        Assert.Equal(700, controller.score.score);
        Assert.Single(controller.leaderboard);
        Assert.NotNull(controller.achievements);
        Assert.True(controller.permissions.hasFbBasicPermissions);
    }

    [Fact]
    public void MalformedGraphAnswersGiveEmptyResultsInsteadOfThrowing()
    {
        var controller = new RecordingController();
        var fbUtil = new FbUtil(controller);
        fbUtil.Login();
        EngineHost.Run(0.1f);
        // Each path is given a broken answer: an HTML page instead of JSON, data as an object
        // rather than a list, and JSON cut off after the opening bracket.
        FB.RespondWith("/me/scores", "<html>Service Unavailable</html>");
        FB.RespondWith("/" + FB.AppId + "/scores", "{\"data\":{\"score\":5}}");
        FB.RespondWith("/me/achievements", "{\"data\":[");

        fbUtil.GetScore();
        fbUtil.GetFriendsScoreBoard();
        fbUtil.GetAchievements();
        EngineHost.Run(0.1f);

        // A score that could not be read arrives as 0 with an empty id rather than as null.
        Assert.Equal(0, controller.score.score);
        Assert.Equal(string.Empty, controller.score.id);
        // The leaderboard and achievements arrive as empty lists, not null.
        Assert.Empty(controller.leaderboard);
        Assert.Empty(controller.achievements);
    }
}
