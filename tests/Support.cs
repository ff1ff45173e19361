using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static UnityEngine.EngineHost;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on a fresh scene, Messenger, lobby and PlayerPrefs.</summary>
public abstract class EngineTest
{
	protected ArenaScene m_scene;

	protected EngineTest()
	{
		Reset();
		PlayerPrefs.DeleteAll();
		UnityEngine.Random.InitState(1);
		Probe.s_seen.Clear();
	}

	/// <summary>Loads the example's scene, then the player types a name and picks the character.</summary>
	protected void Play(bool offline = true, string name = "Tester")
	{
		m_scene = ArenaScene.Load(offline);
		Frame();
		m_scene._menu._nameInput.text = name;
		m_scene._menu.OnCharButtonDown();
	}

	/// <summary>Plays and waits for the spawned avatar.</summary>
	protected GameObject Spawn(bool offline = true, Action<ArenaScene> prepare = null)
	{
		GameObject avatar = null;
		Messenger.AddListener<Hashtable>("CharacterSpawnNotifcation", d => avatar = (GameObject)d["CharacterKey"]);
		Play(offline);
		prepare?.Invoke(m_scene);
		Run(2.1f);
		return avatar;
	}

	protected static GameObject Make(string name, Vector3 position = default, GameObject parent = null)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = position;
		return go;
	}

	/// <summary>A target whose life is on its root, as an enemy's or a player's is.</summary>
	protected static T Target<T>(string tag, Vector3 position, int layer = 0, bool player = false) where T : SharedData
	{
		var go = Make("Target", position);
		go.tag = tag;
		go.layer = layer;
		var data = go.AddComponent<T>();
		data._root = go;
		var life = player ? go.AddComponent<PlayerLifeController>() : (NetworkLifeController)go.AddComponent<NetworkEnemyLifeController>();
		life._data = data;
		life._root = go;
		life._view = go.AddComponent<PhotonView>();
		life._rigid = go.AddComponent<Rigidbody>();
		go.AddComponent<SphereCollider>();
		return data;
	}

	protected static GameObject Prefab(string name) => MakePrefab(new GameObject(name));

	protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f) =>
		Assert.True(Vector3.Distance(expected, actual) <= tolerance, $"expected {expected}, got {actual}");
}

/// <summary>Records the messages that reach the object it is on.</summary>
public class Probe : MonoBehaviour
{
	public static readonly List<(string message, GameObject obj)> s_seen = new List<(string, GameObject)>();
	public static List<GameObject> Seen(string message) => s_seen.Where(s => s.message == message).Select(s => s.obj).ToList();
	void OnWeaponInit() => s_seen.Add(("OnWeaponInit", gameObject));
}
