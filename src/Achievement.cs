using UnityEngine;

/// <summary>
/// One achievement the game can unlock; the url is its key both on the graph and in PlayerPrefs.
/// </summary>
public class Achievement
{
	public readonly string url;
	public readonly string name;
	public readonly string description;
	public readonly Texture2D image;

	public Achievement(string url, string name, string description, Texture2D image)
	{
		this.url = url;
		this.name = name;
		this.description = description;
		this.image = image;
	}
}
