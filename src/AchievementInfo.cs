/*
 * Holds one achievement record as nine read-only strings, filled once by a constructor and
 * rendered as labelled text by ToString.
 */
using UnityEngine;

/// <summary>
/// Achievement information.
/// Data object for achievement information.
/// </summary>
public class AchievementInfo
{
	public readonly string	instanceId;
	public readonly string	name;
	public readonly string	id;
	public readonly string	appName;
	public readonly string	appId;
	public readonly string	achievementId;
	public readonly string	achievementUrl;
	public readonly string	achievementType;
	public readonly string	achievementTitle;

	/// <summary>
	/// Sets every field to an empty string rather than null, so a default instance formats as a row
	/// of empty labels.
	/// </summary>
	public AchievementInfo()
	{
		instanceId = string.Empty;
		name = string.Empty;
		id = string.Empty;
		appName = string.Empty;
		appId = string.Empty;
		achievementId = string.Empty;
		achievementUrl = string.Empty;
		achievementType = string.Empty;
		achievementTitle = string.Empty;
	}

	/// <summary>
	/// Stores each argument unchanged in the field of the same name. Null is not checked here, and
	/// the readonly fields cannot change after this returns.
	/// </summary>
	public AchievementInfo( string instanceId, string name, string id, string appName, string appId, string achievementId, string achievementUrl, string achievementType, string achievementTitle )
	{
		this.instanceId = instanceId;
		this.name = name;
		this.id = id;
		this.appName = appName;
		this.appId = appId;
		this.achievementId = achievementId;
		this.achievementUrl = achievementUrl;
		this.achievementType = achievementType;
		this.achievementTitle = achievementTitle;
	}

	public override string ToString()
	{
		// string.Format writes any null argument as empty text, so this works for either
		// constructor.
		return string.Format("[InstanceId: {0}] [Name: {1}], [Id: {2}], [AppName: {3}], [AppId: {4}],"+
			"[AchievementId: {5}], [AchievementUrl: {6}], [AchievementType: {7}], [AchievementTitle: {8}]", instanceId, name, id, appName, appId, achievementId, achievementUrl, achievementType, achievementTitle);
	}
}
