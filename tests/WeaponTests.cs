/*
 * Checks the weapon attack controllers on pooled prefabs: trigger hits with knock-back and
 * explosions, skip and block layers, area and attached damage, the laser beam, homing, shotgun
 * pellet contacts and timed despawns. Weapons are spawned through LeanPool, so a despawned
 * instance is handed back by the next spawn. Explosions are counted by a Probe that records
 * OnWeaponInit.
 */
using System.Collections;
using System.Linq;
using AlteDex;
using Lean;
using UnityEngine;
using Xunit;
using static UnityEngine.EngineHost;
using static Constants;

public class WeaponTests : EngineTest
{
	/// <summary>
	/// Builds a weapon prefab whose data and attack controller both point at its root. Passing
	/// false for trigger leaves it without a collider, for controllers that find targets another
	/// way.
	/// </summary>
	static GameObject Weapon<T>(string name, bool trigger = true) where T : BasicWeaponAttackController
	{
		var go = Prefab(name);
		var data = go.AddComponent<WeaponData>();
		data._root = go;
		var hit = go.AddComponent<T>();
		hit._root = go;
		hit._data = data;
		if (trigger) go.AddComponent<SphereCollider>().isTrigger = true;
		return go;
	}

	/// <summary>
	/// Spawns from the pool and sets the owner id that hits are checked against. The default "me"
	/// matches the targets the tests give that id.
	/// </summary>
	static WeaponData Fire(GameObject prefab, Vector3 position, string owner = "me")
	{
		var data = LeanPool.Spawn(prefab, position, Quaternion.identity).GetComponent<WeaponData>();
		data._ownerNetworkID = owner;
		return data;
	}

	// Weapon hit
	[Fact]
	public void ATriggerHitDamagesKnocksBackAndSpawnsTheExplosion()
	{
		var boom = Prefab("Boom");
		boom.AddComponent<SharedData>();
		boom.AddComponent<Probe>();
		var bolt = Weapon<TargetWeaponAttackController>("Bolt");
		bolt.GetComponent<TargetWeaponAttackController>()._explosion = boom;
		var prefabData = bolt.GetComponent<WeaponData>();
		prefabData._weaponDamage = 30;
		prefabData._knockBackPercentage = 100;
		prefabData._damageForce = 2;
		SharedData target = null;
		LoadScene(() =>
		{
			Make("GameManager").AddComponent<GameManager>();
			target = Target<SharedData>("Enemy", Vector3.zero);
		});
		// Half a unit from the target, the bolt hits on the first frame. 30 damage takes 100 to
		// 70, and the full knock-back pushes the target away along -z.
		var weapon = Fire(bolt, new Vector3(0, 0, 0.5f));
		weapon._team = TeamSide.Player;
		weapon._currentWeaponBleedingLevel = 2;
		Frame();
		Assert.Equal(70, target._currentLife);
		Near(new Vector3(0, 0, -1), target.GetComponent<Rigidbody>().velocity);
		// The explosion appears a frame after the hit and inherits the team, owner id and bleeding
		// level. It does no further damage here.
		Frame();
		var explosion = Assert.Single(Probe.Seen("OnWeaponInit")).GetComponent<SharedData>();
		Assert.Equal((TeamSide.Player, "me"), (explosion._team, explosion._ownerNetworkID));
		Assert.Equal(2, explosion._currentWeaponBleedingLevel);
		Assert.Equal(70, target._currentLife);
	}

