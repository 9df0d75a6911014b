/*
 * Feeds touches and the back key through Input's host setters one engine frame at a time and
 * checks the controls that read them. A touch button fires once on a release over it and not again
 * within its lockout; an aspect-locked button keeps its place and takes its width from its height;
 * a held back key reports on real time even at a time scale of 0; an explosion sorts the particle
 * renderers it carries.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ControlsTests : SceneTest
{
    /// <summary>
    /// One frame with a finger at a point in viewport units, in the given phase.
    /// </summary>
    static void Touch(TouchPhase phase, Vector3 at)
    {
        // Viewport units become pixels against the 1080x1920 default screen, so (0.5, 0.5) gives
        // (540, 960); the touches are cleared after the frame, so each call is one frame of input.
        Input.SetTouches(new Touch { phase = phase, position = new Vector2(at.x * Screen.width, at.y * Screen.height) });
        EngineHost.Frame();
        Input.SetTouches();
    }

    static int PausesSent() => GoogleAnalytics.instance.hits.Count(hit => hit.Contains("PauseButton"));

    [Fact]
    public void TouchButtonSendsItsMessageOnceOnAReleaseOnItButNotOutsideNorWithinItsLockout()
    {
        Scenes.Game game = StartGame();
        // Touch takes this position as viewport units.
        Vector3 button = game.pauseButton.transform.position;

        Touch(TouchPhase.Began, button);
        // Pressed on the button but released at the centre of the screen, so no message is sent.
        Touch(TouchPhase.Ended, new Vector3(0.5f, 0.5f, 0));
        Assert.Equal(0, PausesSent());

        Touch(TouchPhase.Began, button);
        Assert.Equal(0, PausesSent());
        Touch(TouchPhase.Ended, button);
        Assert.Equal(1, PausesSent());
        Assert.Equal(0f, Time.timeScale);

        Scenes.Tap(game.pauseButton);
        Assert.Equal(1, PausesSent());

        // The lockout runs on real time, so it has passed after a second in the pause.
        EngineHost.Run(1f);
        Scenes.Tap(game.playButton);
        Scenes.Tap(game.pauseButton);
        Assert.Equal(2, PausesSent());
    }

    [Fact]
    public void ButtonWithALockedAspectRatioKeepsItsPlaceUnderAnOffsetPlane()
    {
        GameObject plane = new GameObject("Plane");
        plane.transform.position = new Vector3(0.2f, 0.1f, 0);
        GameObject gameObject = new GameObject("Button");
        gameObject.transform.parent = plane.transform;
        gameObject.transform.position = new Vector3(0.5f, 0.5f, 0);
        gameObject.transform.localScale = new Vector3(0.2f, 0.08f, 1);
        // Set up while inactive, as a scene load gives the fields before Awake.
        gameObject.SetActive(false);
        WelrinorButton button = gameObject.AddComponent<WelrinorButton>();
        button.myGuiTexture = gameObject.AddComponent<GUITexture>();
        button.lockAspectRatio = true;
        button.widthToHeight = 2;
        gameObject.SetActive(true);

        Assert.Equal(0.5f, gameObject.transform.position.x, 4);
        Assert.Equal(0.5f, gameObject.transform.position.y, 4);
        // A height of 0.08 of 1920 px is 153.6 px; twice that, 307.2 px, over 1080 px gives a
        // width of about 0.2844.
        Assert.Equal(0.08f * 1920 * 2 / 1080, gameObject.transform.localScale.x, 4);
    }

    [Fact]
    public void HeldBackKeyReportsOnceEveryOneAndAHalfSecondsOfRealTimeAlsoWhilePaused()
    {
        // Past the gap of any earlier press: the lockout is kept in a static, on real time.
        EngineHost.Run(2f);
        Time.timeScale = 0;
        Input.SetKey(KeyCode.Escape, true);
        float start = Time.realtimeSinceStartup;
        var reports = new List<float>();
        for (int i = 0; i < 200; i++)
        {
            EngineHost.Frame();
            if (EscapeButtonCheck.IsEscape())
            {
                reports.Add(Time.realtimeSinceStartup);
            }
        }

        // The first report comes at the press, then one each 1.5 s of real time; the upper bounds
        // leave a small margin for frame timing.
        Assert.Equal(3, reports.Count);
        Assert.InRange(reports[0] - start, 0f, 0.03f);
        Assert.InRange(reports[1] - reports[0], 1.5f, 1.53f);
        Assert.InRange(reports[2] - reports[1], 1.5f, 1.53f);
    }

    [Fact]
    public void ExplosionSortsTheParticleRenderersOfItsRootAndChildrenAtAwake()
    {
        Scenes.Game game = Scenes.GameScene();
        GameObject explosion = game.dragonPrefab.GetComponent<Enemy>().explosion;
        explosion.GetComponent<VFXSorter>().sortingOrder = 3;
        GameObject sparks = new GameObject("Sparks");
        sparks.AddComponent<Renderer>();
        sparks.AddComponent<ParticleSystem>();
        sparks.transform.parent = explosion.transform;

        GameObject clone = (GameObject)Object.Instantiate(explosion, Vector3.zero, Quaternion.identity);
        Renderer[] renderers = clone.GetComponentsInChildren<Renderer>();
        // Two renderers, one besides the added child's, both set when the clone wakes.
        Assert.Equal(2, renderers.Length);
        Assert.All(renderers, renderer => Assert.Equal("VFX", renderer.sortingLayerName));
        Assert.All(renderers, renderer => Assert.Equal(3, renderer.sortingOrder));
    }
}
