/*
 * Draws a scrollable list of achievements with immediate-mode GUI and adds one-finger drag and
 * inertial scrolling. Update moves scrollPosition while a finger drags inside the list rectangle.
 * On release it turns the recent movement into a velocity clamped per axis. While no single touch
 * is down, that velocity decays over inertiaDuration and keeps moving the list. OnGUI passes
 * scrollPosition to BeginScrollView and stores what it returns, so both paths share that one
 * field. OnEnable sets the heading and the unlocked-count subheading.
 */
using UnityEngine;

public class Achievements : LayoverPlane {

	float timeTouchPhaseEnded;
	public float inertiaDuration = 3.0f; 
	
	/// <summary>
	/// Per-axis ceiling on release velocity, in scroll units per second; a larger magnitude is cut
	/// to this value with its sign kept.
	/// </summary>
	public Vector2 maxScrollVelocity = new Vector2(5000000.0f, 5000000.0f);
	
	/// <summary>
	/// Per-axis floor; an axis whose release speed is below this is set to 0, so a slow lift does
	/// not drift.
	/// </summary>
	public Vector2 minScrollVelocity = new Vector2(20.0f, 20.0f);
	
	/// <summary>
	/// Lower bound on the time divisor so a zero frame time cannot cause division by zero.
	/// </summary>
	private float minDeltaTime = 0.0001f;
	private Vector2 scrollVelocity = Vector2.zero;
	public float flipSpeedRatio = 0.5f;
	private Vector2 preScrollPosition = Vector2.zero;
	private float prevTime;
	private bool moved;
	/// <summary>
	/// Scroll position at the end of the previous Update, saved on every path.
	/// </summary>
	private Vector2 preFrameScrollPosition = Vector2.zero;
	
	private Vector2 scrollPosition;

	/// <summary>
	/// Layout sizes in reference units; OnGUI multiplies them by the inherited width and height.
	/// </summary>
	float heightOfBground = 150f;
	float marginTop = 20f;
	float marginBottom = 20f;
	float widthOfPic = 100f;
	float heightOfPic = 100f;
	float heightOfName = 40f;
	float heightOfDescription = 30f;
	float marginLeftImage = 40f;
	float marginLeftText = 70f;
	
	void OnEnable()
	{
		base.OnEnable();
		SetHeaders();
	}
	
	void Update () {
		base.Update();
		
		if (Input.touchCount == 1)
		{
			Touch touch = Input.touches[0];
			// Any frame with exactly one touch clears the velocity, so a finger landing stops
			// inertia at once.
			scrollVelocity = Vector2.zero;
			bool touchIsInside = IsTouchInsideList(touch.position);
			if ((touch.phase == TouchPhase.Moved) && (touchIsInside))
			{
				moved = true;
				
				preScrollPosition = scrollPosition;
				// X subtracts and y adds because touch y grows upward while GUI scroll y grows
				// downward; dragging up by 10 raises scroll y by 10.
				scrollPosition.x -= touch.deltaPosition.x;
				scrollPosition.y += touch.deltaPosition.y;
				prevTime = Time.time;
			}
			else if((touch.phase == TouchPhase.Ended) && moved)
			{
				// Release velocity is distance over time: moving from (0,100) to (0,300) in 0.1 s
				// gives (0,2000). The x of 0 is below the floor of 20 and stays 0, and 2000 is
				// under the ceiling.
				if (FlipSpeed())
					scrollVelocity = flipSpeedRatio * (scrollPosition - preFrameScrollPosition) / Mathf.Max(minDeltaTime, Time.deltaTime);
				else
					scrollVelocity = (scrollPosition - preScrollPosition) / Mathf.Max(minDeltaTime, (Time.time - prevTime));
				
				if (Mathf.Abs(scrollVelocity.x) > maxScrollVelocity.x)
					scrollVelocity.x = Mathf.Sign(scrollVelocity.x) * maxScrollVelocity.x;
				else if (Mathf.Abs(scrollVelocity.x) < minScrollVelocity.x)
					scrollVelocity.x = 0;
				if (Mathf.Abs(scrollVelocity.y) > maxScrollVelocity.y)
					scrollVelocity.y = Mathf.Sign(scrollVelocity.y) * maxScrollVelocity.y;
				else if (Mathf.Abs(scrollVelocity.y) < minScrollVelocity.y)
					scrollVelocity.y = 0;
					
				timeTouchPhaseEnded = Time.time;
			}
			else
			{
				moved = false;
			}
		}
		else if(moved && scrollVelocity != Vector2.zero)
		{
			// t is the fraction of inertiaDuration since release: 1.5 s into 3 s gives 0.5. Lerp
			// then removes that fraction of the remaining velocity each frame, so the decay speeds
			// up.
			float t = (Time.time - timeTouchPhaseEnded) / inertiaDuration;
			scrollVelocity.x = Mathf.Lerp(scrollVelocity.x, 0, t);
			scrollVelocity.y = Mathf.Lerp(scrollVelocity.y, 0, t);
			// When FlipSpeed holds, the velocity is reversed and scaled by flipSpeedRatio.
			if (FlipSpeed())
				scrollVelocity = -flipSpeedRatio * scrollVelocity;
			
			preScrollPosition = scrollPosition;
			scrollPosition += scrollVelocity * Time.deltaTime;
			
			
			// Once the full duration has passed, inertia ends and the moved flag resets.
			if (t >= 1.0f)
			{
				scrollVelocity = Vector2.zero;
				moved = false;
			}
		}
		preFrameScrollPosition = scrollPosition;
	}
	
