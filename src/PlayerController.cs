using UnityEngine;

public class PlayerController : MonoBehaviour {

    /// <summary>
    /// Takes the player out of the field; GameController's PlayAlive activates it again.
    /// </summary>
    public void Death () {
        gameObject.SetActive (false);
    }
}
