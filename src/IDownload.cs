/// <summary>
/// Receives what a DownloadLib fetched.
/// </summary>
public interface IDownload
{
	void TextDownloaded(string result);
}
