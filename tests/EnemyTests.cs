/*
 * Tests enemy spawning and behaviour in the game scene, with time driven by EngineHost frames.
 * SpawnerTests lets the spawner run and, through Spawns, notes and destroys every enemy on the
 * frame it appears, so waves, sizes and delays are read from spawn times alone. EnemyTests turns
 * the spawner off and places prefab clones by hand to check edge turning, collision outcomes,
 * hitting the player and rocket kills.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SpawnerTests : SceneTest
{
    /// <summary>
    /// Runs the game for a span and notes each enemy when it appears (time, enemy, where). A noted
    /// enemy starts on the next frame and then leaves the field, so the field stays empty.
    /// </summary>
    static List<(float time, Enemy enemy, Vector3 at)> Spawns(float seconds)
    {
        var spawns = new List<(float, Enemy, Vector3)>();
        // Stops once Time.time is within 0.001 s of the span's end, so a frame that float rounding
        // leaves a hair short of it does not run one frame more.
        float end = Time.time + seconds - 0.001f;
        while (Time.time < end)
        {
            EngineHost.Frame();
            foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
            {
                spawns.Add((Time.time, enemy.GetComponent<Enemy>(), enemy.transform.position));
                // Destroying at once means each enemy is noted only once and never moves or
                // collides.
                Object.Destroy(enemy);
            }
        }
        return spawns;
    }

    [Fact]
    public void FirstWaveComesAfterTwoSecondsFromThePrefabsAtTheSpawnersHeightWithItsWaveSetBeforeStart()
    {
        // A fixed seed makes the spawner's random picks repeat from run to run.
        Random.InitState(1);
        Scenes.GameScene();
        var spawns = Spawns(4f);

        Assert.Equal(5, spawns.Count);
        Assert.InRange(spawns[0].time, 2f, 2.1f);
        Assert.Contains(spawns, s => s.enemy.name == "Dragon(Clone)");
        Assert.Contains(spawns, s => s.enemy.name == "Ufo(Clone)");
        foreach (var (time, enemy, at) in spawns)
        {
            Assert.Equal(6f, at.y);
            Assert.InRange(at.x, Constants.Boundary.xMin, Constants.Boundary.xMax);
            Assert.Equal(1, enemy.waveNumber);
            // Start made wave 1 harder: a dragon falls 7 % faster, a UFO 3 %.
            if (enemy is EnemyDragon dragon)
            {
                // A base speed of -2 made 7 % faster gives -2.14; a UFO's -5 made 3 % faster gives
                // -5.15.
                Assert.Equal(-2.14f, dragon.ySpeed, 4);
            }
            else
            {
                Assert.Equal(-5.15f, ((EnemyUfo)enemy).ySpeed, 4);
            }
        }
    }

    [Fact]
    public void SpawnerPicksOnlyTheWeightedPrefabSwingsItsDelayAndWaveSizeBetweenBoundsAndSlowsDownEveryFifthWave()
    {
        Scenes.Game game = Scenes.GameScene();
        // Weights of 0 and 1 leave only the second prefab, the UFO, to be picked.
        game.spawner.GetComponent<EnemySpawner>().enemyWeight = new[] { 0, 1 };
        var spawns = Spawns(150f);
        Assert.All(spawns, s => Assert.IsType<EnemyUfo>(s.enemy));

        // The waves, told apart by the half-second pause after each.
        var waves = new List<List<(float time, Enemy enemy, Vector3 at)>>();
        for (int i = 0; i < spawns.Count; i++)
        {
            // A gap over 0.55 s, just above the 0.5 s pause, starts a new wave; spawns inside a
            // wave come closer than that.
            if (i == 0 || spawns[i].time - spawns[i - 1].time > 0.55f)
            {
                waves.Add(new List<(float, Enemy, Vector3)>());
            }
            waves[waves.Count - 1].Add(spawns[i]);
        }
        Assert.All(waves, wave => Assert.All(wave, s => Assert.Equal(wave[0].enemy.waveNumber, s.enemy.waveNumber)));
        // The 5th wave drops to 3, and the 10th after it (the 12th) from 10 to 7.
        Assert.Equal(new[] { 1, 2, 3, 4, 3, 4, 5, 6, 7, 8, 9, 7 }, waves.Take(12).Select(wave => wave[0].enemy.waveNumber));

        // The wave size grows from 5 past 20, shrinks below 10 and grows again (the last wave is cut off).
        int[] sizes = waves.Take(waves.Count - 1).Select(wave => wave.Count).ToArray();
        int peak = System.Array.IndexOf(sizes, sizes.Max());
        Assert.Equal(new[] { 6, 21 }, new[] { sizes[0], sizes[peak] });
        // The trough is sought only from the peak on, so the small early waves are not taken for
        // it.
        int trough = System.Array.IndexOf(sizes, sizes.Skip(peak).Min(), peak);
        Assert.Equal(9, sizes[trough]);
        Assert.True(sizes[trough + 1] > sizes[trough]);

        // The delay between spawns, from the time a wave takes: its spawns and the pause.
        float[] delays = waves.Zip(waves.Skip(1), (wave, next) => (next[0].time - wave[0].time - 0.5f) / wave.Count).ToArray();
        // The first delay below 0.18 s marks the bottom of the swing; the highest delay after it
        // must stay under 0.285 s, and the last must be lower again.
        int lowest = System.Array.FindIndex(delays, delay => delay < 0.18f);
        Assert.InRange(delays[0], 0.42f, 0.44f);
        Assert.InRange(delays[lowest], 0.17f, 0.18f);
        float highest = delays.Skip(lowest).Max();
        Assert.InRange(highest, 0.27f, 0.285f);
        Assert.True(delays[delays.Length - 1] < highest);
    }
}

public class EnemyTests : SceneTest
{
    readonly Scenes.Game game;

    public EnemyTests()
    {
        game = Scenes.GameScene();
        // With the spawner inactive, only the enemies each test places are in the field.
        game.spawner.SetActive(false);
    }

    /// <summary>
    /// An enemy of the prefab put in the field as the spawner does, with its Start run.
    /// </summary>
    static Enemy Spawn(GameObject prefab, float x, float y)
    {
        GameObject enemy = (GameObject)Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity);
        EngineHost.Frame();
        return enemy.GetComponent<Enemy>();
    }

    static void Collide(Enemy a, Enemy b)
    {
        // Moving b onto a makes the pair start to overlap, which the next frame's physics step
        // reports through OnTriggerEnter2D to both.
        b.transform.position = a.transform.position;
        EngineHost.Frame();
    }

    [Fact]
    public void SidewaysEnemyTurnsBackAtBothEdgesClampedToTheBoundary()
    {
        Enemy dragon = Spawn(game.dragonPrefab, 0, 2);
        var turns = new List<float>();
        for (int i = 0; i < 50; i++)
        {
            float xSpeed = dragon.getXSpeed();
            EngineHost.Frame();
            float x = dragon.transform.position.x;
            Assert.InRange(x, Constants.Boundary.xMin, Constants.Boundary.xMax);
            if (dragon.getXSpeed() != xSpeed)
            {
                Assert.Equal(-xSpeed, dragon.getXSpeed());
                turns.Add(x);
                // A paused frame runs Update with no physics step: the turn holds.
                Time.timeScale = 0;
                EngineHost.Frame();
                Time.timeScale = 1;
                Assert.Equal(-xSpeed, dragon.getXSpeed());
            }
        }
        // Turns land exactly on both boundary values, so the position is clamped to the edge and
        // not just kept inside it.
        Assert.Contains(Constants.Boundary.xMin, turns);
        Assert.Contains(Constants.Boundary.xMax, turns);
    }

    [Fact]
    public void InACollisionTheLowerPowerDiesOnEqualPowerTheSlowerAndOnEqualSpeedsBoth()
    {
        Enemy dragon = Spawn(game.dragonPrefab, 0, 3), ufo = Spawn(game.ufoPrefab, 0, 0);
        Collide(dragon, ufo);
        // == null is the engine's check for a destroyed object, so a dead enemy compares equal to
        // null.
        Assert.True(ufo == null);
        Assert.False(dragon == null);

        Enemy fast = Spawn(game.ufoPrefab, -1, 0), slow = Spawn(game.ufoPrefab, 1, 0);
        // Speeds are downward and negative: -6 is faster than -5, so the UFO at -5 is the one to
        // die.
        fast.setYSpeed(-6);
        slow.setYSpeed(-5);
        Collide(fast, slow);
        Assert.True(slow == null);
        Assert.False(fast == null);

        Enemy left = Spawn(game.ufoPrefab, -1, -2), right = Spawn(game.ufoPrefab, 1, -2);
        left.setYSpeed(-5);
        right.setYSpeed(-5);
        Collide(left, right);
        Assert.True(left == null);
        Assert.True(right == null);
    }

    [Fact]
    public void EnemyHittingThePlayerTakesItOutAndTheContinueIsOfferedASecondLater()
    {
        // Placed at y -3.3, on the player, the UFO is already gone after its first frame.
        Enemy ufo = Spawn(game.ufoPrefab, 0, -3.3f);
        Assert.True(ufo == null);
        Assert.False(game.player.activeSelf);

        EngineHost.Run(0.9f);
        Assert.False(game.continuePlane.activeSelf);
        EngineHost.Run(0.1f);
        Assert.True(game.continuePlane.activeSelf);
    }

    [Fact]
    public void RocketKillScoresBothEnemiesButOnlyTheDragonCountsAsAKill()
    {
        Enemy dragon = Spawn(game.dragonPrefab, -1, 3), ufo = Spawn(game.ufoPrefab, 1, 0);
        // Each rocket starts 0.7 below its target, close enough to hit within the 0.1 s run.
        Scenes.FireRocket(dragon.transform.position + new Vector3(0, -0.7f, 0));
        Scenes.FireRocket(ufo.transform.position + new Vector3(0, -0.7f, 0));
        EngineHost.Run(0.1f);

        Assert.True(dragon == null);
        Assert.True(ufo == null);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Rocket"));
        Assert.Equal(60, game.score.GetScore());
        // killCount is read after GameOver, which the test expects to have stored the single
        // dragon kill.
        game.controller.GameOver();
        Assert.Equal(1, ApplicationData.instance.gameState.killCount);
    }
}