	[Fact]
	public void SkipLayersUseUpPassThroughsBlockLayersStopAndNoOwnerOrTheOwnerIsNotHit()
	{
		var bolt = Weapon<BasicWeaponAttackController>("Bolt");
		var hit = bolt.GetComponent<BasicWeaponAttackController>();
		(hit._explosion = Prefab("Boom")).AddComponent<Probe>();
		// Layer 8 may be passed through once, and layer 9 stops the weapon.
		hit._layerToSkip = 1 << 8;
		hit._skipLayerCounter = 1;
		hit._layerToBlock = 1 << 9;
		SharedData a = null, b = null, owner = null, wall = null;
		LoadScene(() =>
		{
			a = Target<SharedData>("Enemy", new Vector3(0, 0, 0), 8);
			b = Target<SharedData>("Enemy", new Vector3(10, 0, 0), 8);
			owner = Target<SharedData>("Player", new Vector3(20, 0, 0));
			wall = Target<SharedData>("Enemy", new Vector3(30, 0, 0), 9);
		});
		owner._networkID = "me";
		var weapon = Fire(bolt, Vector3.zero);
		Frame();
		// The first enemy on layer 8 takes 10 and uses up the one pass-through. The second takes
		// 10 and the weapon is despawned.
		Assert.Equal(90, a._currentLife);
		weapon.transform.position = new Vector3(10, 0, 0);
		Frame();
		Assert.Equal(90, b._currentLife);
		Assert.False(weapon.gameObject.activeSelf);

		// The despawned bolt is handed back by the pool.
		Assert.Same(weapon, Fire(bolt, new Vector3(20, 0, 0)));
		Frame();
		weapon.transform.position = new Vector3(30, 0, 0);
		Frame();
		// Starting on its owner does not hit the owner, and the layer-9 wall stops the bolt
		// without damage.
		Assert.Equal(100, owner._currentLife);
		Assert.Equal(100, wall._currentLife);
		Assert.False(weapon.gameObject.activeSelf);
		// With no owner id set, the bolt does not damage b, which stays at 90. Three explosions
		// are seen over the whole test.
		Fire(bolt, new Vector3(10, 0, 0), owner: null);
		Frame();
		Assert.Equal(90, b._currentLife);
		Assert.Equal(3, Probe.Seen("OnWeaponInit").Count);
	}

	// Area and attached damage
	[Fact]
	public void AreaDamageHitsOncePerIntervalSkippingTheOwner()
	{
		var area = Weapon<OverlapSphereAttackController>("Area", trigger: false).GetComponent<OverlapSphereAttackController>();
		// A layer mask of -1 includes every layer, and the radius of 3 reaches both targets 2
		// units away.
		area._attackLayer = -1;
		area._attackRadius = 3;
		(area._explosion = Prefab("Boom")).AddComponent<Probe>();
		SharedData enemy = null, owner = null;
		LoadScene(() =>
		{
			enemy = Target<SharedData>("Enemy", new Vector3(2, 0, 0));
			owner = Target<PlayerData>("Player", new Vector3(-2, 0, 0));
		});
		owner._networkID = "me";
		Fire(area.gameObject, Vector3.zero);
		Frame();
		// The enemy takes 10 at once and again between 0.3 and 0.6 s later, and each hit spawns an
		// explosion. The owner inside the radius is never hit.
		Assert.Equal(90, enemy._currentLife);
		Run(0.3f);
		Assert.Equal(90, enemy._currentLife);
		Run(0.3f);
		Assert.Equal(80, enemy._currentLife);
		Assert.Equal(100, owner._currentLife);
		Assert.Equal(2, Probe.Seen("OnWeaponInit").Count);
	}

