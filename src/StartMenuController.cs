/*
 * Runs the start menu. It shows the play menu and character panel, loads and stores the player
 * name, and after the character button announces the selection and asks the network system to
 * start two seconds later. When a room is ready or a character resumes, it spawns the chosen
 * character through Photon at a random child of _spawnRoot, assigns its team, broadcasts the spawn
 * and switches the game state to play. A restart leaves the room and returns to character
 * selection. Messenger listeners and the spawn-point list are set up in OnEnable and torn down in
 * OnDisable.
 */
using System.Collections;
using System.Collections.Generic;
using Lean;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class StartMenuController : MonoBehaviour
{
	public GameObject _playMenu;
	public List<GameObject> _chars;
	public GameObject _spawnRoot;
	public List<Transform> _spawnLocations;

	// Name Input
	public InputField _nameInput;
	public Text _nameInputInfo;
	public string _defaultName = "Anonymous player";
	public int _minNameChar = 4;
	public int _maxNameChar = 15;

	// Char
	public GameObject _charPanel;

	// Timer
	public float _timeToShowUIAfterCharacterDeath = 5f;

	public void OnNameInputEnd() 
	{
		Debug.Log("name: " + _nameInput.text);
		this.UpdateName();
	}

	public void OnCharButtonDown()
	{
		// UpdateName returns true in every path, so any name input, even an empty one, leads on to
		// selection.
		if (this.UpdateName()) 
		{
			Messenger.Broadcast("CharacterSelectionNotification");
			// Called by method name through Invoke, so renaming StartSystem stops the network
			// start without any compile error.
			Invoke("StartSystem", 2.0f);
		}
	}

	#region MonoBehavior Functions
	void Start()
	{
		_playMenu.SetActive(PhotonNetwork.connectedAndReady);
		// Runs the login-ready path once at start, which shows both panels and restores a saved
		// name.
		OnDBSystemReady();
	}

	void OnEnable()
	{
		// Spawn points are collected before the listeners are added, because a room-ready
		// notification spawns from that list.
		this.GetLocations();

		Messenger.AddListener("CharacterRestartNotification", OnCharRestart);
		Messenger.AddListener("CharacterResumeNotification", OnCharResume);
		Messenger.AddListener("GSLoginSuccessNotification", OnDBSystemReady);
		Messenger.AddListener("NetworkSystemRoomReadyNotification", OnNetworkSystemInRoom);
	}
		
	void OnDisable()
	{
		Messenger.RemoveListener("CharacterRestartNotification", OnCharRestart);
		Messenger.RemoveListener("CharacterResumeNotification", OnCharResume);
		Messenger.RemoveListener("GSLoginSuccessNotification", OnDBSystemReady);
		Messenger.RemoveListener("NetworkSystemRoomReadyNotification", OnNetworkSystemInRoom);

		// Empties the list so the next OnEnable rebuilds it without duplicates.
		this.ResetLocations();
	}

	#endregion MonoBehavior Functions

	#region Helper Functions
	void StartSystem()
	{
		Messenger.Broadcast("NetworkSystemStartNotification");
	}
		
	void ShowMenu()
	{
		_playMenu.SetActive(true);
	}

	void SpawnObj(GameObject objToSpawn, Constants.TeamSide teamSide)
	{
		// Set the position
		Transform spawnLocation = _spawnLocations[Random.Range(0, _spawnLocations.Count)];
		// Spawn object
		GameObject obj = PhotonNetwork.Instantiate(objToSpawn.name, spawnLocation.position, spawnLocation.rotation, 0);
		// Set Team
		SharedData shareData = obj.GetComponentInChildren<SharedData>();
		shareData._team = teamSide;

		// Broadcast notification
		Hashtable spawnObjHashtable = new Hashtable();
		spawnObjHashtable["CharacterKey"] = obj;
		// Listeners must subscribe to this exact event string and read the spawned object under
		// "CharacterKey".
		Messenger.Broadcast("CharacterSpawnNotifcation", spawnObjHashtable);
		// Hide stuff
		_playMenu.SetActive(false);
		_charPanel.SetActive(false);
		GameManager.instance._gameState = Constants.GameState.GamePlay;
	}

	void OnCharRestart()
	{
		Debug.Log("Leave room");
		PhotonNetwork.LeaveRoom();
		// The state goes back to character selection and both panels reappear, so the player can
		// pick again after leaving the room.
		GameManager.instance._gameState = Constants.GameState.CharacterSelection;
		_playMenu.SetActive(true);
		_charPanel.SetActive(true);
	}

	void OnCharResume()
	{
		this.OnNetworkSystemInRoom();
	}

	void OnDBSystemReady()
	{
		_playMenu.SetActive(true);
		_charPanel.SetActive(true);
		this.InitName();
	}

	void OnNetworkSystemInRoom()
	{
		Constants.TeamSide targetTeam = GameManager.instance._localTeam;
		// The character prefab comes from the index kept in GameManager, which must be within
		// _chars.
		GameObject charObj = _chars[GameManager.instance._currentCharacterIndex];
		
		SpawnObj(charObj, targetTeam);

		// Analytics
		Analytics.CustomEvent("ChooseAvatarUAE", new Dictionary<string, object>
		{
			{"AvatarName", charObj.name },
		});
	}

	bool UpdateName()
	{
		// Trimmed, so input made only of spaces counts as empty.
		var tempName = _nameInput.text.Trim();
		// Anonymouse
		if (tempName.Length == 0) 
		{
			// An empty name becomes the anonymous prefix plus a random number. It is written back
			// into the field, and the saved key is deleted, so the next launch starts with an
			// empty field.
			tempName = GameManager.instance._anonymousPreName + Random.Range(GameManager.instance._anonymousRandomRangeMin, 
														GameManager.instance._anonymouseRandomRangeMax);
			_nameInput.text = tempName;
			PlayerPrefs.DeleteKey("PlayerNameKey");
		}
		else 
		{
			// Save data
			PlayerPrefs.SetString("PlayerNameKey", tempName);
		}
			
		_nameInputInfo.text = string.Empty;
		// This name, entered or generated, is the name Photon reports for the local player.
		PhotonNetwork.playerName = tempName;

		return true;
	}

	void GetLocations()
	{
		if (_spawnRoot == null)
			return;
		// Clearing first keeps repeated enables from appending the same children twice.
		this.ResetLocations();
		for (int i = 0; i < _spawnRoot.transform.childCount; ++i)
		{
			_spawnLocations.Add(_spawnRoot.transform.GetChild(i));	
		}
	}

	void ResetLocations()
	{
		if (_spawnRoot == null)
			return;

		_spawnLocations.Clear();
	}

	void InitName()
	{
		// An empty stored value means no name was saved, and the field is left as it is.
		string playerName = PlayerPrefs.GetString("PlayerNameKey", string.Empty);
		if (playerName.Length == 0)
			return;
		_nameInput.text = playerName;
	}
	#endregion
}
