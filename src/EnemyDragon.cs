/*
 * A dragon enemy whose speeds rise with the wave it was spawned in before they are passed to
 * Enemy.InitializeEnemy, and whose kill by a rocket notifies the GameController and shows a score
 * object.
 */
using UnityEngine;

public class EnemyDragon : Enemy {

    public GameObject scoreGameObjjjjj;
    public float xSpeed = 10f;
    public float ySpeed = -2f;
    public int score = 50;
    public int power = 2;
    private float deviationSpeedX = 0.03f;
    private float deviationSpeedY = 0.03f;
    private int waveSpeedPercentX = 1;
    private int waveSpeedPercentY = 7;
    
    void Start() {
        IncreaseDifficulty();
        // Only the x speed gets a random sign, so a dragon may start moving left or right; the y
        // speed keeps its sign.
        InitializeEnemy(Utility.getRandomSign() * Utility.getRandomDeviation(xSpeed, deviationSpeedX), Utility.getRandomDeviation(ySpeed, deviationSpeedY), power, score);
    }

    void IncreaseDifficulty() {
        xSpeed = Utility.AddPercent (getWaveNumber() * waveSpeedPercentX, xSpeed);
        ySpeed = Utility.AddPercent (getWaveNumber() * waveSpeedPercentY, ySpeed);
    }

    /// <summary>
    /// Runs from Enemy's rocket collision handling, after the kill score was added and before the
    /// dragon is destroyed.
    /// </summary>
    public override void KilledByRocket() {
        if (gameController != null)
        {
            gameController.DragonKilled();
        }


        if (scoreGameObjjjjj != null)
        {
            Instantiate(scoreGameObjjjjj, transform.position, Quaternion.Euler(0, 0, 0));
        }
    }
}
