using System.Collections;
using UnityEngine;

/// <summary>
/// Fetches texts in a coroutine of the runner and hands each to the listener. A failed fetch is
/// logged and the listener is not called.
/// </summary>
public class DownloadLib
{
	private IDownload listener;
	private MonoBehaviour runner;

	public DownloadLib(IDownload listener, MonoBehaviour runner)
	{
		this.listener = listener;
		this.runner = runner;
	}

	public void DownloadTextAsync(string url)
	{
		runner.StartCoroutine(DownloadText(url));
	}

	IEnumerator DownloadText(string url)
	{
		WWW www = new WWW(url);
		yield return www;
		if(!string.IsNullOrEmpty(www.error))
		{
			Debug.LogWarning("Download of " + url + " failed: " + www.error);
		}
		else
		{
			listener.TextDownloaded(www.text);
		}
	}
}
