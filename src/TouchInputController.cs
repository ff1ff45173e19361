/*
 * Applies the Messenger touch notifications to the locally owned avatar's SharedData. A drag sets
 * a normalized move direction, a flick dashes, and a tap starts an attack aimed at the touched
 * floor point. A long press starts a pressed attack, and a release ends whichever attack is
 * active. Listeners are registered only when the network view is owned locally, so remote copies
 * ignore this device's input. Every input except drag completion is dropped while the avatar is
 * dead or _canTakeInput is false.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TouchScript.Gestures.TransformGestures;
using TouchScript.Gestures;

public class TouchInputController : MonoBehaviour 
{
	// Property
	public AvatarNetworkController _network;
	public SharedData _data;
	public ActionBase _attack;
	public DashController _dash;

	public Vector3 _turningOffset = new Vector3(0f, 0f, 0f);

	// State
	private bool m_doAttack;
	private bool m_doPressAttack;

	public bool _canTakeInput = true;

	#region MonoBehavior Functions
	void OnEnable()
	{
		if (_network && _network._view && _network._view.isMine)
		{
			Messenger.AddListener<Hashtable>("JoystickTransformNotification", OnJoystickTransform);
			Messenger.AddListener("JoystickTransformCompleteNotification", OnJoystickTransformComplete);
			Messenger.AddListener<Hashtable>("JoystickFlickNotification", OnJoystickFlick);
			Messenger.AddListener<Hashtable>("JoystickTapNotification", OnJoystickTap);
			Messenger.AddListener("JoystickPressNotification", OnJoystickPress);
			Messenger.AddListener("JoystickReleaseNotification", OnJoystickRelease);
		}
	}

	void OnDisable()
	{
		if (_network && _network._view && _network._view.isMine)
		{
			Messenger.RemoveListener<Hashtable>("JoystickTransformNotification", OnJoystickTransform);
			Messenger.RemoveListener("JoystickTransformCompleteNotification", OnJoystickTransformComplete);
			Messenger.RemoveListener<Hashtable>("JoystickFlickNotification", OnJoystickFlick);
			Messenger.RemoveListener<Hashtable>("JoystickTapNotification", OnJoystickTap);
			Messenger.RemoveListener("JoystickPressNotification", OnJoystickPress);
			Messenger.RemoveListener("JoystickReleaseNotification", OnJoystickRelease);
		}
	}
	#endregion MonoBehavior Functions

	#region Helper Functions
	// Callbacks
	void OnJoystickTransform(Hashtable data)
	{
		if (!CanTakeInput())
			return;
		
		// Movement also needs the avatar's own _canMove flag.
		if (!_data._canMove)
			return;

		var dir = (Vector2)data["JoystickTransformKey"];
		// Only the direction is kept, e.g. a drag of (30,-40) becomes (0.6,-0.8), so drag length
		// does not change the move vector.
		var normalizedDir = dir.normalized;
		_data._moveDir.Set(normalizedDir.x, normalizedDir.y);
	}

	void OnJoystickTransformComplete()
	{
		// Not gated by CanTakeInput, so releasing the joystick always clears movement, even while
		// input is blocked.
		_data._moveDir.Set(0f, 0f);
	}

	void OnJoystickFlick(Hashtable data)
	{
		if (!CanTakeInput())
			return;
		
		var dir = (Vector2)data["JoystickFlickKey"];
		_dash.DoDash(dir);
	}

	void OnJoystickTap(Hashtable data)
	{
		if (!CanTakeInput())
			return;
		
		if (!_data._canAttack)
			return;

		var screenPos = (Vector2)data["JoystickTapKey"];
		// Remembered so the next release knows a ProcessDown needs its matching ProcessUp.
		m_doAttack = true;
		_attack.ProcessDown();

		// A horizontal plane through the avatar root plus _turningOffset stands in for the floor
		// the touch is projected onto.
		Vector3 center = _data._root.transform.position + _turningOffset;
		Plane floor = new Plane(Vector3.up, center);	// Touching floor
		Ray touchRay = Camera.main.ScreenPointToRay(screenPos); // Cast a ray into the scene

		float rayDistance = 0f;
		// Aim the attack at the touch position
		if (floor.Raycast(touchRay, out rayDistance))
		{
			// Only x and z of the offset from the center are kept, e.g. a hit at (5,0,3) with
			// center (2,0,1) gives an attack direction of (3,2). A ray that misses the plane
			// leaves the previous direction.
			Vector3 v3TargetPos = touchRay.GetPoint(rayDistance) - center;
			_data._attackDir.Set(v3TargetPos.x, v3TargetPos.z);
		}

		// Restarting by name means the direction resets AttackInterval seconds after the latest
		// tap, not the first one.
		StopCoroutine("ResetAttackDir");
		StartCoroutine("ResetAttackDir");
	}

	void OnJoystickPress()
	{
		if (!CanTakeInput())
			return;

		m_doPressAttack = true;
		_attack.ProcessDown();
		_attack.ProcessPress();
	}

	void OnJoystickRelease()
	{
		if (!CanTakeInput())
			return;
		
		// ProcessUp is sent only if a tap or press sent ProcessDown, and both flags are then
		// cleared.
		if (m_doAttack || m_doPressAttack)
		{
			_attack.ProcessUp();
			m_doAttack = m_doPressAttack = false;
		}
	}

	#endregion Helper Functions

	#region Property Functions
	bool CanTakeInput()
	{
		// Avatar in a dead state, don't take inputs
		if (_data != null &&
			_data._currentLife <= 0)
			return false;
		return _canTakeInput;
	}
	#endregion Property Functions

	#region Coroutine Functions
	IEnumerator ResetAttackDir()
	{
		yield return new WaitForSeconds(_data.AttackInterval);
		_data._attackDir.Set(0f, 0f);
	}

	#endregion Coroutine
}
