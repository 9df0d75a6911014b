// Stand-in for the Everyplay video-recording SDK (static Everyplay and its events). Not the SDK:
// written from this project's callers; it keeps the recording and face-camera state (nothing is
// really recorded) and raises the events.
using System;
using System.IO;

public static class Everyplay
{
    // ---- host side: the device, and what the user does ----
    /// <summary>Changing the device's support tells ReadyForRecording again.</summary>
    public static bool supported { get { return isSupported; } set { isSupported = value; ReadyChanged(); } }
    public static bool recordingSupported { get { return canRecord; } set { canRecord = value; ReadyChanged(); } }
    public static bool faceCamSupported = true;
    public static int recordingsMade;

    static bool isSupported = true, canRecord = true, initialized, recording, paused;
    // No caller starts a face-camera session, so none is ever running.
    static bool faceCamRunning;

    /// <summary>The user shares a recording: the upload starts and completes. False if nothing
    /// has been recorded.</summary>
    public static bool FinishUpload(int videoId)
    {
        if (recordingsMade == 0) return false;
        UploadDidStart?.Invoke(videoId);
        UploadDidComplete?.Invoke(videoId);
        return true;
    }

    public static void Reset()
    {
        isSupported = canRecord = faceCamSupported = true;
        initialized = recording = paused = faceCamRunning = false;
        recordingsMade = 0;
        ReadyForRecording = FaceCamRecordingPermission = null;
        RecordingStarted = RecordingStopped = WasClosed = FaceCamSessionStarted = FaceCamSessionStopped = null;
        ThumbnailReadyAtFilePath = null;
        UploadDidStart = UploadDidComplete = null;
    }

    // ---- the SDK's members ----
    public static event Action<bool> ReadyForRecording, FaceCamRecordingPermission;
    /// <summary>WasClosed follows the SDK's own screen, which the callers never open.</summary>
    public static event Action RecordingStarted, RecordingStopped, WasClosed, FaceCamSessionStarted, FaceCamSessionStopped;
    public static event Action<string> ThumbnailReadyAtFilePath;
    public static event Action<int> UploadDidStart, UploadDidComplete;

    /// <summary>Tells the handlers registered so far whether recording is possible.</summary>
    public static void Initialize()
    {
        initialized = true;
        ReadyForRecording?.Invoke(IsRecordingSupported());
    }

    static void ReadyChanged()
    {
        if (!IsRecordingSupported()) StopRecording();
        if (initialized) ReadyForRecording?.Invoke(IsRecordingSupported());
    }

    public static bool IsSupported() => isSupported;
    public static bool IsRecordingSupported() => isSupported && canRecord;
    /// <summary>True while recording, paused or not.</summary>
    public static bool IsRecording() => recording;
    public static bool IsPaused() => recording && paused;
    public static void PauseRecording() => paused = recording;
    public static void ResumeRecording() => paused = false;

    public static void StartRecording()
    {
        if (recording || !IsRecordingSupported()) return;
        recording = true;
        paused = false;
        RecordingStarted?.Invoke();
    }

    /// <summary>Ends the recording: the thumbnail's path (no file is written), then RecordingStopped.</summary>
    public static void StopRecording()
    {
        if (!recording) return;
        recording = paused = false;
        recordingsMade++;
        ThumbnailReadyAtFilePath?.Invoke(Path.Combine(Path.GetTempPath(), "everyplay", "thumbnail-" + recordingsMade + ".png"));
        RecordingStopped?.Invoke();
    }

    public static bool FaceCamIsVideoRecordingSupported() => isSupported && faceCamSupported;
    public static bool FaceCamIsSessionRunning() => faceCamRunning;

    public static void FaceCamStopSession()
    {
        if (!faceCamRunning) return;
        faceCamRunning = false;
        FaceCamSessionStopped?.Invoke();
    }
}