	[Fact]
	public void AttachedDamageIsAPercentOfLifeAtLeastOneAndTheExplosionCopiesSpeedRatios()
	{
		SharedData target = null, ice = null;
		WeaponData poison = null;
		LoadScene(() =>
		{
			target = Target<SharedData>("Enemy", Vector3.zero);
			var p = Make("Poison", parent: target.gameObject);
			poison = p.AddComponent<WeaponData>();
			poison._root = p;
			poison._ownerNetworkID = "me";
			var attach = p.AddComponent<AttachWeaponAttackController>();
			attach._data = poison;
			attach._root = p;
			ice = Make("Ice", parent: target.gameObject).AddComponent<SharedData>();
			ice.gameObject.AddComponent<AttachExplosionAttackController>()._attackData = ice;
		});
		// The attached poison first ticks between 0.45 and 0.55 s, taking 5% of 100, which is 5.
		// At 10 life, 5% is 0.5, which becomes the minimum of 1. Clearing the owner id stops the
		// ticks.
		Run(0.45f);
		Assert.Equal(100, target._currentLife);
		Run(0.1f);
		Assert.Equal(95, target._currentLife);
		target._currentLife = 10;
		Run(0.6f);
		Assert.Equal(9, target._currentLife);
		poison._ownerNetworkID = null;
		Run(1);
		Assert.Equal(9, target._currentLife);

		// Ice's ratio of 0.7 is copied to the parent on OnWeaponInit, so ForSpeed becomes 3.5.
		ice._forSpeedRatio = 0.7f;
		ice.gameObject.SendMessage("OnWeaponInit");
		Frame();
		Assert.Equal(3.5f, target.ForSpeed, 3);
	}

	// Laser beam
	[Fact]
	public void TheBeamStopsAtTheFirstSolidHitAndDamagesALivePlayerEachFrame()
	{
		LaserBeamController laser = null;
		SharedData player = null;
		GameObject end = null;
		LoadScene(() =>
		{
			var owner = Make("Owner");
			owner.AddComponent<SphereCollider>();
			laser = Make("Laser", parent: owner).AddComponent<LaserBeamController>();
			laser._data = owner.AddComponent<SharedData>();
			laser._data._root = owner;
			laser._layerMask = -1;
			laser._damage = 5;
			laser._beamScale = 5;
			laser._maxBeamLength = 20;
			laser._endEffect = end = Make("End");
			laser._startVFX = Make("Start");
			player = Target<SharedData>("Player", new Vector3(0, 0, 8), player: true);
		});
		var line = laser.GetComponent<LineRenderer>();
		Frame();
		// The owner's own collider is ignored. The beam ends at the near surface of the player's
		// sphere at 7.5, the end effect sits 0.5 before it at 7, and the texture scale is half the
		// length, 3.75.
		Near(new Vector3(0, 0, 7.5f), line.GetPosition(1));
		Near(new Vector3(0, 0, 7), end.transform.position);
		Assert.Equal(3.75f, line.material.GetTextureScale("_MainTex").x, 3);
		// 5 damage is dealt on each frame the beam touches the live player.
		Assert.Equal(95, player._currentLife);
		Frame();
		Assert.Equal(90, player._currentLife);

		player.transform.position = new Vector3(0, 0, 30);
		Frame();
		// With the player at 30, out of range, the beam and end effect stop at the max length of
		// 20, with a texture scale of 10.
		Near(new Vector3(0, 0, 20), line.GetPosition(1));
		Near(new Vector3(0, 0, 20), end.transform.position);
		Assert.Equal(10f, line.material.GetTextureScale("_MainTex").x, 3);
	}

	// Homing projectile
	[Fact]
	public void AProjectileLocksOnALiveTargetThatIsNotItsOwnerAndDropsItWhenDead()
	{
		ObjectTrackingController tracker = null;
		SharedData target = null;
		LoadScene(() =>
		{
			// This target shares the projectile's owner id and is skipped although it is closer.
			// The enemy at (2, 0, 2), within the radius of 4, is locked instead.
			Target<SharedData>("Player", new Vector3(-1, 0, 1))._networkID = "me";
			target = Target<SharedData>("Enemy", new Vector3(2, 0, 2));
			var arrow = Make("Arrow");
			tracker = arrow.AddComponent<ObjectTrackingController>();
			tracker._root = arrow;
			tracker._data = arrow.AddComponent<WeaponData>();
			tracker._data._ownerNetworkID = "me";
			tracker._data._forSpeed = 2;
			tracker._checkTargetRadius = 4;
			tracker._mask = -1;
		});
		Frame();
		Assert.Same(target.GetComponent<LifeBase>(), tracker._targetLife);
		Run(0.3f);
		// After 0.3 s the projectile has turned toward +x and moved forward along z.
		Assert.True((tracker.transform.rotation * Vector3.forward).x > 0.3f);
		Assert.True(tracker.transform.position.z > 0.5f);
		target._currentLife = 0;
		Run(0.1f);
		// Once the target has no life left, the lock is dropped.
		Assert.Null(tracker._targetLife);
	}

