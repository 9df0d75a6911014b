using System;
using UnityEngine;
using Xunit;

// The engine is global state: the tests run one at a time, each from a fresh scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: a fresh engine, fresh outside SDKs and the persistent singletons, as at the
/// program's start.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Debug.isQuiet = true;
        FB.Reset();
        Chartboost.CBBinding.Reset();
        Upsight.Reset();
        UnityAds.Reset();
        Everyplay.Reset();
        LanguageManager.Reset();
        EngineHost.Reset();
        Scenes.Persistent();
    }

    /// <summary>
    /// The game scene started, with the help closed by a tap as the player would.
    /// </summary>
    protected static Scenes.Game StartGame()
    {
        Scenes.Game game = Scenes.GameScene();
        EngineHost.Frame();
        Scenes.Tap(0.5f, 0.5f);
        return game;
    }

    /// <summary>
    /// The back key counts once per 1.5 s of real time (kept in a static across tests), so it is
    /// pressed after a while.
    /// </summary>
    protected static void PressBackAfterAWhile()
    {
        EngineHost.Run(2f);
        Input.SetKey(KeyCode.Escape, true);
        EngineHost.Frame();
        Input.SetKey(KeyCode.Escape, false);
    }
}
