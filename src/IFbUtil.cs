using System.Collections.Generic;

/// <summary>
/// The callbacks through which FbUtil reports every social result to the scene's controller.
/// </summary>
public interface IFbUtil
{
	void HideGame();
	void ShowGame();
	void LoginSuccess();
	void LoginFail(string error);
	void PlayerInfoSuccess(PlayerInfo info);
	void PlayerScoreSuccess(ScoreInfo info);
	void FriendsScoreSuccess(List<ScoreInfo> info);
	void PlayerAchievementsSuccess(List<AchievementInfo> info);
	void PlayerPermissionsSuccess(Permissions info);
	void PostScoreSuccess(bool success, int errorCode);
	void PostAchievementSuccess(bool success, int errorCode);
}