	// Shotgun pellets
	[Fact]
	public void EachPelletContactPlaysTheHitSoundAndPushesTheBody()
	{
		var clip = new AudioClip();
		GameObject gun = null, crate = null;
		LoadScene(() =>
		{
			Make("Audio").AddComponent<F3DAudioController>().shotGunHit = new[] { clip };
			gun = Make("Gun");
			gun.AddComponent<ParticleSystem>();
			gun.AddComponent<F3DShotgun>();
			crate = Make("Crate", new Vector3(0, 0, 5));
			crate.AddComponent<Rigidbody>();
		});
		Frame();
		var point = new Vector3(0, 0, 4.5f);
		// One pellet contact at (0, 0, 4.5) plays the only hit clip at that point. It also sets
		// the crate's velocity to 50 times the frame's deltaTime along z.
		gun.GetComponent<ParticleSystem>().Collide(crate, point, new Vector3(0, 0, 30));
		Assert.Equal((clip, point), AudioSource.s_played.Single());
		Near(new Vector3(0, 0, 50 * Time.deltaTime), crate.GetComponent<Rigidbody>().velocity);
	}

	// Timed despawn
	[Fact]
	public void AfterActiveTimeTheExplosionSpawnsAndTheObjectReturnsToThePool()
	{
		var boom = Prefab("Boom");
		boom.AddComponent<SharedData>();
		var bolt = Weapon<BasicWeaponAttackController>("Bolt", trigger: false);
		bolt.AddComponent<TimerKiller>()._data = bolt.GetComponent<WeaponData>();
		bolt.GetComponent<TimerKiller>()._explosion = boom;
		var weapon = Fire(bolt, new Vector3(1, 0, 0));
		weapon._team = TeamSide.Player;
		// The active time runs out between 0.95 and 1.05 s. The explosion appears at the bolt's
		// position carrying its team and owner, the bolt is despawned, and the next Fire reuses
		// it.
		Run(0.95f);
		Assert.Null(GameObject.Find("Boom"));
		Run(0.1f);
		var explosion = GameObject.Find("Boom").GetComponent<SharedData>();
		Assert.Equal((TeamSide.Player, "me"), (explosion._team, explosion._ownerNetworkID));
		Near(new Vector3(1, 0, 0), explosion.transform.position);
		Assert.False(weapon.gameObject.activeSelf);
		Assert.Same(weapon, Fire(bolt, Vector3.zero));
	}

	[Fact]
	public void TheNetworkKillerOfTheOwnerBroadcastsTheItemAndDestroysIt()
	{
		var buff = Prefab("Buff");
		var data = buff.AddComponent<WeaponData>();
		data._root = buff;
		data._itemType = "Shield";
		var killer = buff.AddComponent<NetworkTimerKiller>();
		killer._data = data;
		killer._view = buff.AddComponent<PhotonView>();
		string item = null;
		Messenger.AddListener<Hashtable>("BuffDestroyNotification", d => item = (string)d["ItemTypeKey"]);
		var mine = PhotonNetwork.Instantiate("Buff", Vector3.zero, Quaternion.identity, 0);
		var theirs = PhotonNetwork.Instantiate("Buff", Vector3.zero, Quaternion.identity, 0);
		// Only the owner's instance runs out. After about a second it broadcasts its item type and
		// is destroyed, while the copy given to another player stays.
		theirs.GetComponent<PhotonView>().owner = new PhotonPlayer();
		Run(1.05f);
		Assert.Equal("Shield", item);
		Assert.True(mine == null);
		Assert.True(theirs != null);
	}
}
