using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static UnityEngine.EngineHost;
using static Constants;

public class AttackTests : EngineTest
{
	/// <summary>
	/// Counts the Probe's OnWeaponInit records from weapons spawned off the probed prefab; the
	/// count runs across the whole test, so later asserts compare running totals.
	/// </summary>
	static int Fired => Probe.Seen("OnWeaponInit").Count;

	// Attack timing
	[Fact]
	public void DownAttacksAtOnceAndAHeldPressRepeatsEachInterval()
	{
		var avatar = Spawn(prepare: s => s._arrow.AddComponent<Probe>());
		var attack = avatar.GetComponent<ArcherNetworkGatherAttackController>();
		avatar.GetComponent<InputController>().enabled = false;
		attack._data._canAttack = false;
		attack.ProcessDown();
		attack._data._canAttack = true;
		attack._data._currentLife = 0;
		attack.ProcessDown();
		attack._data._currentLife = 1;
		attack.ProcessDown();
		attack.ProcessUp();
		attack.ProcessDown();
		// One weapon from five calls: the calls made with _canAttack false or _currentLife 0 fire
		// nothing, and only one of the two later downs may fire.
		Assert.Equal(1, Fired);
		attack.ProcessPress();
		Run(1.05f);
		// Holding at the 0.5 s interval (multiplier 2, asserted below) adds shots at about 0.5 s
		// and 1.0 s within the 1.05 s run, so the total goes from 1 to 3.
		Assert.Equal(3, Fired);
		attack.ProcessUp();
		Run(1);
		Assert.Equal(3, Fired);
		Assert.Equal(2f, avatar.GetComponent<Animator>().GetFloat("AttackMultiplier"));
	}

	// Volley
	[Fact]
	public void ArcherSpawnsSpawnTotalWeaponsCarryingTheOwner()
	{
		var avatar = Spawn(prepare: s =>
		{
			s._arrow.AddComponent<Probe>();
			var second = Make("Second", new Vector3(1, 0, 1), s._archer);
			var archer = s._archer.GetComponent<ArcherNetworkGatherAttackController>();
			archer._spawnTransList.Add(second.transform);
			// With a second spawn transform and a first spawn total of 2, one down fires two
			// arrows; the assert below expects the second at that transform's position, (1, 0, 1).
			archer._spawnTotal[0] = 2;
		});
		var data = avatar.GetComponent<PlayerData>();
		data._currentWeaponBleedingLevel = 3;
		avatar.GetComponent<ArcherNetworkGatherAttackController>().ProcessDown();
		var arrows = Probe.Seen("OnWeaponInit");
		Assert.Equal(2, arrows.Count);
		Near(new Vector3(1, 0, 1), arrows[1].transform.position);
		foreach (var arrow in arrows)
		{
			var weapon = arrow.GetComponent<WeaponData>();
			Assert.Equal(PhotonNetwork.player.UserId, weapon._ownerNetworkID);
			Assert.Equal(TeamSide.Player, weapon._team);
			Assert.Same(data._scoreController, weapon._scoreController);
			Assert.Same(data._expController, weapon._expController);
			Assert.Equal(3, weapon._currentWeaponBleedingLevel);
		}
	}

