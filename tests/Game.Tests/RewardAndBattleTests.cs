using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CalviNor;
using CalviNor.UIAnimation;
using Evmevan;
using SampleClassLibrary;
using Spine;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class RewardJobTests : GameTest
{
	static T Off<T>(params Type[] with) where T : Component
	{
		var go = new GameObject(typeof(T).Name, with);
		go.SetActive(false);
		return go.AddComponent<T>();
	}

	static GameObject Popup<T>(string path) where T : SimplePopup =>
		EngineHost.Prefab(path, () => Wire(new GameObject(typeof(T).Name, typeof(ScrollRectPopupAnimation), typeof(T))));

	static Sprite Img() => Sprite.Create(null, new Rect(), Vector2.zero);

	[Fact]
	public void WelcomeGiftQueuesItsPopupAndCollectingGrantsSavesAndRemovesTheButton()
	{
		EngineHost.Prefab("Prefab/RewardButtons/DailyRewardButton", () => new GameObject("Gift", typeof(RectTransform), typeof(Button)));
		var icon = EngineHost.Prefab(null, () => Wire(new GameObject("Icon", typeof(RewardIcon))));
		EngineHost.SetField(Popup<SimpleRewardPopup>("Prefab/Popup/SimpleRewardPopup").GetComponent<SimpleRewardPopup>(), "rewardPrefab", icon);
		var manager = Spawn<PopupManager>();
		Spawn<ActionController>();
		var group = new GameObject("Group").transform;
		EngineHost.SetField(Spawn<MainUIController>(), "rewardGroup", group);
		GameSave.WelcomeGift = true;
		Spawn<Reward>();
		EngineHost.Frame();
		Assert.Equal(0, group.childCount);

		GameSave.WelcomeGift = false;
		var reward = Spawn<Reward>();
		Sprite bg = Img(), gem = Img();
		EngineHost.SetField(reward, "rewardName", "txt_max");
		EngineHost.SetField(reward, "description", "txt_reward");
		EngineHost.SetField(reward, "additionalDescription", "txt_level");
		EngineHost.SetField(reward, "background", bg);
		EngineHost.SetField(reward, "rewardItems", new[] { new Reward.RewardItem { icon = gem, currency = Currency.Gem, amount = 5 }, new Reward.RewardItem { currency = Currency.Coin, amount = 100 } });
		EngineHost.Frame();
		var button = group.GetComponentInChildren<Button>();
		long gems = 0;
		ActionController.OnPremiumCurrencyIncreased += g => gems += g;
		button.onClick.Invoke();
		var popup = (SimpleRewardPopup)manager.ActivePopup;
		Assert.Equal(("MAX", bg), (Get<Text>(popup, "titleText").text, Get<Image>(popup, "bgImage").sprite));
		var icons = Get<Transform>(popup, "rewardPanel").GetComponentsInChildren<RewardIcon>(true);
		Assert.Equal((2, gem, "5"), (icons.Length, Get<Image>(icons[0], "icon").sprite, Get<TextMeshProUGUI>(icons[0], "title").text));

		Get<Button>(popup, "collectButton").onClick.Invoke();
		EngineHost.Advance(0.5f);
		Assert.Equal((5L, 100.0, true, 5L), (GameSave.PremiumCurrency, GameSave.MainCurrency, GameSave.WelcomeGift, gems));
		Assert.True(button == null && !popup.gameObject.activeSelf);
		reward.ResetReward();
		Assert.False(GameSave.WelcomeGift);
	}

	List<DailyRewardCell> Days()
	{
		Spawn<DailyRewardHandler>();
		var cells = Enumerable.Range(0, 8).Select(i =>
		{
			var cell = Wire(new GameObject("Day", typeof(DailyRewardCell))).GetComponent<DailyRewardCell>();
			Get<TextMeshProUGUI>(cell, "dayText").gameObject.AddComponent<TMProLocalize>();
			Get<TextMeshProUGUI>(cell, "quantityText").gameObject.AddComponent<TMProLocalize>();
			return cell;
		}).ToList();
		EngineHost.SetField(Spawn<DailyRewardCellGroup>(), "cellList", cells);
		return cells;
	}

	static void Claimed(int streak, int daysAgo)
	{
		PlayerPrefs.SetInt("DailyRewardStreak", streak);
		PlayerPrefs.SetString("LastDailyRewardDate", DateTime.Today.AddDays(-daysAgo).ToString(CultureInfo.InvariantCulture));
		UnityEngine.Object.FindObjectOfType<DailyRewardCellGroup>().UpdateCells();
	}

	static string Show(DailyRewardCell c) => string.Join("|", Get<TextMeshProUGUI>(c, "dayText").text, Get<TextMeshProUGUI>(c, "quantityText").text,
		Get<Text>(c, "status").gameObject.activeSelf ? Get<Text>(c, "status").text : "", Get<Image>(c, "lockBG").gameObject.activeSelf ? "locked" : "");

	[Fact]
	public void DailyCellsShowEachDayAroundTodayAndLockThePast()
	{
		var cells = Days();
		Claimed(2, 1);
		Assert.Equal(new[] { "Day 1|100 coins||locked", "Day 2|+25% DPS||locked", "Day 3|5 gems|Today|", "Day 4|500 coins|Tomorrow|", "Day 5|+50% DPS||", "|||locked" },
			cells.Take(5).Append(cells[7]).Select(Show));
		Assert.Equal("day_3", Get<Image>(cells[2], "rewardIcon").sprite.name);
	}

	[Fact]
	public void TheStreakMovesTodayOnAfterAClaimStartsOverAfterAMissedDayAndGrowsEachRound()
	{
		var cells = Days();
		Claimed(3, 0);
		Assert.Equal(new[] { "Today|locked", "Tomorrow|" }, cells.Skip(2).Take(2).Select(c => Show(c).Split('|', 3)[2]));
		Claimed(3, 2);
		Assert.Equal("Day 1|100 coins|Today|", Show(cells[0]));
		Claimed(7, 1);
		Assert.Equal(("Day 1|200 coins|Today|", "Day 7|2 key||"), (Show(cells[0]), Show(cells[6])));
	}

	[Fact]
	public void OfflinePopupCollectsAndOffersTheVideoOnlyWithAnAd()
	{
		var prefab = Popup<OfflinePopup>("Prefab/Popup/Offline");
		var video = Get<Button>(prefab.GetComponent<OfflinePopup>(), "freeVideoButton");
		Wire(video.gameObject.AddComponent<ImageSetter>().gameObject);
		var manager = Spawn<PopupManager>();
		var runs = new List<string>();
		Sprite icon = Img();
		var parameters = new Hashtable { [PopupProperty.Prefab] = prefab, [PopupProperty.Image] = icon, ["Name"] = "Gold", [PopupProperty.Description] = "While away",
			[PopupProperty.ConfirmButton] = new ButtonFormat("txt_max", () => runs.Add("double"), SpriteAlignment.BottomCenter, false, Vector3.zero),
			[PopupProperty.DismissButton] = new ButtonFormat("txt_reward", () => runs.Add("collect"), SpriteAlignment.BottomCenter, false, Vector3.zero) };
		SSAgent.Instance.HasVideoAd = false;
		var popup = (OfflinePopup)manager.ShowPopup(parameters);
		Assert.Equal((icon, "Gold", "While away", "<sprite=3> MAX", "Collect"), (Get<Image>(popup, "icon").sprite, Get<TextMeshProUGUI>(popup, "effectName").text,
			Get<Text>(popup, "description").text, Get<TextMeshProUGUI>(popup, "freeButtonDescrption").text, Get<TextMeshProUGUI>(popup, "collectButtonDescrption").text));
		video = Get<Button>(popup, "freeVideoButton");
		video.onClick.Invoke();
		Assert.False(video.interactable);
		Get<Button>(popup, "collectButton").onClick.Invoke();
		EngineHost.Advance(0.5f);
		Assert.Equal((false, "collect"), (popup.gameObject.activeSelf, string.Join(",", runs)));

		SSAgent.Instance.HasVideoAd = true;
		popup.Show();
		video.onClick.Invoke();
		SSAgent.Instance.HasVideoAd = false;
		Assert.True(video.interactable);
		Assert.Equal("collect,double", string.Join(",", runs));
	}

	[Fact]
	public void ArtifactIconsLockUntilOwnedAndTheDetailPageShowsTheLevelsEffects()
	{
		var iconView = Wire(Spawn<ArtifactIcon>().gameObject).GetComponent<ArtifactIcon>();
		var lockImage = Get<GameObject>(iconView, "lockImage");
		lockImage.SetActive(false);
		iconView.UpdateStatus();
		Assert.False(lockImage.activeSelf);
		iconView.SetIcon(DataCenter.ArtifactDataDic[5]);
		Assert.Equal(("frame_artifact_3", "icon_artifact_5", true), (Get<Image>(iconView, "frame").sprite.name, Get<Image>(iconView, "icon").sprite.name, lockImage.activeSelf));
		PlayerPrefs.SetInt("ArtifactLevel5", 2);
		iconView.UpdateStatus();
		Assert.False(lockImage.activeSelf);
		int clicks = 0;
		iconView.ButtonAction = new UnityEvent();
		iconView.ButtonAction.AddListener(() => clicks += ArtifactListPopup.SelectedArtifactId);
		iconView.OnClick();
		Assert.Equal(5, clicks);

		var page = Off<ArtifactListItemUpdate>();
		Wire(page.gameObject);
		page.gameObject.SetActive(true);
		string[] Page() => new[] { Get<Text>(page, "artifactName").text, Get<TextMeshProUGUI>(page, "lv").text, Get<Text>(page, "mainEffect").text,
			Get<Text>(page, "sideEffect").text, Get<Image>(page, "icon").sprite.name + (Get<Image>(page, "icon").color.Equals(Color.white) ? "" : " black") };
		Assert.Equal(new[] { "Wide Lens", "Lv. <#1A89FF>2</color>", "+0.2 weak point size", "+all damage 15%", "spin_artifact_5" }, Page());
		ArtifactListPopup.SelectedArtifactId = 1;
		page.UpdatePage();
		Assert.Equal(new[] { "Golden Idol", "Lv. <#1A89FF>1</color>", "+12.5% gold", "+all damage 10%", "spin_artifact_1 black" }, Page());
		ArtifactListPopup.SelectedArtifactId = -1;
		page.UpdatePage();
		Assert.Equal("Golden Idol", Page()[0]);
	}
}

