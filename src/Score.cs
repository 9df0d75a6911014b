using UnityEngine;

/// <summary>
/// The session's score, shown on the GUIText of this object.
/// </summary>
public class Score : MonoBehaviour {

    private int score;
    private GUIText scoreText;

    void Awake () {
        scoreText = GetComponent<GUIText> ();
        scoreText.text = score.ToString ();
    }

    public void AddScore (int deltaScore) {
        score += deltaScore;
        scoreText.text = score.ToString ();
    }

    public int GetScore () {
        return score;
    }

    public void Hide () {
        scoreText.enabled = false;
    }

    public void Show () {
        scoreText.enabled = true;
    }
}