	private bool IsTouchInsideList(Vector2 touchPos)
	{
		// Touch y counts from the bottom and GUI y from the top, so y is flipped before the hit
		// test.
		Vector2 touch = new Vector2(touchPos.x, Screen.height - touchPos.y);
		// pivot, width and height are inherited fractions of the screen, scaled here to pixels.
		Rect listRect = new Rect(pivot.x * Screen.width, pivot.y * Screen.height, width * Screen.width, height * Screen.height);
		return listRect.Contains(touch);
	}
	
	private bool FlipSpeed()
	{
		// True when the latest step left the position equal to its saved previous value, while
		// that value differs from where the last frame ended.
		return scrollPosition == preScrollPosition && preScrollPosition != preFrameScrollPosition;
	}
	
	void SetHeaders()
	{
		heading = TextStrings.Achievements.AchievementsText;
		// Built from the unlocked count, OfText and the total, e.g. 3 and 10.
		subHeading = ApplicationData.instance.CountUnlockedAchievements()+" "+TextStrings.Achievements.OfText+" "+ApplicationData.instance.achievements.Count;
	}
	
	void OnGUI()
	{
		
		OnGUIStart();
		// BeginScrollView returns the position after its own scrolling and clamping, and this
		// overwrites the touch-driven value.
		scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUI.skin.GetStyle("scrollview"));
		
		foreach(Achievement achievement in ApplicationData.instance.achievements)
		{
			// The row style depends on whether the achievement's url is unlocked; the row height
			// scales with the inherited height.
			GUILayout.BeginHorizontal(GUI.skin.GetStyle(ApplicationData.instance.IsAchievementUnlocked(achievement.url) ? "achievementWindowUnlocked": "achievementWindow"),  GUILayout.Height(heightOfBground * height));
				GUILayout.Space(marginLeftImage*width);
				GUILayout.BeginVertical();
					GUILayout.Space(marginTop * height);
					GUILayout.Box(achievement.image,GUI.skin.GetStyle("boxImage"),GUILayout.Width(widthOfPic * width),GUILayout.Height(heightOfPic * height));
					GUILayout.FlexibleSpace();
					GUILayout.Space(marginBottom * height);
				GUILayout.EndVertical();
				GUILayout.Space(marginLeftText * width);
				GUILayout.BeginVertical();
					GUILayout.Space(marginTop * height);
					GUILayout.Label(achievement.name,GUI.skin.GetStyle("subHeading"),GUILayout.MaxHeight(heightOfName* height));
					GUILayout.FlexibleSpace();
					GUILayout.Label(achievement.description,GUI.skin.GetStyle("label"),GUILayout.MaxHeight(heightOfDescription * height));
					GUILayout.Space(marginBottom * height);
				GUILayout.EndVertical();
				GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
					
			
			
		}
		GUILayout.EndScrollView();

		OnGuiEnd();
	}
}
