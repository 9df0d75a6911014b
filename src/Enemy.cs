using UnityEngine;
using System;

/// <summary>
/// Falling enemy whose speed fields, not the physics body, decide movement: Update writes them back
/// into the velocity every frame.
/// </summary>
public class Enemy : MonoBehaviour {

    public GameObject explosion;

    public int waveNumber;  // Wave in which Enemy was spawned

    protected GameController gameController;

    private int killScoreInternal;
    private int powerInternal;
    private float xSpeedInternal;
    private float ySpeedInternal;

    private bool checkEdgeX;

    private bool swapX;

	private bool powerDestroy = true;
    
    public void SetWaveNumber(int waveNumber) {
        this.waveNumber = waveNumber;
    }

    public int getWaveNumber() {
        return waveNumber;
    }

    /// <summary>
    /// Power is stored as an int and widened to float only for the collision comparisons.
    /// </summary>
    public float getPower() {
        return powerInternal;
    }

    public float getYSpeed() {
        return ySpeedInternal;
    }

    public float getXSpeed() {
        return xSpeedInternal;
    }

    public void setYSpeed(float val) {
        ySpeedInternal = val;
    }

    public void setXSpeed(float val) {
        xSpeedInternal = val;
    }

    public void InitializeEnemy(float xSpeed, float ySpeed, int power, int killScore) {
        xSpeedInternal = xSpeed;
        ySpeedInternal = ySpeed;
        powerInternal = power;
        killScoreInternal = killScore;

        // Only enemies that start with sideways speed clamp and bounce at the side edges. A zero
        // x-speed here leaves checkEdgeX false for the enemy's whole life.
        if (xSpeedInternal != 0) {
            checkEdgeX = true;
        }

        rigidbody2D.velocity = new Vector2 (xSpeedInternal, ySpeedInternal);
		// This can stay null when no GameController is in the scene. The collision code checks for
		// that before using it.
		gameController = FindObjectOfType<GameController>();	
    }

    void Update () {
        if (checkEdgeX)
        {
            float xPos = transform.position.x;
            // Clamping onto the bound keeps an enemy that overshot from staying outside, and the
            // speed points back inward, so another Update on the bound before the next physics
            // step does not turn it outward again.
            if (transform.position.x >= Constants.Boundary.xMax)
            {
                xPos = Constants.Boundary.xMax;
                xSpeedInternal = -Mathf.Abs(xSpeedInternal);
            }
            if (transform.position.x <= Constants.Boundary.xMin)
            {
                xPos = Constants.Boundary.xMin;
                xSpeedInternal = Mathf.Abs(xSpeedInternal);
            }
            transform.position = new Vector2(xPos, transform.position.y);
        }

        // Anything else that changes the rigidbody velocity lasts only until this line overwrites
        // it.
        rigidbody2D.velocity = new Vector2 (xSpeedInternal, ySpeedInternal);
    }

    void OnExplode() {
        Quaternion rotation = Quaternion.Euler (0, 0, UnityEngine.Random.Range (0f, 360f));
        Instantiate(explosion, transform.position, rotation);
    }

    /// <summary>
    /// Hook for subclasses. It runs on a rocket kill after the score is added and before the enemy
    /// and rocket are destroyed.
    /// </summary>
    public virtual void KilledByRocket() {
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (other.tag == "Boundary") {
            return;
        }
       
        // A star player survives the hit, but the enemy is destroyed either way.
        if (other.tag == "Player") {
            if (!ApplicationData.instance.isPlayerStar && gameController != null) {
                gameController.PlayerIsDead();
            }
            // Destroy takes effect at the end of the frame, so OnExplode below still reads this
            // enemy's position.
            Destroy(gameObject);
            OnExplode ();
            return;    
        }

        if (other.tag == "Enemy") {
            // Enemy collides with other enemy
            if (other.gameObject != null) {
                // Check the other enemy's power
                Enemy otherEnemy = other.gameObject.GetComponent<Enemy>();
                if (otherEnemy != null) {
					// Each enemy of a pair runs this on its own trigger. The lower power dies. On
					// equal power, the smaller absolute y-speed dies. Equal signed y-speed kills
					// both, and equal size with opposite sign kills neither.
					if(powerDestroy == true) {
					// The enemy with the lower power will be destroyed
					if (getPower() < otherEnemy.getPower()) {
						Destroy (gameObject);
						OnExplode ();
					} else if (getPower() == otherEnemy.getPower()) {
						if (Mathf.Abs (getYSpeed()) < Mathf.Abs (otherEnemy.getYSpeed())) {
							Destroy (gameObject);
							OnExplode();
						} else if (getYSpeed() == otherEnemy.getYSpeed()) {                                                                     
							Destroy(gameObject);
							Destroy(other.gameObject);
							OnExplode();
						}
					}}
					if(swapX == true) {
						// We reverse the x-direction and set Ys towards the direction of the heavy monster
						if (getXSpeed () != 0) {
							// If we have an x-movement then we pass on the y-movement of the other monster
							if (otherEnemy.getXSpeed () != 0) {
								setXSpeed (otherEnemy.getXSpeed ());
								setYSpeed (otherEnemy.getYSpeed ());
							} else {
								// If the other one has no x-speed we simply reverse our x-speed
								setXSpeed (-getXSpeed ());
							}
						} else {
							// We have no x-speed so we can simply copy the y speed of the other monster
							setYSpeed (otherEnemy.getYSpeed ());
						}
					}
                }
            }
            return;
        }

        // The rocket is consumed with the enemy. Without a GameController the kill still happens
        // but scores nothing.
        if (other.tag == "Rocket") {
            // Increase Player Score
            if (gameController != null) {
                gameController.AddScore (killScoreInternal);
            } else {
                Debug.LogWarning(new InvalidOperationException("GameController is null in Enemy on 2dTrigger"));
            }		
            // Normal Enemy collided with Rocket
            KilledByRocket ();

            Destroy(other.gameObject);
            Destroy (gameObject);
            OnExplode ();
            return;
        }
    }
}