	[Fact]
	public void RangerDropsATrapEachIntervalAndTheLevelPicksTheWeapon()
	{
		var trap = Prefab("Trap");
		trap.AddComponent<Probe>();
		var big = Prefab("BigArrow");
		big.AddComponent<Probe>();
		var avatar = Spawn(prepare: s =>
		{
			var archer = s._archer.GetComponent<ArcherNetworkGatherAttackController>();
			archer._trapObj = trap;
			archer._weapons.Add(big);
			archer._spawnTotal.Add(1);
			s._archer.GetComponent<PlayerData>()._careerType = CareerType.Ranger;
			s._arrow.AddComponent<Probe>();
		});
		// At least one trap is already out once Spawn returns, so this count is the baseline, and
		// exactly one more trap must follow within 0.8 s.
		int traps = Probe.Seen("OnWeaponInit").Count;
		Assert.True(traps >= 1);
		Run(0.8f);
		Assert.Equal(traps + 1, Probe.Seen("OnWeaponInit").Count);

		var attack = avatar.GetComponent<ArcherNetworkGatherAttackController>();
		// Level 7 makes the down pick the added BigArrow, and level 0 picks Arrow; the 0.5 s run
		// lets the attack interval pass so that the second down can fire.
		attack._data._currentPlayerLevel = 7;
		attack.ProcessDown();
		Assert.Equal("BigArrow", Probe.s_seen[^1].obj.name);
		attack._data._currentPlayerLevel = 0;
		Run(0.5f);
		attack.ProcessDown();
		Assert.Equal("Arrow", Probe.s_seen[^1].obj.name);
	}

	// Ultimate
	ArcherUltimateController Ultimate(CareerType career)
	{
		var bolt = Prefab("Bolt");
		bolt.AddComponent<WeaponData>();
		bolt.AddComponent<Probe>();
		return Spawn(prepare: s =>
		{
			var ultimate = s._archer.AddComponent<ArcherUltimateController>();
			ultimate._data = s._archer.GetComponent<PlayerData>();
			ultimate._data._careerType = career;
			ultimate._view = s._archer.GetComponent<PhotonView>();
			ultimate._weapons = new List<GameObject> { bolt };
			ultimate._sfx = Prefab("Sfx");
			ultimate._attachWeapon = true;
			ultimate._weaponSize = 2;
			ultimate._pos = new List<Transform> { Make("P1", new Vector3(1, 0, 0), s._archer).transform, Make("P2", new Vector3(-1, 0, 0), s._archer).transform };
		}).GetComponent<ArcherUltimateController>();
	}

	[Fact]
	public void UltimatePlaysTheSoundAndACrossbowmanSpawnsOnePerPointFollowingIt()
	{
		var ultimate = Ultimate(CareerType.Crossbowman);
		ultimate.ProcessDown();
		Assert.NotNull(GameObject.Find("Sfx"));
		var bolts = Probe.Seen("OnWeaponInit");
		Assert.Equal(2, bolts.Count);
		Assert.Same(ultimate._pos[0], bolts[0].transform.parent);
		// A _weaponSize of 2 shows as a local scale of (2, 2, 2); because the bolt is parented to
		// the first point, moving that point to (5, 0, 0) carries the bolt along.
		Near(Vector3.one * 2, bolts[0].transform.localScale);
		Assert.Equal(PhotonNetwork.player.UserId, bolts[1].GetComponent<WeaponData>()._ownerNetworkID);
		ultimate._pos[0].position = new Vector3(5, 0, 0);
		Near(new Vector3(5, 0, 0), bolts[0].transform.position);
	}

	[Fact]
	public void OtherCareersSpawnOneAtTheAvatarAndOnlyTheOwnerChangesTheCamera()
	{
		var ultimate = Ultimate(CareerType.Archer);
		ultimate.ProcessDown();
		Assert.Same(ultimate.transform, Assert.Single(Probe.Seen("OnWeaponInit")).transform.parent);
		// ProcessCameraSize(8, 1) sets the main camera's size to 8 for about a second, then back
		// to 5, the stub camera's starting size; once the view is owned by another PhotonPlayer,
		// the call changes nothing.
		ultimate.ProcessCameraSize(8, 1);
		Assert.Equal(8, Camera.main.orthographicSize);
		Run(1.05f);
		Assert.Equal(5, Camera.main.orthographicSize);
		ultimate._view.owner = new PhotonPlayer();
		ultimate.ProcessCameraSize(8, 1);
		Assert.Equal(5, Camera.main.orthographicSize);
	}

