/*
 * Wraps the Facebook Unity SDK for the game. It initializes the SDK once per process, logs the
 * player in, and issues Graph API calls for the profile, permissions, scores, achievements, feed
 * posts, photos and invites. Results come back through SDK callbacks, which parse the JSON with
 * SimpleJSON and report to the IFbUtil controller given to the constructor. The auto-load flags
 * are shared state: a getter called while logged out sets its flag and starts Login, and once
 * login succeeds PlayerLoggedInSuccess runs every flagged getter. A successful login, feed post or
 * invite also awards a coin bonus through CoinManager.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SimpleJSON;
using System.Xml.XPath;
using Facebook;

public class FbUtil
{
	/// <summary>
	/// Graph picture URL templates where {0} is a user id; only the first one takes an explicit
	/// width and height.
	/// </summary>
	public const string PROFILE_PIC_URL_FORMAT = "https://graph.facebook.com/{0}/picture?width={1}&height={2}";
	public const string PROFILE_PIC_URL_NORMAL_FORMAT = "https://graph.facebook.com/{0}/picture?type=normal";
	public const string PROFILE_PIC_URL_SMALL_FORMAT = "https://graph.facebook.com/{0}/picture?type=small";
	public const string PROFILE_PIC_URL_LARGE_FORMAT = "https://graph.facebook.com/{0}/picture?type=large";
	/// <summary>
	/// Callbacks use this without a null check, so the constructor needs a non-null controller.
	/// </summary>
	IFbUtil gameController;
	bool autoLogin;
	bool autoLoadInfo;
	bool autoLoadScore;
	bool autoLoadLeaderBoard;
	bool autoLoadAchievements;
	bool autoLoadPermissions;
	/// <summary>
	/// The permission scope string handed to FB.Login; Login's newAccess and the LoginAndPost
	/// methods replace it.
	/// </summary>
	string access;
	/// <summary>
	/// These hold pending payloads between a LoginAndPost call and its permission callback, because
	/// the SDK callbacks receive only an FBResult.
	/// </summary>
	string url;
	string text;
	long score;
	/// <summary>
	/// Stores the flags and calls Initialize at once, so constructing with autoLogin true starts a
	/// login as soon as the SDK is ready.
	/// </summary>
	public FbUtil(IFbUtil gameController, string access = "email", bool autoLogin = false, bool autoLoadInfo = false, bool autoLoadScore = false, bool autoLoadLeaderBoard = false, bool autoLoadAchievements = false, bool autoLoadPermissions=false)
	{
		this.gameController = gameController;
		this.access = access;
		this.autoLogin = autoLogin;
		this.autoLoadInfo = autoLoadInfo;
		this.autoLoadScore = autoLoadScore;
		this.autoLoadLeaderBoard = autoLoadLeaderBoard;
		this.autoLoadAchievements = autoLoadAchievements;
		this.autoLoadPermissions = autoLoadPermissions;
		Initialize();
	}
	
	/// <summary>
	/// These are the codes reported to PostScoreSuccess and PostAchievementSuccess; getErrorCode
	/// matches 403 and 400 as substrings of the SDK error text.
	/// </summary>
	public class ErrorCode
	{
		public const int NO_ERROR = 0; 
		public const int UNKNOWN_ERROR = 1;
		public const int FORBIDDEN = 403;
		public const int INVALID_REQUEST = 400;
	}

	#region Initialize

	//----------------------------------------------------------------------------------------
	void Initialize()
	{
		// FB.Init runs only for the first instance in the process; because isInit is static, later
		// instances go straight to OnInitComplete.
		if(!isInit)
		{
			FBSettings.Logging = false;
			FB.Init(OnInitComplete, OnHideUnity, null);
		} else
		{
			OnInitComplete();
		}
	}
	/// <summary>
	/// Static, so all FbUtil instances share it, and it is set only after FB.Init has reported
	/// completion.
	/// </summary>
	static bool isInit = false;
	void OnInitComplete()
	{
		isInit = true;
		FBSettings.Logging = false;

		// An existing SDK session is resumed, and autoLogin forces a login otherwise; passing null
		// as newAccess keeps the stored access scope.
		if(FB.IsLoggedIn || autoLogin)
		{
			Login(autoLoadInfo,autoLoadScore,autoLoadLeaderBoard, autoLoadAchievements, autoLoadPermissions,null);
		}
	}

	/// <summary>
	/// FB.Init receives this as its hide-Unity callback, and it forwards the SDK's visibility flag
	/// to the controller.
	/// </summary>
	void OnHideUnity(bool isGameShown)
	{
		if ( isGameShown )
		{
			gameController.ShowGame();
		}
		else
		{
			gameController.HideGame();
		}
	}

	#endregion

	#region Login

	/// <summary>
	/// Every call replaces the stored auto-load flags, so these arguments decide which getters
	/// PlayerLoggedInSuccess runs after this login.
	/// </summary>
	public void Login(bool autoLoadInfo = true, bool autoLoadScore = false, bool autoLoadLeaderBoard = false, bool autoLoadAchievements = false, bool autoLoadPermissions=false, string newAccess = null)
	{
		this.autoLoadInfo = autoLoadInfo;
		this.autoLoadScore = autoLoadScore;
		this.autoLoadLeaderBoard = autoLoadLeaderBoard;
		this.autoLoadAchievements = autoLoadAchievements;
		this.autoLoadPermissions = autoLoadPermissions;

		if(newAccess != null)
		{
			access = newAccess;
		}

		// Before init completes, the call becomes autoLogin, so OnInitComplete repeats Login with
		// the flags just stored; a newAccess given here is kept in access but no longer forces a
		// new dialog.
		if(!isInit)
		{
			Debug.Log("Calling Login without initialize. Auto initializing.");
			autoLogin = true;
			Initialize();
			return;
		}
		
		// A new access scope forces FB.Login even when already logged in, which lets extra
		// permissions be requested; otherwise an existing session skips the dialog.
		if(!FB.IsLoggedIn || newAccess != null) {
			FB.Login(access, LoginCallback);				
		}else
		{
			PlayerLoggedInSuccess();
		}
	}
	
	/// <summary>
	/// Unlike Login, this does not auto-initialize, and it always calls FB.Login with the given
	/// scope; the score is kept for NowPostScoreCallback.
	/// </summary>
	public void LoginAndPostScore(string newAccess, long score)
	{
		if(!isInit)
		{
			Debug.LogError("Calling LoginAndPostScore without initialize. Returning.");
			return;
		}

		access = newAccess;
		this.score = score;
		FB.Login(access, LoginAndPostScoreCallback);
	}

	void LoginAndPostScoreCallback(FBResult result)
	{
		// The login result itself is not checked here. If the login did not take, GetPermissions
		// starts a plain Login instead and this flow ends without posting.
		GetPermissions(NowPostScoreCallback);
	}

	/// <summary>
	/// Same flow as LoginAndPostScore, but for an achievement url and message; before init it
	/// returns silently.
	/// </summary>
	public void LoginAndPostAchievement(string newAccess, string url, string text)
	{
		if(!isInit)
		{
			return;
		}
		
		access = newAccess;
		this.url= url;
		this.text = text;
		FB.Login(access, LoginAndPostAchievementCallback);
	}

	void PrintResult(string methodName, FBResult result)
	{
	}

	void LoginAndPostAchievementCallback(FBResult result)
	{
		PrintResult("LoginAndPostAchievementCallback",result);
		GetPermissions(NowPostAchievementCallback);
	}

	/// <summary>
	/// Posts only when the /me/permissions response parses and reports write permission; otherwise
	/// nothing is sent and the controller is not told.
	/// </summary>
	void NowPostAchievementCallback(FBResult result)
	{
		PrintResult("NowPostAchievementCallback",result);
		var perm = getPermissions(result);

		// If the permission is granted, then its okay to post.
		if(perm != null && perm.hasFbWritePermissions)
		{
			PostAchievement(url, text);
		}
	}

	void NowPostScoreCallback(FBResult result)
	{
		PrintResult("NowPostScoreCallback",result);
		var perm = getPermissions(result);
		
		// If the permission is granted, then its okay to post score.
		if(perm != null && perm.hasFbWritePermissions)
		{
			PostScore(score);
		}
	}

	/// <summary>
	/// There are three outcomes: an SDK error, a cancelled dialog (no error but still logged out),
	/// or success, which runs the flagged getters and then awards the login bonus.
	/// </summary>
	void LoginCallback(FBResult result) {
		string text;
		if(result.Error != null) {
			text = "Error Response: " + result.Error;
			gameController.LoginFail(text);
		}else if(!FB.IsLoggedIn) {
			text = "Login cancelled by Player. Please retry.";
			gameController.LoginFail(text);
		}else{
			text = "Successfully logged in. UserId: " + FB.UserId;
			PlayerLoggedInSuccess();

			CoinManager.instance.AddBonusEvent(CoinEventsManager.BonusEvents.FbLogin);
		}
	}

	/// <summary>
	/// Each flagged getter issues its own request, so its callback can arrive after LoginSuccess
	/// has already been reported.
	/// </summary>
	void PlayerLoggedInSuccess()
	{
		if(autoLoadInfo) 
			GetPlayerInfo();
		if(autoLoadScore) 
			GetScore();	
		if(autoLoadLeaderBoard) 
			GetFriendsScoreBoard();	
		if(autoLoadAchievements) 
			GetAchievements();
		if(autoLoadPermissions)
			GetPermissions();

		gameController.LoginSuccess();
	}
	#endregion Login

	#region Permissions

	bool CheckPermission(Dictionary<string,string> dict, string permission)
	{
		try
		{
			if(dict[permission] == "1")
			{
				return true;
			}
		}catch(Exception ){}
		
		return false;
	}

	/// <summary>
	/// With a callback, the raw result goes to that callback instead of GetPermissionsCallback; the
	/// LoginAndPost flows use this to inspect permissions themselves.
	/// </summary>
	public void GetPermissions(FacebookDelegate callback=null)
	{		
		// When logged out, the flag is set so that PlayerLoggedInSuccess calls this method again
		// after login; the callback argument is not carried over.
		if(!FB.IsLoggedIn) {
			// Try auto login first.
			autoLoadPermissions = true;
			Login(autoLoadInfo, autoLoadScore, autoLoadLeaderBoard, autoLoadAchievements, autoLoadPermissions);
		}else {
			if(callback == null)
			{
				FB.API ("/me/permissions", HttpMethod.GET,GetPermissionsCallback);
			}else
			{
				FB.API ("/me/permissions", HttpMethod.GET,callback);
			}
		}
	}

	void GetPermissionsCallback(FBResult result) {
		PrintResult("GetPermissionsCallback",result);
		Permissions permissions = getPermissions(result);
		if(permissions != null)
			gameController.PlayerPermissionsSuccess(permissions);
	}

	/// <summary>
	/// Reads only the first object in the data array and counts a field as granted when it parses
	/// as the integer 1. For example, {"data":[{"email":1}]} gives the constructor true, false. An
	/// empty array yields null, so callers skip reporting.
	/// </summary>
	Permissions getPermissions(FBResult result)
	{
		JSONArray permissionsArray = JSON.Parse(result.Text)["data"].AsArray;
		if(permissionsArray.Count > 0) {
			JSONClass permissionsClass = permissionsArray[0].AsObject;

			return new Permissions(
				permissionsClass["email"].AsInt ==1,
				permissionsClass["publish_actions"].AsInt ==1
			);
		}
		
		return null;
	}
	#endregion Permissions

	#region GetPlayerInfo

	public void GetPlayerInfo()
	{
		if(!FB.IsLoggedIn) {
			// Try auto login first.
			autoLoadInfo = true;
			Login(autoLoadInfo, autoLoadScore, autoLoadLeaderBoard, autoLoadAchievements, autoLoadPermissions);
		}else {
			FB.API ("/" + FB.UserId + "?fields=picture,id,name,gender,first_name,last_name,username,email", HttpMethod.GET, GetPlayerInfoCallback);
		}
	}

	void GetPlayerInfoCallback(FBResult result)
	{
		Debug.Log(" PlayerInfo = "+result.Text);
		// The picture URL is nested as picture.data.url in the response.
		JSONClass dict = JSON.Parse(result.Text).AsObject;
		PlayerInfo info = new PlayerInfo(
			dict["first_name"].Value,
			dict["last_name"].Value,
			dict["name"].Value,
			dict["id"].Value,
			dict["gender"].Value,
			dict["picture"]["data"]["url"].Value,
			dict["email"]
			);
		gameController.PlayerInfoSuccess(info);
	}
	#endregion GetPlayerInfo

	#region Post Score
	/// <summary>
	/// When logged out this returns without telling the controller; otherwise the score goes as a
	/// form field in a POST to /me/scores.
	/// </summary>
	public void PostScore(long score=0)
	{		
		if(!FB.IsLoggedIn) {
			return;
		}

		this.score = score;
		
		WWWForm wwwForm = new WWWForm ();
		wwwForm.AddField ("score", this.score.ToString ());
		FB.API ("/me/scores", HttpMethod.POST, PostScoreCallBack, wwwForm);
	}

	/// <summary>
	/// Success means the response body parses as the boolean true, e.g. "true". Any other body,
	/// including JSON, leaves success false, and getErrorCode then classifies result.Error.
	/// </summary>
	void PostScoreCallBack(FBResult result)
	{
		bool success = false;
		bool.TryParse(result.Text,out success);
		gameController.PostScoreSuccess(success,getErrorCode(success,result.Error));
	}

	#endregion Post Score

	#region Post to News Feed

	public void PostFeedToTimeline(string linkName, string linkCaption, string linkDescription)
	{		
		if(!FB.IsLoggedIn) {
			return;
		}

		// The link target in the feed story is built from the app id.
		string urlAppStore = "http://apps.facebook.com/" + FB.AppId;

		FB.Feed(string.Empty,urlAppStore, linkName,linkCaption,linkDescription, "http://www.calvolin.com/ref/warofworlds/unity/images/logo.png", string.Empty,TextStrings.Facebook.PostActionLove,"https://www.facebook.com/calvolin",string.Empty,null, PostFeedToTimelineCallback);
	}

	/// <summary>
	/// The share bonus is granted only when the feed call returns no error.
	/// </summary>
	void PostFeedToTimelineCallback(FBResult result)
	{
		PrintResult("PostFeedToTimelineCallback", result);
		if(string.IsNullOrEmpty(result.Error)) {
			CoinManager.instance.AddBonusEvent(CoinEventsManager.BonusEvents.FbShare);
		}
	}

	/// <summary>
	/// The bytes are uploaded as a PNG multipart field named image; the callback does not report
	/// the outcome to the controller.
	/// </summary>
	public void PostPhoto(byte[] imageBytes)
	{		
		if(!FB.IsLoggedIn) {
			return;
		}

		WWWForm wwwForm = new WWWForm();
		wwwForm.AddBinaryData ("image", imageBytes, "warofworlds.png", "image/png");
		FB.API ("/me/photos", HttpMethod.POST, PostPhotoCallback, wwwForm);
	}

	void PostPhotoCallback(FBResult result)
	{		
		PrintResult("PostPhotoCallback", result);
	}

	void LogCallback(FBResult result)
	{
		PrintResult("LogCallback", result);
	}

	public void SendInvite(string message,string title)
	{
		// Null recipient and exclusion lists and an empty filter are passed, so the request dialog
		// lets the player choose the friends.
		FB.AppRequest(message, /*receipients*/null, /*filters*/string.Empty, /*excluded*/null, /*(Default)all*/null, string.Empty, title , appRequestCallback);
	}
	
	public void appRequestCallback(FBResult result)
	{
		if(null !=result)
		{
			Debug.Log(result.Text);
			JSONClass response = JSON.Parse(result.Text).AsObject;
			
			// A cancelled key means the player closed the dialog. Only a response with a request
			// key earns the invite bonus, and a response with neither key does nothing.
			if(null != response["cancelled"])
			{
				Debug.Log("Request cancelled");
			}else if(null != response["request"])
			{
				CoinManager.instance.AddBonusEvent(CoinEventsManager.BonusEvents.FbInvite);
			}
		}
	} 
	#endregion Post to News Feed

	#region Achievements

	/// <summary>
	/// Classifies a failed call by searching its error text. For "400 Bad Request" the 403 test
	/// fails and the 400 test matches, so 400 is returned. 403 is checked first, so text containing
	/// both numbers yields 403, and empty or unmatched text gives UNKNOWN_ERROR.
	/// </summary>
	int getErrorCode(bool success, string errorText)
	{		
		if(success) {
			return ErrorCode.NO_ERROR;
		}

		if(string.IsNullOrEmpty(errorText)) {
			return ErrorCode.UNKNOWN_ERROR;
		}
		
		if(errorText.Contains(ErrorCode.FORBIDDEN.ToString())) {
			return ErrorCode.FORBIDDEN;
		}
		
		if(errorText.Contains(ErrorCode.INVALID_REQUEST.ToString())) {
			return ErrorCode.INVALID_REQUEST;
		}
		
		return ErrorCode.UNKNOWN_ERROR;
	}

	public void PostAchievement(string url, string text="")
	{
		if(!FB.IsLoggedIn && ApplicationData.instance.hasWritePermissions) {
			return;
		}
		
		WWWForm wwwForm = new WWWForm ();
		// The achievement field carries the achievement URL; the message field is added only for
		// non-empty text.
		wwwForm.AddField ("achievement", url);		
		if(!string.IsNullOrEmpty(text))
		{
			wwwForm.AddField ("message", text);
		}

		FB.API ("/me/achievements", HttpMethod.POST, PostAchievementCallBack, wwwForm);
	}

	void PostAchievementCallBack(FBResult result)
	{
		PrintResult("PostAchievementCallBack",result);
		// Success requires no error and a non-empty body.
		bool success = string.IsNullOrEmpty(result.Error) && !string.IsNullOrEmpty(result.Text);
		gameController.PostAchievementSuccess(success,getErrorCode(success,result.Error));
	}
	#endregion

	#region Scoreboard

	public void GetScore()
	{
		if(!FB.IsLoggedIn) {
			// Try auto login first.
			autoLoadScore = true;
			Login(autoLoadInfo, autoLoadScore, autoLoadLeaderBoard, autoLoadAchievements, autoLoadPermissions);
		}else {
			FB.API ("/me/scores/", HttpMethod.GET, GetScoreCallback);
		}
	}

	public void GetFriendsScoreBoard()
	{
		if(!FB.IsLoggedIn) {
			// Try auto login first.
			autoLoadLeaderBoard= true;
			Login(autoLoadInfo, autoLoadScore, autoLoadLeaderBoard, autoLoadAchievements, autoLoadPermissions);
		}else {
			// Asks for scores under the app's id, whereas GetScore asks for /me/scores.
			FB.API ("/"+FB.AppId+"/scores/", HttpMethod.GET, GetFriendsScoreCallback);
		}
	}
	
	void GetScoreCallback(FBResult result)
	{
		gameController.PlayerScoreSuccess(GetScoreByAppId(result.Text));
	}

	void GetFriendsScoreCallback(FBResult result)
	{
		gameController.FriendsScoreSuccess(GetAllScores(result.Text));
	}

	/// <summary>
	/// Parse errors are logged, and the entries read before the failure are still returned, so the
	/// list may be partial or empty but is never null.
	/// </summary>
	List<ScoreInfo> GetAllScores(string scoreResponse)
	{
		List<ScoreInfo> scoreInfoList = new List<ScoreInfo>();
		try
		{
			JSONArray scores = JSON.Parse(scoreResponse)["data"].AsArray;
			for (int i = 0; i < scores.Count; i++)
			{
				JSONClass thisScore = scores[i].AsObject;
				scoreInfoList.Add(
					new ScoreInfo(
						thisScore["user"]["name"].Value,
						thisScore["user"]["id"].Value,			
						thisScore["application"]["name"].Value,
						thisScore["application"]["id"].Value,
						thisScore["score"].AsLong,
						thisScore["type"].Value
					)
				);
			}
		} catch(Exception ex) {
			Debug.LogError("GetAllScores response format is invalid. "+ex.Message);
		}
		
		return scoreInfoList;
	}

	/// <summary>
	/// Returns the first entry whose appId equals FB.AppId. With no match, or on a parse error, the
	/// caller gets a default ScoreInfo rather than null.
	/// </summary>
	ScoreInfo GetScoreByAppId(string scoreResponse)
	{
		try
		{
			JSONArray scores = JSON.Parse(scoreResponse)["data"].AsArray;
			for (int i = 0; i < scores.Count; i++)
			{
				JSONClass thisScore = scores[i].AsObject;
				ScoreInfo s = new ScoreInfo(
					thisScore["user"]["name"].Value,
					thisScore["user"]["id"].Value,			
					thisScore["application"]["name"].Value,
					thisScore["application"]["id"].Value,
					thisScore["score"].AsLong,
					thisScore["type"].Value
					);

				if(s.appId == FB.AppId)
				{
					return s;
				}
			}
		} catch(Exception ex) {
			Debug.LogError("GetScore response format is invalid. "+ex.Message);
		}
		
		return new ScoreInfo();
	}

	#endregion Scoreboard

	#region GetAchievements
	public void GetAchievements()
	{
		if(!FB.IsLoggedIn) {
			// Try auto login first.
			autoLoadAchievements = true;
			Login(autoLoadInfo, autoLoadScore, autoLoadLeaderBoard, autoLoadAchievements, autoLoadPermissions);
		}else {
			FB.API ("/me/achievements/", HttpMethod.GET, GetAchievementsCallback);
		}
	}

	void GetAchievementsCallback(FBResult result)
	{
		gameController.PlayerAchievementsSuccess(GetAchievements(result.Text));
	}

	/// <summary>
	/// Every entry is parsed, but only those whose application id equals FB.AppId are kept;
	/// exceptions are swallowed and whatever was collected is returned.
	/// </summary>
	List<AchievementInfo> GetAchievements(string achievementResponse)
	{
		List<AchievementInfo> achievementList = new List<AchievementInfo>();
		try
		{
			JSONArray achievements = JSON.Parse(achievementResponse)["data"].AsArray;
			for (int i = 0; i < achievements.Count; i++)
			{
				JSONClass thisAchievement = achievements[i].AsObject;

				AchievementInfo info = new AchievementInfo(
					thisAchievement["id"].Value,
					
					thisAchievement["from"]["name"].Value,
					thisAchievement["from"]["id"].Value,

					thisAchievement["application"]["name"].Value,
					thisAchievement["application"]["id"].Value,
					
					thisAchievement["data"]["achievement"]["id"].Value,
					thisAchievement["data"]["achievement"]["url"].Value,
					thisAchievement["data"]["achievement"]["type"].Value,
					thisAchievement["data"]["achievement"]["title"].Value
					);
				if(thisAchievement["application"]["id"].Value == FB.AppId)
				{
					achievementList.Add(info);
				}
			}
		} catch(Exception ) {
		}
		
		return achievementList;	}
	#endregion GetAchievements

	#region Logout

	/// <summary>
	/// Ends only the SDK session; the stored flags and pending payloads stay as they were.
	/// </summary>
	public void Logout()
	{
		FB.Logout();
	}

	#endregion Logout
}
