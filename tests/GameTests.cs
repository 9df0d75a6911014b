using UnityEngine;
using Xunit;

public class GameTests : SceneTest
{
    [Fact]
    public void GameStartsWithTheHudTheHelpOnFirstVisitAndTheScreenBoundary()
    {
        Scenes.Game game = Scenes.GameScene();
        EngineHost.Frame();

        Assert.True(game.helpPlane.activeSelf);
        Assert.False(game.guiPlane.activeSelf);
        Assert.False(game.gameOverPlane.activeSelf);
        Assert.False(game.continuePlane.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(-1.9125f, Constants.Boundary.xMin, 3);
        Assert.Equal(4.1f, Constants.Boundary.yMax, 3);
        Assert.True((bool)ApplicationData.instance.PlayerExtraLifeRemaining);
        Assert.Contains(GoogleAnalytics.instance.hits, hit => hit.Contains("GameOn"));

        Scenes.Tap(0.5f, 0.5f);
        Assert.False(game.helpPlane.activeSelf);
        Assert.True(game.guiPlane.activeSelf);
    }
}
