// Does the engine's part for the game: builds the scene's objects with their inspector values,
// then runs frames while it plays the user's part (name, character button, axis, Fire1).
// Usage: dotnet run --project example -- [name] [--offline]
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

bool offline = args.Contains("--offline");
string typedName = args.FirstOrDefault(a => a != "--offline");
StartMenuController menu = null;
GameObject avatar = null, enemy = null;
bool enemyDead = false;

EngineHost.LoadScene(() =>
{
    new GameObject("GameManager").AddComponent<GameManager>()._isOffline = offline;
    new GameObject("NetworkManager").AddComponent<NetworkManager>();
    var camera = new GameObject("Main Camera") { tag = "MainCamera" };
    camera.AddComponent<Camera>();
    camera.transform.position = new Vector3(0, 20, 0);
    camera.transform.rotation = Quaternion.Euler(90, 0, 0);

    // The arrow: flies forward, homes in, hits by trigger, and returns to the pool after ActiveTime.
    var arrow = EngineHost.MakePrefab(new GameObject("Arrow"));
    var arrowData = arrow.AddComponent<WeaponData>();
    arrowData._root = arrow; arrowData._weaponDamage = 25; arrowData._activeTime = 3; arrowData._forSpeed = 10;
    arrow.AddComponent<SphereCollider>().isTrigger = true;
    var hit = arrow.AddComponent<BasicWeaponAttackController>();
    hit._root = arrow; hit._data = arrowData;
    var tracking = arrow.AddComponent<ObjectTrackingController>();
    tracking._root = arrow; tracking._data = arrowData; tracking._checkTargetRadius = 8; tracking._mask = -1;
    arrow.AddComponent<TimerKiller>()._data = arrowData;

    // The character, loaded by name when the network instantiates it.
    var archer = EngineHost.MakePrefab(new GameObject("Archer") { tag = "Player" });
    var spawnPoint = new GameObject("ArrowSpawn");
    spawnPoint.transform.SetParent(archer.transform);
    spawnPoint.transform.localPosition = new Vector3(0, 0, 1);
    var data = archer.AddComponent<PlayerData>();
    var view = archer.AddComponent<PhotonView>();
    var animator = archer.AddComponent<Animator>();
    data._root = archer;
    data._scoreController = archer.AddComponent<ScoreController>();
    data._expController = archer.AddComponent<ExpController>();
    data._scoreController._data = data._expController._data = data;
    var network = archer.AddComponent<AvatarNetworkController>();
    network._view = view; network._data = data;
    var animatorController = archer.AddComponent<AvatarAnimatorController>();
    animatorController._data = data; animatorController._animator = animator;
    var dataInit = archer.AddComponent<NetworkPlayerDataInit>();
    dataInit._view = view; dataInit._data = data; dataInit._animatorController = animatorController;
    var attack = archer.AddComponent<ArcherNetworkGatherAttackController>();
    attack._data = data; attack._view = view;
    attack._spawnTransList = new List<Transform> { spawnPoint.transform };
    attack._spawnTotal = new List<int> { 1 };
    attack._weapons = new List<GameObject> { arrow };
    var input = archer.AddComponent<InputController>();
    input._data = data; input._attack = attack; input._team = Constants.TeamSide.Player;
    var movement = archer.AddComponent<MovementController>();
    movement._data = data; movement._anim = animator;
    archer.AddComponent<MovementTurningInputController>()._data = data;
    var life = archer.AddComponent<PlayerLifeController>();
    life._data = data; life._view = view; life._root = archer;
    archer.AddComponent<SphereCollider>();

    // The enemy, spawned in front of the player's spawn point.
    var enemyPrefab = EngineHost.MakePrefab(new GameObject("Enemy") { tag = "Enemy" });
    var enemyData = enemyPrefab.AddComponent<SharedData>();
    enemyData._root = enemyPrefab; enemyData._deathEXP = 30; enemyData._deathScore = 10; enemyData._itemType = "Coin";
    var enemyLife = enemyPrefab.AddComponent<NetworkAILifeController>();
    enemyLife._data = enemyData; enemyLife._view = enemyPrefab.AddComponent<PhotonView>();
    enemyLife._root = enemyPrefab; enemyLife._nav = enemyPrefab.AddComponent<NavMeshAgent>();
    enemyPrefab.AddComponent<SphereCollider>();
    var spawner = new GameObject("EnemySpawner").AddComponent<NetworkAIPlayerSpawner>();
    var enemyPoint = new GameObject("EnemyPoint");
    enemyPoint.transform.position = new Vector3(0, 0, 6);
    spawner._enemy = enemyPrefab;
    spawner._spawnPoints = new List<Transform> { enemyPoint.transform };

    // The start menu and its spawn root with one spawn point.
    var spawnRoot = new GameObject("SpawnRoot");
    new GameObject("SpawnPoint").transform.SetParent(spawnRoot.transform);
    menu = new GameObject("StartMenu").AddComponent<StartMenuController>();
    menu._playMenu = new GameObject("PlayMenu");
    menu._charPanel = new GameObject("CharacterPanel");
    menu._nameInput = new GameObject("NameInput").AddComponent<InputField>();
    menu._nameInputInfo = new GameObject("NameInfo").AddComponent<Text>();
    menu._chars = new List<GameObject> { archer };
    menu._spawnRoot = spawnRoot;
    menu._spawnLocations = new List<Transform>();
});

Messenger.AddListener<Hashtable>("CharacterSpawnNotifcation", d => avatar = (GameObject)d["CharacterKey"]);
Messenger.AddListener<Hashtable>("DamageAppliedNotification", d =>
{
    var target = (GameObject)d["CharacterKey"];
    if (target.tag == "Enemy") { enemy = target; Console.WriteLine($"hit: enemy took {d["DamageOutputKey"]}, life left {target.GetComponent<SharedData>()._currentLife}"); }
});
Messenger.AddListener<Hashtable>("EnemyDeathNotification", d =>
{
    enemyDead = true;
    Console.WriteLine($"EnemyDeathNotification: at {d["CharacterPos"]}, EXP {d["CharacterData"]}, item {d["ItemTypeKey"]}");
});

EngineHost.Frame();
if (typedName != null) menu._nameInput.text = typedName;
menu.OnNameInputEnd();
menu.OnCharButtonDown();
Console.WriteLine("name used: " + PhotonNetwork.playerName);

for (int i = 0; avatar == null && i < 600; i++) EngineHost.Frame();
if (avatar == null) { Console.WriteLine("no avatar was spawned"); return 1; }
var playerData = avatar.GetComponent<PlayerData>();
Console.WriteLine($"room: {PhotonNetwork.room.Name}");
Console.WriteLine($"spawned at {avatar.transform.position}, team {playerData._team}, life {playerData._currentLife}");

Input.SetAxis("Horizontal", 1);
EngineHost.Run(1);
Input.SetAxis("Horizontal", 0);
Console.WriteLine($"after moving: {avatar.transform.position}");

Input.SetButton("Fire1", true);
for (int i = 0; !enemyDead && i < 600; i++) EngineHost.Frame();
Input.SetButton("Fire1", false);
EngineHost.Frame();

Console.WriteLine($"score: {playerData._currentScore}");
avatar.GetComponent<NetworkPlayerDataInit>().SaveData();
return enemyDead ? 0 : 1;