public class BattleJobTests : GameTest
{
	static T Off<T>(params Type[] with) where T : Component
	{
		var go = new GameObject(typeof(T).Name, with);
		go.SetActive(false);
		return go.AddComponent<T>();
	}

	static int Levels() => Enumerable.Range(1, 20).Sum(GameSave.GetWeaponLevel);

	[Fact]
	public void WeaponListOpensOnEitherPageWithItsIconsOnceAndBackReturnsOrCloses()
	{
		var icon = EngineHost.Prefab(null, () => Wire(new GameObject("Icon", typeof(WeaponListIcon))));
		EngineHost.Prefab("Prefab/Popup/WeaponListPopup", () =>
		{
			var go = Wire(new GameObject("Weapons", typeof(ScrollRectPopupAnimation), typeof(WeaponListPopup)));
			var popup = go.GetComponent<WeaponListPopup>();
			EngineHost.SetField(popup, "iconPrefab", icon);
			EngineHost.SetField(popup, "pageAnimation", new[] { "Master", "Weapon" }.Select(n => new GameObject(n, typeof(UITweenFadeCrossAnimation)).GetComponent<UITweenFadeCrossAnimation>()).ToArray());
			return go;
		});
		var manager = Spawn<PopupManager>();
		for (int i = 1; i <= 20; i++) GameSave.SetWeaponLevel(i, i == 3 ? 2 : 1);
		Spawn<WeaponCell>().ShowWeaponListPopup();
		var popup = (WeaponListPopup)manager.ActivePopup;
		GameObject back = Get<GameObject>(popup, "backButton");
		var icons = Get<GridLayoutGroup>(popup, "weaponIconGroup").GetComponentsInChildren<WeaponListIcon>(true);
		string Texts() => string.Join("|", Get<TextMeshProUGUI>(popup, "damageDescText").text, Get<TextMeshProUGUI>(popup, "damageModifierText").text, Get<Text>(popup, "collectionLevelText").text);
		Assert.Equal("1 full sets|Heroes' DPS x600%|Every weapon to Lv.2", Texts());
		Assert.Equal((20, "weapon_3", "frame_weapon_1", "frame_weapon_0"), (icons.Length, Get<Image>(icons[2], "icon").sprite.name, Get<Image>(icons[2], "frame").sprite.name, Get<Image>(icons[3], "frame").sprite.name));
		Assert.False(back.activeSelf);
		popup.BackAction();
		EngineHost.Advance(0.5f);
		Assert.False(popup.gameObject.activeSelf);

		GameSave.SetWeaponLevel(5, 0);
		manager.AddPopupToQueueAndShow(new Hashtable { [PopupProperty.Prefab] = manager.GetPopupPrefab(PopupPrefab.WeaponListPopup), ["WeaponPage"] = false });
		Assert.Same(popup, manager.ActivePopup);
		EngineHost.Advance(0.5f);
		popup.ShowWeaponList();
		Assert.Equal((20, true, "Weapon upgrades"), (icons[0].transform.parent.childCount, back.activeSelf, popup.Title.text));
		Assert.Equal("0 full sets|Heroes' DPS x100%|Every weapon to Lv.1", Texts());
		Assert.True(Get<Image>(icons[4], "lockImage").gameObject.activeSelf);
		popup.BackAction();
		Assert.Equal((false, "Heroes", 1, true), (back.activeSelf, popup.Title.text, popup.Id, popup.gameObject.activeSelf));
		popup.BackAction();
		EngineHost.Advance(0.5f);
		Assert.False(popup.gameObject.activeSelf);
	}

