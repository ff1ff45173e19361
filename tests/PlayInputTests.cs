/*
 * Checks how input reaches the avatar: keyboard axes and Fire1, the mouse and right-stick turning
 * controllers, the automatic mover, and TouchScript gestures. Movement is read from transforms,
 * rigidbody velocity and PlayerData fields. Attacks are counted by the Probe on the arrow prefab,
 * which records each OnWeaponInit.
 */
using UnityEngine;
using TouchScript.Gestures;
using TouchScript.Gestures.TransformGestures;
using Xunit;
using static UnityEngine.EngineHost;
using static Constants;

public class PlayInputTests : EngineTest
{
	// Keyboard and axis play
	[Fact]
	public void AxesMoveTheRootAndFire1ReachesTheAction()
	{
		var avatar = Spawn();
		var data = avatar.GetComponent<PlayerData>();
		Input.SetAxis("Horizontal", 1);
		Run(1);
		// One second at full horizontal axis moves ForSpeed units along x.
		Near(new Vector3(data.ForSpeed, 0, 0), avatar.transform.position, 0.1f);
		Assert.True(avatar.GetComponent<Animator>().GetBool("IsWalking"));

		Input.SetAxis("Horizontal", 0);
		Input.SetButton("Fire1", true);
		Frame();
		// Fire1 reads as Down on the first frame it is held, Press on later frames, and Up on the
		// frame it is released.
		Assert.Equal(KeyType.Down, data._inputKey);
		Frame();
		Assert.Equal(KeyType.Press, data._inputKey);
		Input.SetButton("Fire1", false);
		Frame();
		Assert.Equal(KeyType.Up, data._inputKey);
	}

	[Fact]
	public void ADeadAvatarOrAnotherTeamsTakesNoInput()
	{
		var avatar = Spawn();
		var data = avatar.GetComponent<PlayerData>();
		// An avatar of another team does not move, and neither does a dead one, so the avatar
		// stays at the origin through both half-second runs.
		data._team = TeamSide.Enemy;
		Input.SetAxis("Horizontal", 1);
		Run(0.5f);
		data._team = TeamSide.Player;
		data._currentLife = 0;
		Run(0.5f);
		Near(Vector3.zero, avatar.transform.position);
	}

	[Fact]
	public void AutoMoverWalksForwardAndStopsWhenDeadOrUnableToMove()
	{
		GameObject go = null;
		SharedData data = null;
		Rigidbody body = null;
		LoadScene(() =>
		{
			go = Make("Mover");
			// Turned 90 degrees about y, the mover's forward is +x, so one second at the default
			// speed of 5 ends at (5, 0, 0).
			go.transform.rotation = Quaternion.Euler(0, 90, 0);
			data = go.AddComponent<SharedData>();
			data._currentLife = 1;
			data._canMove = true;
			var mover = go.AddComponent<AutoMovementController>();
			mover._data = data;
			mover._rigid = body = go.AddComponent<Rigidbody>();
			mover._anim = go.AddComponent<Animator>();
		});
		Run(1);
		Near(new Vector3(5, 0, 0), go.transform.position, 0.1f);
		Assert.True(go.GetComponent<Animator>().GetBool("IsWalking"));

		data._canMove = false;
		// Losing the ability to move zeroes the velocity in the same frame. Later, with movement
		// allowed again but no life left, the position stays where it stopped.
		body.velocity = Vector3.one;
		Frame();
		var stopped = go.transform.position;
		Near(Vector3.zero, body.velocity);
		data._canMove = true;
		data._currentLife = 0;
		Run(0.5f);
		Near(stopped, go.transform.position);
	}

