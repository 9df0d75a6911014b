/*
 * A settings screen drawn with Unity's immediate-mode GUI on top of a LayoverPlane base. OnEnable
 * snapshots the current user settings from ApplicationData into the "Initial" fields and copies
 * them into the editable public fields. OnGUI lets the player change those fields, and FixedUpdate
 * copies them back into ApplicationData on every physics step and applies the music toggle.
 * OnDisable writes to PlayerPrefs only the values that differ from the snapshot, and asks the main
 * menu to reread its settings prefs if anything was written.
 */
using UnityEngine;

public class Setting : LayoverPlane {
	private const int LeftLabelWidth = 200;

	/// <summary>
	/// Vertical gap before each row, multiplied by the inherited height factor. It is static, so
	/// all instances share it, and OnEnable resets it every time the screen opens.
	/// </summary>
	private static int settingItemGap = 60; 
	
	private const int speedBarWidth = 220;

	/// <summary>
	/// Snapshot taken in OnEnable; OnDisable compares against these fields to decide which
	/// PlayerPrefs keys to write.
	/// </summary>
	private bool musicOnInitial;
	private bool recordingOnInitial;
	private int hSpeedValueInitial;
	private bool autoFireModeInitial;

	public MainMenuController mainMenu;
	public ToggleAudio mainMenuSound;

	/// <summary>
	/// Moved by the slider within -5 to 5 and kept as a float while dragging. It is truncated
	/// toward zero wherever it is stored or shown.
	/// </summary>
	public float hSpeedValue = 0.0f;	
	public bool useJoyStick = false;
	private bool useJoyStickInitial = true;
	private bool faceCamOnInitial = true;

	public bool musicOn = true;
	public bool recordingOn = true;
	public bool faceCamOn = true;
	public bool autoFireMode = true;

	/// <summary>
	/// Horizontal spacing in layout units, scaled by the inherited width factor when drawn.
	/// </summary>
	private float leftMargin = 24.0f;
	private float labelMargin = 8.0f;
	private float heightOfLabel = 30.0f;

	void Start () {
	}

	void OnEnable () {
		base.OnEnable();
		heading = TextStrings.Settings.SettingText;

		// Read on every enable, so the snapshot matches whatever ApplicationData holds at the
		// moment the screen opens.
		musicOnInitial = ApplicationData.instance.userSetting.musicOn;
		hSpeedValueInitial = ApplicationData.instance.userSetting.hSpeedValue;
		recordingOnInitial = ApplicationData.instance.userSetting.recordingOn;
		faceCamOnInitial = ApplicationData.instance.userSetting.faceCamOn;
		useJoyStickInitial = ApplicationData.instance.userSetting.useJoyStick;
		autoFireModeInitial = ApplicationData.instance.userSetting.autoFireMode;

		// The working copies start equal to the snapshot, so closing the screen without touching
		// anything writes no prefs.
		musicOn = musicOnInitial;
		hSpeedValue = hSpeedValueInitial;
		recordingOn = recordingOnInitial;
		faceCamOn = faceCamOnInitial;
		useJoyStick = useJoyStickInitial;
		autoFireMode = autoFireModeInitial;

		// When Everyplay recording is unavailable, OnGUI skips the recording and face-cam rows, so
		// the remaining rows get a wider gap (75 instead of 60).
		if (Everyplay.IsSupported() && Everyplay.IsRecordingSupported()) {
			settingItemGap = 60;
		} else {
			settingItemGap = 75;
		}

	}

	void OnDisable() {
		base.OnDisable();
		bool save = false;
		// The comparison is made on the truncated value. With an initial value of 2, a slider left
		// at 2.7 gives 2 and nothing is written; a slider at -0.4 gives 0, so 0 is saved.
		if ((int)hSpeedValue != hSpeedValueInitial) {
			save = true; 
			PlayerPrefs.SetInt("SETTING_HSPEED", (int)hSpeedValue);
		}
		if (musicOn != musicOnInitial) {
			save = true; 
			// Booleans are stored as their ToString text, while the speed is stored as an int.
			PlayerPrefs.SetString("SETTING_MUSIC", musicOn.ToString());
		}
		if (recordingOn != recordingOnInitial) {
			save = true; 
			PlayerPrefs.SetString("SETTING_RECORDING", recordingOn.ToString());
		}
		if (faceCamOn != faceCamOnInitial) {
			save = true; 
			PlayerPrefs.SetString("SETTING_FACECAM", faceCamOn.ToString());
		}
		if (useJoyStick != useJoyStickInitial) {
			save = true; 
			PlayerPrefs.SetString("SETTING_JOYSTICK", useJoyStick.ToString());
		}	
		if (autoFireMode != autoFireModeInitial) {
			save = true; 
			PlayerPrefs.SetString("SETTING_AUTOFIRE", autoFireMode.ToString());
		}
		// mainMenu is only used when at least one key was written, so it must be assigned before
		// any setting can change.
		if (save) {
			mainMenu.ReadSettingsPrefs();
		}
			
	}

