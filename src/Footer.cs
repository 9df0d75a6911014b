/*
 * Shows a footer line, and for English players replaces it with a random entry downloaded from a
 * remote JSON feed, opening that entry's link when the text is tapped. Start sets the default text
 * and starts the download. TextDownloaded updates both the GUIText and its animator, and Update
 * hit-tests touches that ended.
 */
using UnityEngine;
using SimpleJSON;

public class Footer : MonoBehaviour, IDownload
{
	private const int FOOTER_TEXT_MAXLENGTH = 73;
	private const int MAXCHAR_PER_LINE = 73;

	private DownloadLib downloadLib;
	private GUIText guiText;
	private AnimateGuiText animateGuiText;
	private string footerText = "www.calvolin.com";
	private string footerTextLink = string.Empty;

	/// <summary>
	/// Picks a random index; with ints, Random.Range excludes the upper bound, so a Count of 3
	/// gives 0 to 2. With no entries the current text is reapplied and no link is set.
	/// </summary>
	void IDownload.TextDownloaded(string result) {
		var jsonArray = JSON.Parse(result)["data"].AsArray;
		if(jsonArray != null && jsonArray.Count > 0)
		{
			JSONNode facebookFeed = jsonArray[Random.Range(0,jsonArray.Count)];
			footerText = Utility.Break(Utility.Truncate(facebookFeed["text"].Value,FOOTER_TEXT_MAXLENGTH),MAXCHAR_PER_LINE);
			footerTextLink = facebookFeed["link"].Value;
		}

		guiText.text = footerText;
		animateGuiText.SetValue(footerText);
	}

	void Start () {
		downloadLib = new DownloadLib(this, this);

		guiText = GetComponentInChildren<GUIText>();
		animateGuiText = GetComponentInChildren<AnimateGuiText>();
		guiText.text = footerText;
		
		UpdateFooterText();

		animateGuiText.SetValue(footerText);
	}

	/// <summary>
	/// Other languages destroy the footer object, so no download happens and Update stops running.
	/// </summary>
	void UpdateFooterText()
	{
		if(LanguageManager.Instance.language == "en")
		{
			downloadLib.DownloadTextAsync("http://www.calvolin.com/ref/warofworlds/unity/text/footer.txt");
		}else
		{
			Destroy(this.gameObject);
		}
	}

	void Update()
	{
		if(footerText != null)
		{
			for (int i = 0; i < Input.touchCount; i++)
			{
				if (Input.GetTouch(i).phase.Equals(TouchPhase.Ended))
				{
					SomeGuiElementPressed(Input.GetTouch(i).position);
				}
			}
		}
	}

	void SomeGuiElementPressed(Vector2 position) {
		if (guiText.HitTest(position) && !string.IsNullOrEmpty(footerTextLink) && IsWebLink(footerTextLink))	{
			Application.OpenURL(footerTextLink);
		}
	}

	/// <summary>
	/// Only absolute http or https URIs pass, so a relative path or another scheme such as mailto
	/// is never opened.
	/// </summary>
	private static bool IsWebLink(string link)
	{
		System.Uri uri;
		return System.Uri.TryCreate(link, System.UriKind.Absolute, out uri)
			&& (uri.Scheme == System.Uri.UriSchemeHttp || uri.Scheme == System.Uri.UriSchemeHttps);
	}
}
