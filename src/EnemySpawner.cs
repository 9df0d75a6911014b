/*
 * Drives enemy waves through chained Invoke calls. Each SpawnWave raises the wave counter, adjusts
 * the spawn delay and the wave size, schedules one SpawnOneEnemy per enemy and schedules itself
 * again once the wave is finished. Each spawned enemy gets a weighted random prefab and the
 * current wave number, which enemy subclasses use in Start to raise their speed. The wave counter
 * is cut back every few waves so difficulty does not only grow.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour {

    private const float waveDelay = 0.5f;
    private float minSpawnDelay = 0.18f;  // Fastest spawning
    private float maxSpawnDelay = 0.27f;   // Slowest spawning
    private int spawnDelayPercentIncrease = -5;
   
    public GameObject[] enemies;
    public int[] enemyWeight;
    private int totalEnemyWeight;

    private const int numEnemyPerWaveInitial = 5;
    private float spawnDelay;
    private int numEnemyPerWave;
    private const float spawnDelayInitial = 0.45f;
    private int minNumEnemyPerWave = 10;
    private int maxNumEnemyPerWave = 20;
    private int numEnemyPercentIncrease = 5;
    private const float initialStartDelay = 2f;

    private int numWave;
    private int numEnemies;

    private const int SLOW_DOWN_AT_FIBO_WAVE_NUM = 5;
    private const int SLOW_DOWN_PERCENT = 25;
    private int nextSlowDownWaveNumber;

	void Start() {
        spawnDelay = spawnDelayInitial;
        numEnemyPerWave = numEnemyPerWaveInitial;
        nextSlowDownWaveNumber = SLOW_DOWN_AT_FIBO_WAVE_NUM;

        for (int i = 0; i < enemyWeight.Length; i++)   {
            totalEnemyWeight += enemyWeight[i];
        }

        // Starts the wave chain; every later SpawnWave is scheduled by the previous one.
        Invoke("SpawnWave", initialStartDelay);

    }

    public void StartSpawningEnemies(int m_numWave) {
        numWave = m_numWave;
        Invoke("SpawnWave", initialStartDelay);
        spawnDelay = maxSpawnDelay;
    }

    void SetDifficultyLevel(int m_numWave)    {
        numWave = m_numWave;
    }

    // Changing the delay between spawning, bouncing between its bounds
    void updateSpawnDelay()    {
        spawnDelay = Utility.AddPercent (spawnDelayPercentIncrease, spawnDelay);

        // The bounds are checked after the step, so the delay may overshoot once. Starting at 0.45
        // it shrinks each wave until below 0.18, then grows until above 0.27.
        if (spawnDelay < minSpawnDelay && spawnDelayPercentIncrease < 0) {
            spawnDelayPercentIncrease = Mathf.Abs (spawnDelayPercentIncrease);
        } else if (spawnDelay > maxSpawnDelay && spawnDelayPercentIncrease > 0) {        
            spawnDelayPercentIncrease = -Mathf.Abs (spawnDelayPercentIncrease);
        }
    }

    // Changing the numEnemyPerWave, bouncing between its bounds
    void updateNumEnemyPerWave()    {
        // Growth rounds up and shrinking rounds down, so even a small percentage step on a small
        // count moves it by one.
        float nextNumEnemyPerWave = Utility.AddPercent(numEnemyPercentIncrease, numEnemyPerWave);
        numEnemyPerWave = numEnemyPercentIncrease > 0 ? Mathf.CeilToInt(nextNumEnemyPerWave) : (int)nextNumEnemyPerWave;

        // With both checks, a count outside the range always ends with the step pointing back in:
        // at 5 with +5, the first check flips it to -5 and the second flips it back to +5, so the
        // count keeps growing toward 10.
        if (numEnemyPerWave < minNumEnemyPerWave || numEnemyPerWave > maxNumEnemyPerWave) {
            numEnemyPercentIncrease = -numEnemyPercentIncrease;
        }

        if (numEnemyPerWave < minNumEnemyPerWave && numEnemyPercentIncrease < 0) {
            numEnemyPercentIncrease = Mathf.Abs (numEnemyPercentIncrease);
        } else if (numEnemyPerWave > maxNumEnemyPerWave && numEnemyPercentIncrease > 0) {
            numEnemyPercentIncrease = -Mathf.Abs (numEnemyPercentIncrease);
        }
    }

    void SpawnWave() {
        numWave++;

        updateSpawnDelay();
        updateNumEnemyPerWave();

        for (int i = 0; i < numEnemyPerWave; i++)       {
            Invoke("SpawnOneEnemy", i * spawnDelay);
        }

        // The next wave starts when the last enemy of this one is due, plus the wave gap.
        Invoke ("SpawnWave", numEnemyPerWave * spawnDelay + waveDelay);

        CheckForSlowDownWaveNumber();
    }

	// Check if the numWave reached a level where it should be reduced
	void CheckForSlowDownWaveNumber() {
		if (numWave == nextSlowDownWaveNumber) {
			// At waves 5, 10, 15 and so on the counter is pushed down by 25 percent, never below
			// 1, and the next check point moves 5 waves on.
			numWave = Mathf.Max (1, (int)Utility.AddPercent(-SLOW_DOWN_PERCENT, numWave));			
			nextSlowDownWaveNumber += SLOW_DOWN_AT_FIBO_WAVE_NUM;
		}
	}

	public void SpawnOneEnemy() {
		if (gameObject.activeSelf) {
			numEnemies++;
	        Vector3 spawnPosition = new Vector3(Random.Range(Constants.Boundary.xMin, Constants.Boundary.xMax), transform.position.y, 0);
	        GameObject newEnemy = (GameObject)Instantiate(enemies[getEnemyIndex()], spawnPosition, transform.rotation);
	        Enemy enemy = newEnemy.GetComponent<Enemy>();
			// Sent right after Instantiate, so the wave number is already set when the enemy's
			// Start reads it.
			enemy.SendMessage("SetWaveNumber", numWave);
			
		}
    }

    private int getEnemyIndex() {
        if (totalEnemyWeight <= 0) {
            return 0;
        }
        // The int overload excludes its upper end, giving 1 to the total. With weights {3, 1},
        // numbers 1 to 3 pick index 0 and 4 picks index 1.
        int number = Random.Range(1, totalEnemyWeight + 1);
        for (int i = 0; i < enemyWeight.Length; i++)   {
            number -= enemyWeight[i];
            if (number <= 0) {
                return i;
            }
        }
        return 0;
    }    
}