	/// <summary>
	/// Runs on every fixed step while enabled, so ApplicationData and the menu music follow edits
	/// live before anything is persisted.
	/// </summary>
	void FixedUpdate () {
		ApplicationData.instance.userSetting.musicOn = musicOn;
		ApplicationData.instance.userSetting.recordingOn = recordingOn;
		ApplicationData.instance.userSetting.faceCamOn = faceCamOn;
		ApplicationData.instance.userSetting.hSpeedValue = (int) hSpeedValue;
		ApplicationData.instance.userSetting.useJoyStick = useJoyStick;
		ApplicationData.instance.userSetting.autoFireMode = autoFireMode;
		mainMenuSound.Toggle(musicOn);
	}

	/// <summary>
	/// Truncates toward zero so the label matches the int that gets stored; for example, 3.9 shows
	/// "3" and -0.5 shows "0".
	/// </summary>
	private string getString(float fnum) {
		return ((int) fnum).ToString();
	}


	/// <summary>
	/// Each row follows the same pattern: gap, left margin, label, control, then flexible space.
	/// The whole layout sits between the base OnGUIStart and OnGuiEnd calls.
	/// </summary>
	void OnGUI () {
		OnGUIStart();		
		GUILayout.BeginVertical();
		GUILayout.Space(settingItemGap*height);

		GUILayout.BeginHorizontal();
		GUILayout.Space(leftMargin*width);
		GUILayout.Label(TextStrings.Settings.MusicText, GUI.skin.GetStyle("subHeading"), GUILayout.MinWidth(LeftLabelWidth*width));
		GUILayout.Space(labelMargin);
		musicOn = GUILayout.Toggle(musicOn, musicOn ? TextStrings.Settings.OnText : TextStrings.Settings.OffText);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();


		// The face-cam row is nested inside the recording row and also needs recordingOn. Turning
		// recording off hides that row at once, but faceCamOn keeps its value.
		if (Everyplay.IsSupported() && Everyplay.IsRecordingSupported()) {
			GUILayout.Space(settingItemGap*height);

			GUILayout.BeginHorizontal();		
			GUILayout.Space(leftMargin*width);
			GUILayout.Label(TextStrings.Settings.RecordingText, GUI.skin.GetStyle("subHeading"), GUILayout.MinWidth(LeftLabelWidth*width));
			GUILayout.Space(labelMargin*width);
			recordingOn = GUILayout.Toggle(recordingOn, recordingOn ? TextStrings.Settings.OnText : TextStrings.Settings.OffText);
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();

			if (recordingOn && ApplicationData.instance.canRecordFaceCam()) {
				GUILayout.Space(settingItemGap*height);
				GUILayout.BeginHorizontal();		
				GUILayout.Space(leftMargin*width);
				GUILayout.Label(TextStrings.Settings.FaceCamText, GUI.skin.GetStyle("subHeading"), GUILayout.MinWidth(LeftLabelWidth*width));
				GUILayout.Space(labelMargin*width);
				faceCamOn = GUILayout.Toggle(faceCamOn, faceCamOn ? TextStrings.Settings.OnText : TextStrings.Settings.OffText);
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
			}
		}

		GUILayout.Space(settingItemGap*height);
		GUILayout.BeginHorizontal();		
		GUILayout.Space(leftMargin*width);
		GUILayout.Label(TextStrings.Settings.UseJoystickText, GUI.skin.GetStyle("subHeading"), GUILayout.MinWidth(LeftLabelWidth*width));
		GUILayout.Space(labelMargin*width);
		useJoyStick = GUILayout.Toggle(useJoyStick, useJoyStick ? TextStrings.Settings.OnText : TextStrings.Settings.OffText);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();

		GUILayout.Space(settingItemGap*height);
		GUILayout.BeginHorizontal();		
		GUILayout.Space(leftMargin*width);
		GUILayout.Label(TextStrings.Settings.AutoFireText, GUI.skin.GetStyle("subHeading"), GUILayout.MinWidth(LeftLabelWidth*width));
		GUILayout.Space(labelMargin*width);
		autoFireMode = GUILayout.Toggle(autoFireMode, autoFireMode ? TextStrings.Settings.OnText : TextStrings.Settings.OffText);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();


		GUILayout.Space(settingItemGap*height);
		GUILayout.BeginHorizontal();		
		GUILayout.Space(leftMargin*width);
		GUILayout.Label(TextStrings.Settings.SpeedText, GUI.skin.GetStyle("subHeading"), GUILayout.Width(LeftLabelWidth*width));
		GUILayout.Space(labelMargin*width);
		GUILayout.BeginVertical();
		// The slider returns the new float each frame; its -5 to 5 range bounds every speed value
		// this screen can save.
		hSpeedValue = 
			GUILayout.HorizontalSlider (hSpeedValue, -5.0f, 5.0f, GUILayout.Width (speedBarWidth*width), GUILayout.Height(40f));
		GUILayout.BeginHorizontal(GUILayout.Width(speedBarWidth*width));
		GUILayout.Label(TextStrings.Settings.SlowText);
		GUILayout.FlexibleSpace();
		GUILayout.Label(TextStrings.Settings.FastText);
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		GUILayout.Space(1.5f*labelMargin*width);
		// Displays the truncated value, which is the number OnDisable and FixedUpdate will
		// actually store.
		GUILayout.Label(getString(hSpeedValue), GUI.skin.GetStyle("subHeading"), GUILayout.Height(heightOfLabel*height));
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();


		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();

		OnGuiEnd();
	}
}
