/*
 * Keeps one analytics component alive across scene loads and creates its GoogleAnalyticsForApps
 * client lazily. The first instance registers a Unity log callback that forwards exceptions and,
 * optionally, errors. It opens a session in Start and closes it in OnDestroy, and Awake destroys
 * any duplicates.
 */
using UnityEngine;

public class GoogleAnalytics: MonoBehaviour
{
	//tracking ids
	public string testProfileId = "UA-XXXXXXXX-X";
	public string profileId;
	public string codeVersionId = "0";		
	public string appName = "com.calvolin";
	
	//mode settings
	public bool testMode;
	public bool autoConnect = true;			//connect on first use
	public bool autoSendExceptions = true;	//exceptions>Event
	public bool autoSendErrors;				//errors>Event

	private GoogleAnalyticsForApps m_ga;
	private static GoogleAnalytics _instance;
	
	//---------------------------------------//
	public static GoogleAnalyticsForApps instance
	{
		get { return _instance.analytics; }
	}
	
	//---------------------------------------//
	public GoogleAnalyticsForApps analytics 
	{
		// With autoConnect off, this returns null until Connect has run from Start.
		get
		{
			if(m_ga == null && autoConnect)
				Connect();
			return m_ga;
		}
	}

	//---------------------------------------//
	void Awake()
	{ 
		// A later copy immediately destroys its own object, leaving the first instance in place.
		if(_instance)
		{
			DestroyImmediate(gameObject);
		}
		else
		{
			DontDestroyOnLoad(gameObject);
			_instance = this;
		}
	}
	
	//---------------------------------------//
#region IMonoDevelopIO 
	void Start()
	{
		Application.RegisterLogCallback(HandleLog);
		Connect ();
		instance.TrackSession(true);
	}
	
	//---------------------------------------//
	void OnDestroy()
	{
		// A copy destroyed in Awake leaves the first instance's session and log callback alone.
		if(_instance != this) return;
		instance.TrackSession(false);
		Application.RegisterLogCallback(null);
	}
#endregion
	
	//---------------------------------------//
	void HandleLog(string logString, string stackTrace, LogType type)
	{
		// Exceptions are tracked with true as the second argument and errors with false; warnings
		// and plain logs are ignored.
		string msg = string.Format("[{0}] [{1}] [{2}]", type, logString, stackTrace);
		if(autoSendExceptions && type == LogType.Exception)
		{
			instance.TrackException(msg, true);
		}
		else
		if(autoSendErrors && type == LogType.Error)
		{
			instance.TrackException(msg, false);
		}
	}
	
	//---------------------------------------//
	void Connect()
	{
		// In test mode the test profile id is used and the version gets a suffix, so "0" becomes
		// "0.Test"; the client itself is built only once.
		const string separator = ".";
		
		if(testMode)
		{
			codeVersionId += separator + "Test";
		}
		
		if(m_ga == null)
		{
			m_ga = new GoogleAnalyticsForApps(testMode?testProfileId:profileId, appName, codeVersionId, this);
		}
	}
}
