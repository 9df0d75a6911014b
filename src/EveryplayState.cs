using UnityEngine;

/// <summary>
/// Single instance kept across scene loads. A copy arriving with a reloaded scene destroys itself
/// in Awake.
/// </summary>
public class EveryplayState : MonoBehaviour {
    public static EveryplayState instance;
    public string thumbnailPath;
    public bool readyRecodingGranted = false;
    
    void Awake() {
        if (instance) {
            // The destroyed copy never reaches Start, so handlers are registered only once.
            DestroyImmediate(gameObject);
        } else {
            // the first state instance is marked as Don't Destroy On Load
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
    }

    void Start() {
        // Initialize Everyplay
        Everyplay.Initialize();

        // Register for ready for recording messages
        Everyplay.ReadyForRecording += HandleReadyForRecording;

        // Register for recording started messages
        Everyplay.RecordingStarted += HandleRecordingStarted;

        // Register for recording stopped messages
        Everyplay.RecordingStopped += HandleRecordingStopped;

        // Register for thumbnail ready messages
        Everyplay.ThumbnailReadyAtFilePath += ThumbnailReadyAtFilePathDelegate;

        // Register for upload did start messages
        Everyplay.UploadDidStart += HandleUploadDidStart;

        // Register for upload did complete messages 
        Everyplay.UploadDidComplete += HandleUploadDidComplete;
        // Register for closing messages (when not in webview mode), so the game has an opportunity
        // to resume...
        Everyplay.WasClosed += HandleWasClosed;
    }

    private void HandleWasClosed() {
        
    }


    void HandleFaceCamSessionStopped() {
    }

    void HandleFaceCamSessionStarted() {
    }

    void HandleFaceCamRecordingPermission(bool granted) {
    }

    /// <summary>
    /// This also runs for a copy destroyed in Awake, so it can stop a recording in progress. It
    /// needs ApplicationData.instance to exist at that point.
    /// </summary>
    void OnDestroy()
    {
        // Cleanup FaceCam session (just in case it's in progress)
        if (Everyplay.FaceCamIsSessionRunning())
        {
            Everyplay.FaceCamStopSession();
        }
        if (ApplicationData.instance.canRecordVideo()) {
            Everyplay.StopRecording();            
        }

        // Unregister handlers
        Everyplay.ReadyForRecording -= HandleReadyForRecording;
        Everyplay.RecordingStarted -= HandleRecordingStarted;
        Everyplay.RecordingStopped -= HandleRecordingStopped;
        Everyplay.ThumbnailReadyAtFilePath -= ThumbnailReadyAtFilePathDelegate;
        Everyplay.UploadDidStart -= HandleUploadDidStart;
        Everyplay.UploadDidComplete -= HandleUploadDidComplete;
        Everyplay.FaceCamRecordingPermission -= HandleFaceCamRecordingPermission;
        Everyplay.FaceCamSessionStarted -= HandleFaceCamSessionStarted;
        Everyplay.FaceCamSessionStopped -= HandleFaceCamSessionStopped;
    }

    // Called when thumbnail has been recorded
    private void ThumbnailReadyAtFilePathDelegate(string filePath) {
        // Kept so the last recorded thumbnail can be shown later.
        thumbnailPath = filePath;
    }

    void HandleUploadDidComplete(int videoId) {
        GoogleAnalytics.instance.TrackEvent("Social", "EpShareVideoComplete");
        // The toast and bonus coins are given only if no new recording is running when the upload
        // finishes.
        if (!Everyplay.IsRecording()) {
			Toast.instance.Show(TextStrings.Toast.VideoPosted);
			CoinManager.instance.AddBonusEvent(CoinEventsManager.BonusEvents.EveryplayShare);
        }
    }

    private void LogCallback(FBResult result) {
    }
	
    void HandleUploadDidStart(int videoId) {
        GoogleAnalytics.instance.TrackEvent("Social", "EpShareVideoStart");
    }
        
    void HandleRecordingStopped() {
    }

    void HandleRecordingStarted() {
    }

    void HandleReadyForRecording(bool granted) {
        // Stores the grant flag Everyplay reports when recording becomes available.
        readyRecodingGranted = granted;
    }
}
