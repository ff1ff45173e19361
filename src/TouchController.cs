/*
 * Turns TouchScript gestures into Messenger notifications: joystick drag deltas measured from
 * where the drag began, normalized flick directions, tap screen positions, long presses and
 * releases. Handlers are attached in OnEnable and detached in OnDisable, only for gestures that
 * are assigned. m_isTransforming is set while a drag is under way and holds back long-press
 * notifications until the drag completes.
 */
using UnityEngine;
using TouchScript.Gestures.TransformGestures;
using TouchScript.Gestures;
using System.Collections;

public class TouchController : MonoBehaviour
{
	public GameObject _touchManager;

	// Gestures
	// Joystick
	public TransformGesture _joystick;
	public FlickGesture _flickGesture;
	public TapGesture _tapGesture;

	// Buttons
	public LongPressGesture _pressGesture;
	public ReleaseGesture _releaseGesture;

	// Properties
	public Vector2 _deltaPosition;
	private Vector2 m_centerPosition;

	// State
	private bool m_isTransforming;
	private float m_radius = 1f;


	#region Monobehaviour Functions
	void OnEnable() 
	{
		if (_joystick != null)
		{
			_joystick.Transformed += OnJoystickTransform;
			_joystick.TransformStarted += OnJoystickTransformStart;
			_joystick.TransformCompleted += OnJoystickTransformComplete;
			_joystick.StateChanged += OnJoystickStateChange;
		}

		if (_flickGesture)
		{
			_flickGesture.Flicked += OnFlick;
		}

		if (_tapGesture)
		{
			_tapGesture.Tapped += OnTap;
		}

		if (_pressGesture)
		{
			_pressGesture.StateChanged += OnPressStateChange;
			_pressGesture.LongPressed += OnPress;
		}

		if (_releaseGesture)
		{
			_releaseGesture.Released += OnRelease;
		}
	}

	void OnDisable()
	{
		if (_joystick != null)
		{
			_joystick.Transformed -= OnJoystickTransform;
			_joystick.TransformStarted -= OnJoystickTransformStart;
			_joystick.TransformCompleted -= OnJoystickTransformComplete;
			_joystick.StateChanged -= OnJoystickStateChange;
		}

		if (_flickGesture)
		{
			_flickGesture.Flicked -= OnFlick;
		}

		if (_tapGesture)
		{
			_tapGesture.Tapped -= OnTap;
		}

		if (_pressGesture)
		{
			_pressGesture.StateChanged -= OnPressStateChange;
			_pressGesture.LongPressed -= OnPress;
		}

		if (_releaseGesture)
		{
			_releaseGesture.Released -= OnRelease;
		}
	}

	#endregion Monobehaviour Functions

	#region Callback Functions
	void OnJoystickTransformStart(object sender, System.EventArgs e)
	{
		// Anchors the virtual joystick at the point where the drag began.
		m_centerPosition = _joystick.ScreenPosition;
	}

	void OnJoystickTransformComplete(object sender, System.EventArgs e)
	{
		Messenger.Broadcast("JoystickTransformCompleteNotification");
		// Cleared after the completion broadcast, so long presses are reported again once the drag
		// ends.
		m_isTransforming = false;
	}

	void OnJoystickTransform(object sender, System.EventArgs e)
	{
		Hashtable joystickHashtable = new Hashtable();
		// Offset from the drag start, e.g. a start at (100,200) and a current point at (130,160)
		// give (30,-40).
		var delta = _joystick.ScreenPosition - m_centerPosition;
		joystickHashtable["JoystickTransformKey"] = delta;
		Messenger.Broadcast("JoystickTransformNotification", joystickHashtable);
		m_isTransforming = true;
	}

	void OnFlick(object sender, System.EventArgs e)
	{
		Hashtable flickHashtable = new Hashtable();
		// Normalized, so listeners get only the flick direction and not its length.
		flickHashtable["JoystickFlickKey"] = _flickGesture.ScreenFlickVector.normalized;
		Messenger.Broadcast("JoystickFlickNotification", flickHashtable);
	}

	void OnTap(object sender, System.EventArgs e)
	{
		Hashtable tapHashtable = new Hashtable();
		tapHashtable["JoystickTapKey"] = _tapGesture.ScreenPosition;
		Messenger.Broadcast("JoystickTapNotification", tapHashtable);
	}

	void OnPress(object sender, System.EventArgs e)
	{
		// A long press reached during a drag is dropped, so holding a moving finger does not also
		// trigger a press.
		if (m_isTransforming)
			return;
	
		Messenger.Broadcast("JoystickPressNotification");
	}

	void OnRelease(object sender, System.EventArgs e)
	{
		Messenger.Broadcast("JoystickReleaseNotification");
	}

	void OnPressStateChange(object sender, System.EventArgs e)
	{
		
	}

	void OnJoystickStateChange(object sender, System.EventArgs e)
	{
		
	}

	#endregion Callback Functions
}