	[Fact]
	public void WeaponSpinDrawsOnceShowsLightingThenResultAndWaitsForItsPopup()
	{
		Spawn<PopupManager>();
		var result = Off<WeaponSpinResultHandler>();
		var shown = Off<ProbePopup>(typeof(ScrollRectPopupAnimation));
		EngineHost.SetField(result, "resultPopup", shown);
		Wire(result.gameObject).SetActive(true);
		var spin = Wire(Spawn<WeaponSpinPopup>(typeof(ScrollRectPopupAnimation)).gameObject).GetComponent<WeaponSpinPopup>();
		int inits = 0;
		WeaponSpinPopup.OnSetInitAnimComplete += () => inits++;
		spin.StartSpin();
		Assert.Equal((3, false), (Levels(), Get<GameObject>(spin, "backButton").activeSelf));
		GameObject lighting = Get<GameObject>(result, "lighting");
		lighting.SetActive(false);
		EngineHost.Advance(1.05f);
		spin.StartSpin();
		Assert.Equal((true, 3), (lighting.activeSelf, Levels()));
		EngineHost.Advance(1.5f);
		Assert.Equal((false, 3, 1), (lighting.activeSelf, ((List<WeaponData>)shown.Parameters["Weapons"]).Count, inits));
		spin.StartSpin();
		shown.Close();
		EngineHost.Advance(0.5f);
		spin.StartSpin();
		Assert.Equal(6, Levels());
	}

	[Fact]
	public void DrawFollowsTheWeaponsWeights()
	{
		for (int i = 0; i < 1000; i++) WeaponListHandler.Instance.DrawWeapon();
		int Group(int rest) => Enumerable.Range(1, 20).Where(id => id % 4 == rest).Sum(GameSave.GetWeaponLevel);
		Assert.Equal(3000, Levels());
		Assert.InRange(Group(0), 1100, 1300);
		Assert.InRange(Group(3), 240, 360);
	}
}
