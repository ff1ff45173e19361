/*
 * Checks scene behaviours outside combat: the buzz saw and rotators that animate only for their
 * PhotonView's owner, the camera shaker, and the HUD pieces that show, hide, follow or point at
 * objects. It also covers text setup, panel easing and the mixer sliders. Each test builds its
 * objects inside LoadScene and advances time with Run and Frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.EngineHost;

public class SceneryTests : EngineTest
{
	// Moving hazards
	static GameObject Saw(PhotonPlayer owner)
	{
		// Builds a saw whose blade loops between (0, 0, 0) and (4, 0, 0) with speed values of 1.
		// The test passes null as the owner for the saw it calls mine.
		var root = Make("Saw");
		var saw = root.AddComponent<NetworkBuzzSawController>();
		(saw._view = root.AddComponent<PhotonView>()).owner = owner;
		saw._saw = Make("Blade", parent: root);
		saw._destPoints = new[] { Vector3.zero, new Vector3(4, 0, 0) };
		saw._data = root.AddComponent<SharedData>();
		saw._data._forSpeed = saw._data._rotSpeed = 1;
		return saw._saw;
	}

	[Fact]
	public void TheSawLoopsOnlyForTheOwnerAndRestartsOnSpawn()
	{
		PhotonNetwork.offlineMode = true;
		GameObject mine = null, theirs = null;
		LoadScene(() => { mine = Saw(null); theirs = Saw(new PhotonPlayer()); });
		Run(0.5f);
		// The blade reaches 2 at 0.5 s and the far end at 1 s, then comes back to 3 by 1.25 s.
		Near(new Vector3(2, 0, 0), mine.transform.localPosition);
		Run(0.75f);
		Near(new Vector3(3, 0, 0), mine.transform.localPosition, 0.1f);
		// A spawn notification restarts the loop from the first point, so 0.25 s later the blade
		// is at 1. The other player's saw never left 0.
		Messenger.Broadcast("CharacterSpawnNotifcation", new Hashtable());
		Run(0.25f);
		Near(new Vector3(1, 0, 0), mine.transform.localPosition, 0.1f);
		Near(Vector3.zero, theirs.transform.localPosition);
	}

	[Fact]
	public void RotationLoopsOnlyForTheOwnerAndStopsWhenDisabled()
	{
		PhotonNetwork.offlineMode = true;
		var spinners = new List<AutoRotationController>();
		LoadScene(() =>
		{
			spinners.Add(Make("Plain").AddComponent<AutoRotationController>());
			foreach (var owner in new[] { null, new PhotonPlayer() })
			{
				var spinner = Make("Networked").AddComponent<NetworkAutoRotationController>();
				(spinner._view = spinner.gameObject.AddComponent<PhotonView>()).owner = owner;
				spinners.Add(spinner);
			}
			// With an animated time of 1, a quarter second turns up to -x, a 90 degree turn about
			// z. This holds for the plain spinner and the owned networked one, while the other
			// player's spinner stays put.
			spinners.ForEach(r => r._animatedTime = 1);
		});
		for (int i = 0; i < 2; i++)
		{
			Run(0.25f);
			Near(-Vector3.right, spinners[0].transform.rotation * Vector3.up);
			Near(-Vector3.right, spinners[1].transform.rotation * Vector3.up);
			Near(Vector3.up, spinners[2].transform.rotation * Vector3.up);
			// Disabled spinners keep their pose, so the second pass sees the same rotations.
			spinners.ForEach(r => r.enabled = false);
		}
	}

	[Fact]
	public void TheShakerOffsetsWithinHalfTheMagnitudeAndRestoresThePose()
	{
		ObjectShaker shaker = null;
		LoadScene(() => shaker = Make("Camera", new Vector3(1, 2, 3)).AddComponent<ObjectShaker>());
		// Over 25 frames the position stays within 1 of (1, 2, 3) on x and y and moves at least
		// once. 0.2 s later the position and rotation are back.
		shaker.StartShaking(0.5f);
		bool moved = false;
		for (int i = 0; i < 25; i++)
		{
			Frame();
			var p = shaker.transform.localPosition;
			Assert.InRange(p.x, 0, 2);
			Assert.InRange(p.y, 1, 3);
			moved |= p.x != 1;
		}
		Assert.True(moved);
		Run(0.2f);
		Near(new Vector3(1, 2, 3), shaker.transform.localPosition);
		Near(Vector3.forward, shaker.transform.rotation * Vector3.forward);
	}

	// HUD
	[Fact]
	public void AttackUIShowsOnPlayAndHidesOnGameOverDeathRestartAndRoomLeft()
	{
		AttackUIController attackUI = null;
		LoadScene(() => (attackUI = Make("AttackUI").AddComponent<AttackUIController>())._ui = Make("UI"));
		Frame();
		Assert.False(attackUI._ui.activeSelf);
		// Each note hides the UI after play showed it. The death notification is sent with a
		// Hashtable payload and the others with none.
		foreach (var note in new[] { "GameOverNotification", "CharacterRestartNotification", "NetworkSystemRoomLeftNotification", "CharacterDeathNotification" })
		{
			attackUI.OnPlayButtonDown();
			Assert.True(attackUI._ui.activeSelf);
			if (note == "CharacterDeathNotification") Messenger.Broadcast(note, new Hashtable()); else Messenger.Broadcast(note);
			Assert.False(attackUI._ui.activeSelf);
		}
	}

	[Fact]
	public void TheFollowerAndTheMarkerPlaceTheirElementForTheObject()
	{
		UIFollower follower = null;
		OffScreenIndicator marker = null;
		GameObject target = null;
		ArenaScene.Load(true);
		LoadScene(() =>
		{
			((RectTransform)new GameObject("HUDCanvas", typeof(RectTransform), typeof(Canvas)).transform).sizeDelta = new Vector2(800, 600);
			target = Make("Target", new Vector3(10 / 3f, 0, 0));
			follower = Make("Follower").AddComponent<UIFollower>();
			follower._rectTransform = (RectTransform)new GameObject("Label", typeof(RectTransform)).transform;
			follower._objsToHide = new List<GameObject> { follower._rectTransform.gameObject };
			marker = Make("Marker").AddComponent<OffScreenIndicator>();
			marker._root = target;
			marker._ui = Make("Arrow");
			marker._uiTransform = (RectTransform)new GameObject("ArrowRect", typeof(RectTransform)).transform;
		});
		// The label is hidden at scale 0 until following starts.
		Near(Vector3.zero, follower._rectTransform.localScale);
		follower.StartFollowing(target);
		Frame();
		// On an 800 by 600 canvas, the target at (10/3, 0, 0) puts the label at (200, 50) and
		// shows it at scale 1.
		Near(new Vector3(200, 50, 0), follower._rectTransform.anchoredPosition);
		Near(Vector3.one, follower._rectTransform.localScale);
		// The marker is off while the target is in view, and on once the target is out of view
		// above or to the side. At x = 100 the arrow sits at (785, 315), near the right edge.
		Assert.False(marker._ui.activeSelf);
		target.transform.position = new Vector3(0, 30, 0);
		Frame();
		Assert.True(marker._ui.activeSelf);
		target.transform.position = new Vector3(100, 0, 0);
		Frame();
		Assert.True(marker._ui.activeSelf);
		Near(new Vector3(785, 315, 0), marker._uiTransform.position);
	}

	[Fact]
	public void TextsAreSetAndPanelsHideAndEaseInAndBack()
	{
		Text move = null, energy = null, version = null;
		GameObject menu = null;
		UIAnimationController panel = null;
		LoadScene(() =>
		{
			var tutorial = Make("GameManager").AddComponent<TutorialUIController>();
			tutorial.gameObject.AddComponent<GameManager>();
			tutorial._moveText = move = Make("Move").AddComponent<Text>();
			tutorial._energyText = energy = Make("Energy").AddComponent<Text>();
			var v = Make("Version").AddComponent<VersionTextController>();
			v._version = version = v.gameObject.AddComponent<Text>();
			v._postDesc = "beta";
			Make("Selection").AddComponent<AvatarSelectionUIController>()._menu = menu = Make("Menu");
			panel = Make("Panel", parent: Make("Canvas", new Vector3(400, 300, 0))).AddComponent<UIAnimationController>();
			panel._obj = panel.gameObject;
			panel._dest = new Vector3(0, 100, 0);
		});
		Frame();
		Assert.Equal((GameManager.instance._avatarMoveTutorialString, GameManager.instance._energyGatherTutorialString), (move.text, energy.text));
		// The version text is the version, a space, and the post description.
		Assert.Equal("0.1.0 beta", version.text);
		GameObject.Find("Selection").GetComponent<AvatarSelectionUIController>().OnAvatarSelectionButtonDown();
		Assert.False(menu.activeSelf);
		for (int i = 0; i < 2; i++)
		{
			Run(0.5f);
			// The panel eases to its destination in half a second, and eases back to zero when
			// disabled.
			Near(new Vector3(0, 100, 0), panel.transform.localPosition);
			panel.enabled = false;
			Run(0.5f);
			Near(Vector3.zero, panel.transform.localPosition);
			// With _isGlobal set, (400, 400) is a world position. Under the canvas at (400, 300)
			// it lands at the same local (0, 100), so both passes assert the same values.
			panel._dest = new Vector3(400, 400, 0);
			panel.enabled = panel._isGlobal = true;
		}
	}

	// Sound levels
	[Fact]
	public void TheSlidersSetTheMixersVolumes()
	{
		var levels = new GameObject("Mixer").AddComponent<MixLevels>();
		levels.masterMixer = new AudioMixer();
		levels.SetSfxLvl(-10);
		levels.SetMusicLvl(-20);
		// The non-short-circuit & makes both GetFloat calls run, so both out values are assigned.
		Assert.True(levels.masterMixer.GetFloat("sfxVol", out var sfx) & levels.masterMixer.GetFloat("musicVol", out var music));
		Assert.Equal((-10f, -20f), (sfx, music));
	}
}
