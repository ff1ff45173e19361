/*
 * Checks the path from the menu into the network. A typed name is saved to PlayerPrefs, and
 * selecting a character connects, creates a room and spawns the avatar. The resume, restart,
 * disconnect and reconnect paths are driven by Messenger notifications and PhotonNetwork state.
 * GameManager's game state and the menu panels are checked at each step.
 */
using System.Collections;
using UnityEngine;
using Xunit;
using static UnityEngine.EngineHost;
using static Constants;

public class MenuAndNetworkTests : EngineTest
{
	// Player name
	[Fact]
	public void ATypedNameIsSavedAndPutBackAndAnEmptyOneBecomesAnonymousAndDeletesTheKey()
	{
		// The spaces around the name are trimmed before it is saved.
		Play(name: " Robin ");
		Assert.Equal("Robin", PlayerPrefs.GetString("PlayerNameKey"));
		Reset();
		// After Reset, the saved name is put back into the input on the next frame.
		m_scene = ArenaScene.Load(true);
		Frame();
		Assert.Equal("Robin", m_scene._menu._nameInput.text);
		// A whitespace-only name becomes Guest plus a four-digit number from 1000 to 9999, which
		// is used as the network name. The saved name is cleared at the same time.
		m_scene._menu._nameInput.text = "   ";
		m_scene._menu.OnCharButtonDown();
		var text = m_scene._menu._nameInput.text;
		Assert.StartsWith("Guest", text);
		Assert.InRange(int.Parse(text.Substring(5)), 1000, 9999);
		Assert.Equal(text, PhotonNetwork.playerName);
		Assert.Equal("", PlayerPrefs.GetString("PlayerNameKey"));
	}

	// Join and spawn
	[Fact]
	public void SelectionStartsTheNetworkCreatesARoomAndSpawnsTheCharacter()
	{
		GameObject avatar = null, left = null;
		int spawns = 0;
		Messenger.AddListener<Hashtable>("CharacterSpawnNotifcation", d => { spawns++; avatar = (GameObject)d["CharacterKey"]; });
		LoadScene(() =>
		{
			var swords = Make("Swords").AddComponent<PlayButtonAnimationController>();
			swords._leftSword = left = Make("Left");
			swords._rightSword = Make("Right");
			left.transform.rotation = Quaternion.Euler(swords._defaultLRot);
		});
		Play(offline: false);
		// At 1.9 s the sword animation has reached upright but no room has been joined yet. By 2.1
		// s one room exists, this client is in it, and one avatar has spawned at the origin.
		Run(1.9f);
		Near(Vector3.up, left.transform.rotation * Vector3.up);
		Assert.False(PhotonNetwork.inRoom);

		Run(0.2f);
		Assert.True(PhotonNetwork.inRoom);
		Assert.Same(PhotonNetwork.room, Assert.Single(PhotonNetwork.serverRooms));
		Assert.Equal(1, spawns);
		Assert.Equal(TeamSide.Player, avatar.GetComponent<PlayerData>()._team);
		Near(Vector3.zero, avatar.transform.position);
		Assert.False(m_scene._menu._playMenu.activeSelf);
		Assert.False(m_scene._menu._charPanel.activeSelf);
		Assert.Equal(GameState.GamePlay, GameManager.instance._gameState);
		Run(0.5f);
		// Half a second later the left sword has turned 45 degrees about z.
		Near(Quaternion.Euler(0, 0, 45) * Vector3.up, left.transform.rotation * Vector3.up);
	}

	// Leave, resume, reconnect
	[Fact]
	public void ResumeSpawnsAgainAndRestartLeavesTheRoom()
	{
		AttackUIController attackUI = null;
		LoadScene(() => (attackUI = Make("AttackUI").AddComponent<AttackUIController>())._ui = Make("UI"));
		var avatar = Spawn(offline: false);
		GameObject resumed = null;
		Messenger.AddListener<Hashtable>("CharacterSpawnNotifcation", d => resumed = (GameObject)d["CharacterKey"]);
		// Resume spawns a new avatar next to the old one rather than reusing it.
		Messenger.Broadcast("CharacterResumeNotification");
		Assert.NotNull(resumed);
		Assert.NotSame(avatar, resumed);

		attackUI.OnPlayButtonDown();
		bool left = false;
		Messenger.AddListener("NetworkSystemRoomLeftNotification", () => left = true);
		// Restart leaves the room, hides the attack UI, brings back both menu panels and returns
		// to character selection. Both avatars are destroyed a frame later.
		Messenger.Broadcast("CharacterRestartNotification");
		Assert.True(left);
		Assert.False(PhotonNetwork.inRoom);
		Assert.False(attackUI._ui.activeSelf);
		Assert.True(m_scene._menu._playMenu.activeSelf && m_scene._menu._charPanel.activeSelf);
		Assert.Equal(GameState.CharacterSelection, GameManager.instance._gameState);
		Frame();
		Assert.True(avatar == null && resumed == null);
	}

	[Fact]
	public void DisconnectGoesOfflineAndReconnectsAfterTheDelay()
	{
		m_scene = ArenaScene.Load(false);
		Frame();
		GameManager.instance._gameState = GameState.GamePlay;
		// Disconnecting switches to offline mode and character selection at once. The switch back
		// online happens between 0.9 and 1.1 s later.
		PhotonNetwork.Disconnect();
		Assert.True(PhotonNetwork.offlineMode);
		Assert.Equal(GameState.CharacterSelection, GameManager.instance._gameState);
		Run(0.9f);
		Assert.True(PhotonNetwork.offlineMode);
		Run(0.2f);
		Assert.False(PhotonNetwork.offlineMode);
		Assert.True(PhotonNetwork.connectedAndReady);
	}

	[Fact]
	public void InitWhileInARoomWaitsUntilTheRoomIsLeft()
	{
		Spawn(offline: true);
		GameManager.instance._isOffline = false;
		// While it is still in the offline room, InitNetwork stays offline even after 1.5 s. It
		// goes online only within a second of leaving the room.
		GameObject.Find("NetworkManager").SendMessage("InitNetwork");
		Run(1.5f);
		Assert.True(PhotonNetwork.offlineMode);
		PhotonNetwork.LeaveRoom();
		Run(1f);
		Assert.False(PhotonNetwork.offlineMode);
	}
}
