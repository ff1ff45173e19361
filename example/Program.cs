// Does the engine's part for the game: builds the scene's objects with their inspector values,
// then runs frames while it plays the user's part (name, character button, axes, Fire1).
// Usage: dotnet run --project example -- [name] [--offline]
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

bool offline = args.Contains("--offline");
string typedName = args.FirstOrDefault(a => a != "--offline");
GameObject avatar = null;
bool enemyDead = false;

var scene = ArenaScene.Load(offline);
var menu = scene._menu;

Messenger.AddListener<Hashtable>("CharacterSpawnNotifcation", d => avatar = (GameObject)d["CharacterKey"]);
Messenger.AddListener<Hashtable>("DamageAppliedNotification", d =>
{
    var target = (GameObject)d["CharacterKey"];
    if (target.tag == "Enemy") Console.WriteLine($"hit: enemy took {d["DamageOutputKey"]}, life left {target.GetComponent<SharedData>()._currentLife}");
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
Console.WriteLine($"after moving: {avatar.transform.position}, facing {avatar.transform.forward}");
// A step up turns the archer toward the enemy.
Input.SetAxis("Vertical", 1);
EngineHost.Run(0.5f);
Input.SetAxis("Vertical", 0);
Console.WriteLine($"after turning: {avatar.transform.position}, facing {avatar.transform.forward}");

Input.SetButton("Fire1", true);
for (int i = 0; !enemyDead && i < 600; i++) EngineHost.Frame();
Input.SetButton("Fire1", false);
EngineHost.Frame();

Console.WriteLine($"score: {playerData._currentScore}");
avatar.GetComponent<NetworkPlayerDataInit>().SaveData();
return enemyDead ? 0 : 1;