	// Turning
	[Fact]
	public void MouseStickAndMoveDirectionSetTheFacingTheAvatarTurnsToAndNoInputKeepsIt()
	{
		var avatar = Spawn(prepare: s => s._arrow.AddComponent<Probe>());
		SharedData mouse = null, stick = null;
		LoadScene(() =>
		{
			mouse = Make("Mouse").AddComponent<SharedData>();
			mouse.gameObject.AddComponent<MouseTurningInputController>()._data = mouse;
			stick = Make("Stick").AddComponent<SharedData>();
			stick.gameObject.AddComponent<JoystickTurningInputController>()._data = stick;
			mouse._currentLife = stick._currentLife = 1;
		});
		// The mouse at (600, 300) sets a +x facing, and the right stick at -1 sets a -x facing.
		Input.mousePosition = new Vector3(600, 300, 0);
		Input.SetAxis("RightJoystickHorizontal", -1);
		Input.SetAxis("Horizontal", 1);
		Run(1);
		Near(Vector3.right, mouse._rot * Vector3.forward);
		Near(-Vector3.right, stick._rot * Vector3.forward);

		Input.SetAxis("RightJoystickHorizontal", 0);
		Input.SetAxis("Horizontal", 0);
		Input.SetButton("Fire1", true);
		Run(0.5f);
		// With the stick released, its facing is kept. Holding Fire1 turns the avatar and the
		// arrows it fires to +x within about 5 degrees, a chord of 0.087.
		Near(-Vector3.right, stick._rot * Vector3.forward);
		Near(Vector3.right, avatar.transform.forward, 0.087f);
		Near(Vector3.right, Probe.Seen("OnWeaponInit")[0].transform.forward, 0.087f);
	}

	// Touch play
	[Fact]
	public void GesturesMoveDashAndAttackTheOwnersAvatar()
	{
		TouchController touch = null;
		LoadScene(() =>
		{
			var go = Make("Touch");
			touch = go.AddComponent<TouchController>();
			touch._joystick = go.AddComponent<TransformGesture>();
			touch._flickGesture = go.AddComponent<FlickGesture>();
			touch._tapGesture = go.AddComponent<TapGesture>();
			touch._pressGesture = go.AddComponent<LongPressGesture>();
			touch._releaseGesture = go.AddComponent<ReleaseGesture>();
		});
		var avatar = Spawn(prepare: s =>
		{
			s._arrow.AddComponent<Probe>();
			// A touch device's avatar: the keyboard's idle release would end a long press.
			s._archer.GetComponent<InputController>().enabled = false;
			var input = s._archer.AddComponent<TouchInputController>();
			input._network = s._archer.GetComponent<AvatarNetworkController>();
			input._data = s._archer.GetComponent<PlayerData>();
			input._attack = s._archer.GetComponent<ArcherNetworkGatherAttackController>();
			input._dash = s._archer.AddComponent<DashController>();
			input._dash._rigid = s._archer.AddComponent<Rigidbody>();
		});
		var data = avatar.GetComponent<PlayerData>();
		touch._joystick.BeginTransform(new Vector2(100, 100));
		touch._joystick.MoveTo(new Vector2(130, 60));
		// The drag from (100, 100) to (130, 60) is (30, -40), normalised to (0.6, -0.8). Ending
		// the drag clears it.
		Near(new Vector3(0.6f, -0.8f, 0), data._moveDir);
		touch._joystick.EndTransform(new Vector2(130, 60));
		Near(Vector3.zero, data._moveDir);
		touch._flickGesture.Flick(new Vector2(130, 60), new Vector2(3, 4));
		// A flick of (3, 4) dashes along (0.6, 0, 0.8), with screen y mapped to world z, at a
		// speed of 10.
		Near(new Vector3(6, 0, 8), avatar.GetComponent<Rigidbody>().velocity);

		touch._tapGesture.Tap(new Vector2(600, 300));
		// A tap fires one arrow toward the tapped point. The avatar faces that point within half a
		// second, and the attack direction is cleared by 0.55 s.
		Assert.Single(Probe.Seen("OnWeaponInit"));
		Near(new Vector3(10 / 3f, 0, 0), data._attackDir);
		Run(0.45f);
		Near(Vector3.right, avatar.transform.forward, 0.2f);
		Run(0.1f);
		Near(Vector3.zero, data._attackDir);

		touch._pressGesture.LongPress(new Vector2(600, 300));
		Run(0.55f);
		// Holding the press fires two more arrows in 0.55 s. After release no more arrows are
		// fired, and the avatar faces forward again.
		Assert.Equal(3, Probe.Seen("OnWeaponInit").Count);
		touch._releaseGesture.Release(new Vector2(600, 300));
		Run(1);
		Assert.Equal(3, Probe.Seen("OnWeaponInit").Count);
		Near(Vector3.forward, avatar.transform.forward);

		// Another player's copy does not listen.
		avatar.SetActive(false);
		avatar.GetComponent<PhotonView>().owner = new PhotonPlayer();
		avatar.SetActive(true);
		touch._joystick.MoveTo(new Vector2(100, 200));
		Near(Vector3.zero, data._moveDir);
	}
}
