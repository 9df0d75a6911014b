/*
 * A falling UFO enemy whose downward speed grows 3 percent per wave number before
 * Enemy.InitializeEnemy sets its velocity.
 */
using UnityEngine;

public class EnemyUfo : Enemy {

    public float xSpeed = 0;
    public float ySpeed = -5f;
    public int score = 10;
    public int power = 1;
	private float deviationSpeed = 0.03f;
    private int waveSpeedPercentX = 0;
    private int waveSpeedPercentY = 3;
    
    void Start() {
        IncreaseDifficulty();
		// xSpeed keeps no random sign or deviation, so with its default of 0 the enemy skips
		// horizontal edge checks.
		InitializeEnemy(xSpeed, Utility.getRandomDeviation(ySpeed, deviationSpeed), power, score);
    }

    void IncreaseDifficulty() {
        xSpeed = Utility.AddPercent(getWaveNumber() * waveSpeedPercentX, xSpeed);
        ySpeed = Utility.AddPercent (getWaveNumber() * waveSpeedPercentY, ySpeed);
    }
}
