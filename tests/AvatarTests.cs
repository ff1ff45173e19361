/*
 * Checks how an avatar's PlayerData is filled and kept: it is loaded from PlayerPrefs and saved
 * back only by the owner's copy, given its id and name when instantiated, and dressed by the size,
 * skin and marker controllers. It also checks how buff pick-ups read their instantiation data.
 * Each test drives a real spawn through Spawn or PhotonNetwork.Instantiate rather than calling the
 * components on their own.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Constants;

public class AvatarTests : EngineTest
{
	// Saved progress
	[Fact]
	public void TheOwnerLoadsSavedProgressAndSaveDataRoundTripsEveryKey()
	{
		PlayerPrefs.SetInt("SkillLevelKey", 4);
		var data = Spawn(prepare: s => s._archer.GetComponent<PlayerData>()._careerType = CareerType.Crossbowman).GetComponent<PlayerData>();
		Assert.Equal((4, CareerType.Crossbowman, 100, true), (data._currentSkillLevel, data._careerType, data._currentLife, data._canAttack));
		// Every saved field except life and player level gets a distinct value (1, 2, 3, ...), so
		// a key written to or read from the wrong field shows up as a mismatch after the reload.
		var saved = typeof(PlayerData).GetFields().Where(f => f.Name.StartsWith("_current") && f.Name != "_currentLife" && f.Name != "_currentPlayerLevel").ToList();
		for (int i = 0; i < saved.Count; i++) saved[i].SetValue(data, i + 1);
		data.GetComponent<NetworkPlayerDataInit>().SaveData();
		// Reset clears the scene but keeps PlayerPrefs, so the second Spawn can only match these
		// values by loading what SaveData wrote. No prepare step sets the career this time, so the
		// career must come back the same way.
		EngineHost.Reset();
		var loaded = Spawn().GetComponent<PlayerData>();
		Assert.All(saved, f => Assert.Equal(f.GetValue(data), f.GetValue(loaded)));
		Assert.Equal(CareerType.Crossbowman, loaded._careerType);
	}

	[Fact]
	public void AnotherPlayersCopyNeitherLoadsNorSaves()
	{
		var avatar = Spawn();
		var data = avatar.GetComponent<PlayerData>();
		// Handing the view to another player makes this a remote copy. SaveData must then leave
		// the key at its default 0, and the re-enable below must not pick up the 2 stored
		// meanwhile.
		avatar.GetComponent<PhotonView>().owner = new PhotonPlayer();
		data._currentSkillLevel = 6;
		avatar.GetComponent<NetworkPlayerDataInit>().SaveData();
		Assert.Equal(0, PlayerPrefs.GetInt("SkillLevelKey"));
		PlayerPrefs.SetInt("SkillLevelKey", 2);
		avatar.SetActive(false);
		avatar.SetActive(true);
		Assert.Equal(6, data._currentSkillLevel);
	}

	// Avatar level looks
	[Fact]
	public void InstantiationSetsIdAndNameAndStartsSizeSkinAndMarker()
	{
		PlayerPrefs.SetInt("SkillLevelKey", 9);
		var gold = new Material();
		var avatar = Spawn(prepare: s =>
		{
			var a = s._archer;
			var data = a.GetComponent<PlayerData>();
			var size = a.AddComponent<AvatarSizeLevelController>();
			size._root = a;
			size._data = data;
			// The ratio is picked by player level. The fresh avatar gets 0.5, and after OnLevelUp
			// a level of 7, past the two entries, still yields 2.
			size._sizeRatioList = new List<float> { 0.5f, 2 };
			var skin = a.AddComponent<AvatarSkinLevelController>();
			skin._renderer = a.AddComponent<Renderer>();
			skin._data = data;
			skin._materials = new List<Material> { gold };
			skin._careers = new List<CareerType> { CareerType.Archer };
			var marker = a.AddComponent<OffScreenIndicator>();
			marker._data = data;
			marker._ui = Make("Marker", parent: a);
			marker._nameText = marker._ui.AddComponent<Text>();
		});
		var d = avatar.GetComponent<PlayerData>();
		Assert.Equal((PhotonNetwork.player.UserId, "Tester"), (d._networkID, d._nickname));
		Near(Vector3.one * 0.5f, avatar.transform.localScale);
		// The skin and the marker's name are checked only after a frame, while the size is already
		// set straight after the spawn.
		EngineHost.Run(1);
		Assert.Same(gold, avatar.GetComponent<Renderer>().material);
		Assert.Equal("Tester", avatar.GetComponent<OffScreenIndicator>()._nameText.text);
		d._currentPlayerLevel = 7;
		avatar.GetComponent<AvatarSizeLevelController>().OnLevelUp();
		Near(Vector3.one * 2, avatar.transform.localScale);
	}

	// Buff pick-up data
	[Fact]
	public void InstantiationDataSetsTheItemAndOnlyRaisesTheExp()
	{
		var buff = Prefab("Buff");
		var init = buff.AddComponent<NetworkBuffInit>();
		init._data = buff.AddComponent<WeaponData>();
		init._data._deathEXP = 80;
		init._view = buff.AddComponent<PhotonView>();
		// Instantiation data is (exp, item type). The prefab's own 80 is the baseline that each
		// new instance starts from.
		WeaponData Buff(params object[] data) => PhotonNetwork.Instantiate("Buff", Vector3.zero, Quaternion.identity, 0, data).GetComponent<WeaponData>();
		var low = Buff(50, "Shield");
		var high = Buff(120, "Speed");
		// 50 is below 80 and leaves 80, 120 raises it, and a lone 200 with no item type is not
		// applied at all.
		Assert.Equal((80, "Shield"), (low.DeathEXP, low._itemType));
		Assert.Equal((120, "Speed"), (high.DeathEXP, high._itemType));
		Assert.Equal(80, Buff(200).DeathEXP);
	}
}