	// Auto-attack
	[Fact]
	public void ALiveTargetInTheConeSphereOrTriggerMakesTheActionAttack()
	{
		var avatar = Spawn(prepare: s => s._arrow.AddComponent<Probe>());
		GameObject.Find("Enemy").GetComponent<SharedData>()._currentLife = 0;
		LoadScene(() => Target<SharedData>("Enemy", new Vector3(0, 0, 3)));
		var attack = avatar.GetComponent<ArcherNetworkGatherAttackController>();
		var cone = avatar.AddComponent<AutoAttackByIndicator>();
		cone._attack = attack;
		cone._center = avatar;
		cone._radius = 10;
		cone._angle = 30;
		cone._includedLayerMask = -1;
		Frame();
		Assert.Equal(1, Fired);
		// Turning _rot by 180 degrees puts the target, 3 units along z, behind the archer and
		// outside the 30 degree cone, so no shot follows.
		attack._data._rot = Quaternion.Euler(0, 180, 0);
		Run(0.7f);
		Assert.Equal(1, Fired);
		cone.enabled = false;

		var sphere = avatar.AddComponent<AutoAttackByOverlapSphere>();
		sphere._attack = attack;
		sphere._attackMask = -1;
		Run(0.7f);
		Assert.Equal(2, Fired);
		sphere.enabled = false;

		var range = Make("Range", parent: avatar);
		range.AddComponent<SphereCollider>().isTrigger = true;
		range.GetComponent<SphereCollider>().radius = 7;
		range.AddComponent<AutoAttackByTrigger>()._attack = attack;
		Run(0.7f);
		Assert.True(Fired > 2);
	}

	[Fact]
	public void NoAutoAttackWhilePressingMovingOrOnADeadTarget()
	{
		var avatar = Spawn(prepare: s => s._arrow.AddComponent<Probe>());
		var attack = avatar.GetComponent<ArcherNetworkGatherAttackController>();
		var sphere = avatar.AddComponent<AutoAttackByOverlapSphere>();
		sphere._attack = attack;
		sphere._attackMask = -1;
		sphere._skipForManualMovement = true;
		var input = avatar.GetComponent<InputController>();
		input.enabled = false;
		// Three 0.5 s phases must each hold auto-attack back: a held press, horizontal movement
		// with _skipForManualMovement set, and a dead enemy.
		attack._data._inputKey = KeyType.Press;
		Run(0.5f);
		input.enabled = true;
		Input.SetAxis("Horizontal", 1);
		Run(0.5f);
		Input.SetAxis("Horizontal", 0);
		GameObject.Find("Enemy").GetComponent<SharedData>()._currentLife = 0;
		Run(0.5f);
		Assert.Equal(0, Fired);
	}

	[Fact]
	public void TheBuffSwapsTheIntervalAttacksEachFrameAndRestoresIt()
	{
		var avatar = Spawn(prepare: s =>
		{
			s._arrow.AddComponent<Probe>();
			var input = s._archer.AddComponent<TouchInputController>();
			input._attack = s._archer.GetComponent<ArcherNetworkGatherAttackController>();
		});
		var data = avatar.GetComponent<PlayerData>();
		var buff = Make("Buff", parent: avatar).AddComponent<AutoAttackBuffController>();
		Run(0.5f);
		// The buff sets a 0.1 s interval with multiplier 10, its inverse; 0.5 s at that interval
		// gives about 5 shots, and the range of 4 to 6 allows for frame timing.
		Assert.Equal(0.1f, data.AttackInterval);
		Assert.Equal(10f, avatar.GetComponent<Animator>().GetFloat("AttackMultiplier"), 3);
		int before = Fired;
		Run(0.5f);
		Assert.InRange(Fired - before, 4, 6);
		// Disabling the buff restores the 0.5 s interval and multiplier 2 at once, without a frame
		// being run.
		buff.enabled = false;
		Assert.Equal(0.5f, data.AttackInterval);
		Assert.Equal(2f, avatar.GetComponent<Animator>().GetFloat("AttackMultiplier"));
	}
}
