/// <summary>
/// Names the help screens and dialogs whose visibility is tracked.
/// </summary>
public class EventVisibilityManager {

	public enum HelpEvents {
		InstructionScreen,
		TiltSpeedDialog,
		RateMeDialog,
		WatchVideoDialog
	}
}
