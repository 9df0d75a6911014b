/*
 * Holds one score entry. Its read-only identity and score fields are set by a constructor, while a
 * profile picture stays mutable and is attached later through SetProfilePic.
 */
using UnityEngine;

/// <summary>
/// Score information.
/// Data object for score information.
/// </summary>
public class ScoreInfo
{
	public readonly string	name;
	public readonly string	id;
	public readonly string	appName;
	public readonly string	appId;
	public readonly long		score;
	public readonly string	type;

	/// <summary>
	/// The only field that is not readonly. It starts null in both constructors and is left out of
	/// ToString.
	/// </summary>
	private Texture2D		profilePic;

	public ScoreInfo()
	{
		name = string.Empty;
		id = string.Empty;
		appName = string.Empty;
		appId = string.Empty;
		score = 0;
		type = string.Empty;
		profilePic = null;
	}

	public ScoreInfo( string name, string id, string appName, string appId, long score, string type )
	{
		this.name = name;
		this.id = id;
		this.appName = appName;
		this.appId = appId;
		this.score = score;
		this.type = type;
		profilePic = null;
	}

	/// <summary>
	/// Replaces any earlier picture. Passing null clears it.
	/// </summary>
	public void SetProfilePic( Texture2D profilePic )
	{
		this.profilePic = profilePic;
	}

	public Texture2D GetProfilePic()
	{
		return profilePic;
	}

	public override string ToString()
	{
		return string.Format("[Name: {0}], [Id: {1}], [AppName: {2}], [AppId: {3}], [Score: {4}], [Type: {5}]", name, id, appName, appId, score, type);
	}
}
