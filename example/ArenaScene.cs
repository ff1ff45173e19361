// The game's scene as the example builds it: the objects and inspector values the run needs.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class ArenaScene
{
    /// <summary>
    /// Build fills these fields; Program reads _menu to enter the name and press the character
    /// button.
    /// </summary>
    public StartMenuController _menu;
    public GameObject _archer;
    public GameObject _arrow;
    public GameObject _enemy;

    /// <summary>
    /// The returned scene's fields stay null until EngineHost runs the callback that calls Build.
    /// </summary>
    public static ArenaScene Load(bool offline)
    {
        var scene = new ArenaScene();
        EngineHost.LoadScene(() => scene.Build(offline));
        return scene;
    }

    void Build(bool offline)
    {
        // GameManager's Awake stores this component as GameManager.instance, and the offline flag
        // from the command line goes straight onto it.
        new GameObject("GameManager").AddComponent<GameManager>()._isOffline = offline;
        new GameObject("NetworkManager").AddComponent<NetworkManager>();
        // The MainCamera tag is what Camera.main finds, and UltimateController.ProcessCameraSize
        // reads Camera.main.
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        // Twenty units up and pitched 90 degrees, the camera looks straight down on the XZ plane
        // that Helpers.ConvertRotation turns in.
        camera.transform.position = new Vector3(0, 20, 0);
        camera.transform.rotation = Quaternion.Euler(90, 0, 0);

        // The arrow: flies forward, homes in, hits by trigger, and returns to the pool after ActiveTime.
        _arrow = EngineHost.MakePrefab(new GameObject("Arrow"));
        var arrowData = _arrow.AddComponent<WeaponData>();
        // Each component finds the arrow through _root. Damage 25 is set against the enemy's
        // default MaxLife of 100, and _activeTime 3 and _forSpeed 10 replace the SharedData
        // defaults of 1 and 5.
        arrowData._root = _arrow; arrowData._weaponDamage = 25; arrowData._activeTime = 3; arrowData._forSpeed = 10;
        // A trigger collider reports overlaps without pushing what it touches.
        _arrow.AddComponent<SphereCollider>().isTrigger = true;
        var hit = _arrow.AddComponent<BasicWeaponAttackController>();
        hit._root = _arrow; hit._data = arrowData;
        var tracking = _arrow.AddComponent<ObjectTrackingController>();
        // A mask of -1 has every bit set, so every layer counts, and targets are looked for within
        // 8 units.
        tracking._root = _arrow; tracking._data = arrowData; tracking._checkTargetRadius = 8; tracking._mask = -1;
        _arrow.AddComponent<TimerKiller>()._data = arrowData;

        // The character, loaded by name when the network instantiates it.
        _archer = EngineHost.MakePrefab(new GameObject("Archer") { tag = "Player" });
        var spawnPoint = new GameObject("ArrowSpawn");
        spawnPoint.transform.SetParent(_archer.transform);
        // The point is one unit ahead on the archer's local z, so it turns with the archer and
        // arrows start in front of it.
        spawnPoint.transform.localPosition = new Vector3(0, 0, 1);
        var data = _archer.AddComponent<PlayerData>();
        var view = _archer.AddComponent<PhotonView>();
        var animator = _archer.AddComponent<Animator>();
        data._root = _archer;
        data._scoreController = _archer.AddComponent<ScoreController>();
        data._expController = _archer.AddComponent<ExpController>();
        // Both controllers share the archer's PlayerData, so ScoreController.AddScore raises the
        // _currentScore that Program prints.
        data._scoreController._data = data._expController._data = data;
        var network = _archer.AddComponent<AvatarNetworkController>();
        // On network instantiation, AvatarNetworkController copies the owner's UserId and NickName
        // from this view into data.
        network._view = view; network._data = data;
        var animatorController = _archer.AddComponent<AvatarAnimatorController>();
        animatorController._data = data; animatorController._animator = animator;
        var dataInit = _archer.AddComponent<NetworkPlayerDataInit>();
        dataInit._view = view; dataInit._data = data; dataInit._animatorController = animatorController;
        var attack = _archer.AddComponent<ArcherNetworkGatherAttackController>();
        attack._data = data; attack._view = view;
        attack._spawnTransList = new List<Transform> { spawnPoint.transform };
        attack._spawnTotal = new List<int> { 1 };
        // The list holds one weapon, so clamping the player level to 0..Count-1, as
        // NetworkGatherAttackController does, gives index 0 at any level.
        attack._weapons = new List<GameObject> { _arrow };
        var input = _archer.AddComponent<InputController>();
        input._data = data; input._attack = attack; input._team = Constants.TeamSide.Player;
        var movement = _archer.AddComponent<MovementController>();
        movement._data = data; movement._anim = animator;
        _archer.AddComponent<MovementTurningInputController>()._data = data;
        _archer.AddComponent<TurningController>()._data = data;
        var life = _archer.AddComponent<PlayerLifeController>();
        // _root must be the archer, because on death it is broadcast in CharacterDeathNotification
        // and the owner destroys it with PhotonNetwork.Destroy.
        life._data = data; life._view = view; life._root = _archer;
        _archer.AddComponent<SphereCollider>();

        // The enemy, spawned in front of the player's spawn point.
        _enemy = EngineHost.MakePrefab(new GameObject("Enemy") { tag = "Enemy" });
        var enemyData = _enemy.AddComponent<SharedData>();
        // The kill values are 30 EXP, 10 score and a Coin item, while _maxLife stays at the
        // SharedData default of 100.
        enemyData._root = _enemy; enemyData._deathEXP = 30; enemyData._deathScore = 10; enemyData._itemType = "Coin";
        var enemyLife = _enemy.AddComponent<NetworkAILifeController>();
        enemyLife._data = enemyData; enemyLife._view = _enemy.AddComponent<PhotonView>();
        enemyLife._root = _enemy; enemyLife._nav = _enemy.AddComponent<NavMeshAgent>();
        _enemy.AddComponent<SphereCollider>();
        var spawner = new GameObject("EnemySpawner").AddComponent<NetworkAIPlayerSpawner>();
        var enemyPoint = new GameObject("EnemyPoint");
        enemyPoint.transform.position = new Vector3(0, 0, 6);
        spawner._enemy = _enemy;
        spawner._spawnPoints = new List<Transform> { enemyPoint.transform };

        // The start menu and its spawn root with one spawn point.
        var spawnRoot = new GameObject("SpawnRoot");
        new GameObject("SpawnPoint").transform.SetParent(spawnRoot.transform);
        _menu = new GameObject("StartMenu").AddComponent<StartMenuController>();
        _menu._playMenu = new GameObject("PlayMenu");
        _menu._charPanel = new GameObject("CharacterPanel");
        _menu._nameInput = new GameObject("NameInput").AddComponent<InputField>();
        _menu._nameInputInfo = new GameObject("NameInfo").AddComponent<Text>();
        // The archer prefab is the only selectable character.
        _menu._chars = new List<GameObject> { _archer };
        _menu._spawnRoot = spawnRoot;
        _menu._spawnLocations = new List<Transform>();
    }
}
