/*
 * Checks the life rules on LifeBase and its network controllers: damage after defence, life steal,
 * slow, heal, knock-back, scoring and death, bleeding ticks, and how enemies are spawned, stopped
 * and killed depending on who owns their PhotonView. Outcomes are read back from SharedData fields
 * and from the Messenger notifications the controllers broadcast.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static UnityEngine.EngineHost;

public class LifeTests : EngineTest
{
	// Life rules
	[Fact]
	public void DefenceLifeStealSlowHealKnockScoreAndDeath()
	{
		PhotonNetwork.offlineMode = true;
		SharedData target = null;
		PlayerData attacker = null;
		WeaponData weapon = null;
		var notes = new List<string>();
		GameObject dead = null;
		// DamageOutputKey carries a label for each effect, and the test looks for "Slow" and
		// "Knock back" among them.
		Messenger.AddListener<Hashtable>("DamageAppliedNotification", d => notes.Add((string)d["DamageOutputKey"]));
		Messenger.AddListener<Hashtable>("CharacterDeathNotification", d => dead = (GameObject)d["CharacterKey"]);
		LoadScene(() =>
		{
			Make("GameManager").AddComponent<GameManager>();
			target = Target<SharedData>("Player", Vector3.zero, player: true);
			target._defensePercentage = 25;
			target._deathScore = 10;
			attacker = Target<PlayerData>("Player", new Vector3(5, 0, 0), player: true);
			(attacker._scoreController = attacker.gameObject.AddComponent<ScoreController>())._data = attacker;
			(attacker._expController = attacker.gameObject.AddComponent<ExpController>())._data = attacker;
			weapon = Make("Weapon").AddComponent<WeaponData>();
			weapon._root = weapon.gameObject;
			weapon._weaponDamage = 40;
			weapon._bloodSuckPercentage = 50;
			weapon._slowSpeedPercentage = 30;
			weapon._scoreController = attacker._scoreController;
			weapon._expController = attacker._expController;
		});
		attacker._currentLife = 50;
		var life = target.GetComponent<LifeBase>();
		// 25% defence turns 40 into 30, so 100 becomes 70. The attacker heals half of the 40,
		// going from 50 to 70. The 30% slow leaves ForSpeed at 3.5, which is 0.7 of 5.
		life.TakeDamage(40, Vector3.zero, weapon);
		Assert.Equal(70, target._currentLife);
		Assert.Equal(70, attacker._currentLife);
		Assert.Equal(3.5f, target.ForSpeed, 3);
		Assert.Contains("Slow", notes);
		Run(0.9f);
		life.TakeDamage(40, Vector3.zero, weapon);
		// Half a second after the second hit the ratio is still 0.7, and 1.1 s after it the speed
		// ratio is back to 1.
		Run(0.5f);
		Assert.Equal(0.7f, target.ForSpeedRatio, 3);
		Run(0.6f);
		Assert.Equal(1f, target.ForSpeedRatio);

		// After the second hit life is 40. A negative amount heals, and the resulting 140 is
		// capped at the max of 100.
		life.TakeDamage(-100, Vector3.zero, false);
		Assert.Equal(100, target._currentLife);
		life.ApplyForce(new Vector3(1, 0, 0));
		Near(new Vector3(1, 0, 0), target.GetComponent<Rigidbody>().velocity);
		Assert.Contains("Knock back", notes);
		// The killing blow credits the target's death score of 10 to the attacker's score
		// controller and names the target in the death notification. The object is gone only after
		// the next frame.
		life.TakeDamage(400, Vector3.zero, weapon);
		Assert.Equal(10, attacker._currentScore);
		Assert.Same(target.gameObject, dead);
		Frame();
		Assert.True(target == null);
	}

	[Fact]
	public void BleedingTicksAShareOfCurrentLifeForTheSetTicks()
	{
		SharedData target = null;
		WeaponData weapon = null;
		LoadScene(() =>
		{
			target = Target<SharedData>("Enemy", Vector3.zero);
			target._maxLife = 200;
			weapon = Make("Weapon").AddComponent<WeaponData>();
			weapon._root = weapon.gameObject;
			weapon._weaponDamage = 0;
			weapon._bleedingPercentage = 50;
		});
		// Zero weapon damage isolates the bleeding. 200 drops to 150, then to 113, about a quarter
		// of current life each tick, and no third tick comes in the following second.
		target.GetComponent<LifeBase>().TakeDamage(0, Vector3.zero, weapon);
		Run(0.55f);
		Assert.Equal(150, target._currentLife);
		Run(0.55f);
		Assert.Equal(113, target._currentLife);
		Run(1);
		Assert.Equal(113, target._currentLife);
	}

	// Enemies
	[Fact]
	public void TheMasterSpawnsTheEnemyWhoseDeathStopsTheAgentAndBroadcasts()
	{
		Hashtable death = null;
		Messenger.AddListener<Hashtable>("EnemyDeathNotification", d => death = d);
		Spawn(offline: false);
		var enemy = GameObject.Find("Enemy").GetComponent<NetworkAILifeController>();
		Assert.True(enemy._nav.enabled);
		// An amount past the enemy's life kills it, and its NavMesh agent is switched off at once.
		// The death notification carries the reward (30, Coin) and the enemy's position.
		enemy.TakeDamage(500, Vector3.zero, (SharedData)null);
		Assert.False(enemy._nav.enabled);
		Assert.Equal((30, "Coin"), ((int)death["CharacterData"], (string)death["ItemTypeKey"]));
		Near(new Vector3(0, 0, 6), (Vector3)death["CharacterPos"]);
		Frame();
		Assert.True(enemy == null);
	}

	[Fact]
	public void NoEnemyWithoutTheMasterAndAnOfflineRestartKillsIt()
	{
		// A room with another player already in it is joined instead of created, so this client is
		// not the master and spawns no enemy.
		var open = new Room { Name = "open" };
		open.Players.Add(new PhotonPlayer());
		PhotonNetwork.serverRooms.Add(open);
		Spawn(offline: false);
		Assert.Same(open, PhotonNetwork.room);
		Assert.Null(GameObject.Find("Enemy"));

		Reset();
		Spawn(offline: true);
		var enemy = GameObject.Find("Enemy");
		enemy.SetActive(false);
		// Giving the enemy to another player and re-enabling it turns its agent off, yet the
		// restart notification still kills it.
		enemy.GetComponent<PhotonView>().owner = new PhotonPlayer();
		enemy.SetActive(true);
		Assert.False(enemy.GetComponent<NetworkAILifeController>()._nav.enabled);
		bool died = false;
		Messenger.AddListener<Hashtable>("EnemyDeathNotification", d => died = true);
		Messenger.Broadcast("CharacterRestartNotification");
		Assert.True(died);
	}

	[Fact]
	public void AStaticEnemyIsWholeAgainEachTimeItIsEnabled()
	{
		SharedData data = null;
		NetworkStaticEnemyLifeController life = null;
		LoadScene(() =>
		{
			var go = Make("Static");
			data = go.AddComponent<SharedData>();
			data._maxLife = 50;
			life = go.AddComponent<NetworkStaticEnemyLifeController>();
			life._data = data;
			life._view = go.AddComponent<PhotonView>();
			life._view.owner = new PhotonPlayer();
		});
		// 60 against a max of 50 leaves 0, and a heal of 10 does not revive it. Only re-enabling
		// restores the full 50, after which damage counts down from 50 again.
		life.TakeDamage(60, Vector3.zero, (SharedData)null);
		life.TakeDamage(-10, Vector3.zero, false);
		Assert.Equal(0, data._currentLife);
		life.gameObject.SetActive(false);
		life.gameObject.SetActive(true);
		Assert.Equal(50, data._currentLife);
		life.TakeDamage(10, Vector3.zero, (SharedData)null);
		Assert.Equal(40, data._currentLife);
	}
}
