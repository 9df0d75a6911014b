using UnityEngine;

/// <summary>
/// The game-over screen: the final score, the new-high-score line and the achievement unlocked in
/// this game. The game's recording ends DELAY_GAME_OVER_SCREEN seconds after it shows.
/// </summary>
public class GameOverController : MonoBehaviour {

    private string scoreText = string.Empty;
    private string highScoreText;
    private Achievement achievement;

    public void GameOver (bool beatHighScore, bool unlockedAchievement, int score, Achievement achievement) {
        scoreText = score.ToString ();
        highScoreText = beatHighScore ? TextStrings.GameOver.NewHighScoreText + score : null;
        this.achievement = unlockedAchievement ? achievement : null;
        Invoke ("StopRecording", GameController.DELAY_GAME_OVER_SCREEN);
    }

    void StopRecording () {
        if (ApplicationData.instance.canRecordVideo ()) {
            Everyplay.StopRecording ();
        }
    }

    void OnGUI () {
        GUILayout.Label (scoreText, GUI.skin.GetStyle ("heading"));
        if (highScoreText != null) {
            GUILayout.Label (highScoreText, GUI.skin.GetStyle ("subHeading"));
        }
        if (achievement != null) {
            GUILayout.Box (achievement.image, GUI.skin.GetStyle ("boxImage"));
            GUILayout.Label (achievement.name, GUI.skin.GetStyle ("subHeading"));
            GUILayout.Label (achievement.description, GUI.skin.GetStyle ("label"));
        }
    }
}
