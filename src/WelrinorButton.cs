using UnityEngine;

/// <summary>
/// Provides functionality to be executed when it is hit/touched
/// </summary>
public class WelrinorButton : MonoBehaviour 
{
	// You can use one SendMessage per button
	public GameObject reciever;
	/// <summary>
	/// On release inside the button, reciever gets this method via SendMessage; with a null
	/// reciever or an empty name, a release only starts the lockout.
	/// </summary>
	public string methodName;
	public Texture normal;
	public Texture hover;
	
	public float widthToHeight;
	public bool lockAspectRatio;
	public bool onGui;
	public bool timeScaleAgnostic=true;
	public bool autoDisable = true;
	/// <summary>
	/// Measured in seconds on the clock that timeScaleAgnostic selects.
	/// </summary>
	public float disableTime = 1;
	public bool startFromTopLeft = false;
	

	public GUITexture myGuiTexture;
	bool pressed,isDisabled;
	float enableTime;
	private Vector3 initialLocalPosition;
	private Boundary buttonBoundary = new Boundary();
	
	
	#region Monobehaviour-functions
	void Awake()
	{
		initialLocalPosition = transform.localPosition;
	}

	void OnEnable()
	{
		// Automatic assignment of normal texture when this button is activated
		if(normal!=null)
		{
			myGuiTexture.texture = normal;
		}
		// Each time you will bring this button to active state , all values will be initialized with default one
		pressed = false;
		isDisabled = false;
		// Restarting the lockout clock here means no lockout from before this button was disabled
		// carries over.
		enableTime = WelrinorTime.getTime(timeScaleAgnostic);
		AdjustWidth();
	}

	/// <summary>
	/// Hands the touches on: one that begins is a press, one that ends a release.
	/// </summary>
	void Update()
	{
		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Ended)
			{
				SomeGuiElementPressed(touch.position, touch.phase == TouchPhase.Began);
			}
		}
	}
	#endregion

	#region ButtonMapper-messages
	void FingerIsUp()
	{
		// Only a pressed button has to be reset
		if(!pressed) return;
		
		pressed = false;
		if(normal!=null)
		{
			myGuiTexture.texture = normal;
		}
	}
	
	void ButtonUp()
	{
		// The lockout only expires when it is checked here. With disableTime 1, a release at t=5
		// blocks further releases until the clock passes 6.
		if(WelrinorTime.getTime(timeScaleAgnostic) > enableTime)
			isDisabled = false;
		// Ignore releases while the button is disabled
		if(isDisabled) return;
		
		// For Disabling the button for some time
		if(autoDisable)
		{
			isDisabled = true;
			enableTime = WelrinorTime.getTime(timeScaleAgnostic) + disableTime; 
		}

		Debug.Log("getButtonBoundary:" + getButtonBoundary());
		
		
		// Calling the asssigned  method
		if(reciever!=null && !string.IsNullOrEmpty(methodName))
		{
			reciever.SendMessage(methodName);
		}
	}

	public class Boundary
	{
		public float xMin, xMax, yMin, yMax;
		public override string ToString()
		{
			return string.Format("[Boundary] {0}:{1} , {2}:{3}", xMin,xMax,yMin,yMax);
		}
	}
	
	void ButtonDown()
	{
		pressed = true;
		if(hover!=null)
		{
			myGuiTexture.texture = hover;
		}
	}
	#endregion
	
	#region Mapper-messages
	/// <summary>
	/// Forwards a touch to this button.
	/// </summary>
	/// <param name="position">Touch position.</param>
	/// <param name="down">True when the touch began.</param>
	void SomeGuiElementPressed(Vector2 position,bool down = false)
	{
		// A release inside fires ButtonUp whether or not the press began on this button; a release
		// outside only restores the normal texture.
		if(myGuiTexture.HitTest(position))
		{
			if(down)
			{
				ButtonDown();
			}
			else
			{
				ButtonUp();
			}
		}
		else
		{
			// Presses that begin outside the texture are ignored.
			if(!down)
			FingerIsUp();
		}
	}
	#endregion

	#region Accessors
	/// <summary>
	/// Gets the button boundary from the object's center, w.r.t. the local position.
	/// </summary>
	/// <returns>The button boundary.</returns>
	public Boundary getButtonBoundary()
	{
		// Uses the same normalized units as localPosition and localScale. The same Boundary object
		// is reused, so a returned value changes on the next call.
		buttonBoundary.xMin = transform.localPosition.x-transform.localScale.x/2;
		buttonBoundary.xMax = transform.localPosition.x+transform.localScale.x/2;
		buttonBoundary.yMin = transform.localPosition.y-transform.localScale.y/2;
		buttonBoundary.yMax = transform.localPosition.y+transform.localScale.y/2;
		return buttonBoundary;

	}
	#endregion

	#region Aspect Ratio
	/// <summary>
	/// With onGui set, the width is recomputed on every GUI event, so it follows resolution
	/// changes.
	/// </summary>
	void OnGUI()
	{
		
		if(onGui)
		{
			AdjustWidth();
		}
	}

	/// <summary>
	/// Adjusts the width.
	/// </summary>
	private void AdjustWidth()
	{
		if(lockAspectRatio)
		{
			// Example: localScale.y 0.1 on a 1920 px high screen is 192 px; widthToHeight 2 gives
			// 384 px; on a 1080 px wide screen the x scale becomes about 0.356.
			float textureHeight = transform.localScale.y * Screen.height;
			float textureWidth = textureHeight* widthToHeight;
			transform.localScale = new Vector3(textureWidth/Screen.width,transform.localScale.y,transform.localScale.z);
			
			if(startFromTopLeft)
			{
				// Shifting by half the scale makes the stored position the corner with the lower x
				// and y instead of the centre.
				transform.localPosition = new Vector3(initialLocalPosition.x+transform.localScale.x/2,initialLocalPosition.y+transform.localScale.y/2,initialLocalPosition.z);
			}
			else
			{
				transform.localPosition = initialLocalPosition;
			}
		}
		
	}
	#endregion

}
