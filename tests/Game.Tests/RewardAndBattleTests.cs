/*
 * Tests for reward popups, daily-reward streaks, the offline popup and artifact views, and for
 * weapon lists, weapon spins, bingo prizes, power-up intros, weak points and currency animations.
 * Each test builds only the components it needs with Spawn, Off, Wire and EngineHost.Prefab, sets
 * private fields through Set, then drives frames and time and compares visible texts, sprites and
 * active flags. Progress is kept in GameSave and PlayerPrefs, so tests seed those stores directly,
 * for example weapon levels, artifact levels and the daily streak, before calling the update
 * methods.
 */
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
using static RewardJobTests;

public class RewardJobTests : GameTest
{
	/// <summary>
	/// Checks the object's own active flag, not whether it is active in the hierarchy.
	/// </summary>
	internal static bool On(Component c) => c.gameObject.activeSelf;

	/// <summary>
	/// A sprite with no texture and an empty rect. Each call gives a distinct object, so a test can
	/// assert which sprite ended up on an Image.
	/// </summary>
	static Sprite Img() => Sprite.Create(null, new Rect(), Vector2.zero);

	[Fact]
	public void WelcomeGiftPopupGrantsSavesAndRemovesTheButton()
	{
		// Registers the button prefab that Reward adds under the main UI's reward group.
		EngineHost.Prefab("Prefab/RewardButtons/DailyRewardButton", () => new GameObject("Gift", typeof(RectTransform), typeof(Button)));
		var icon = EngineHost.Prefab(null, () => Wire(new GameObject("Icon", typeof(RewardIcon))));
		Set(View<SimpleRewardPopup>("SimpleRewardPopup").GetComponent<SimpleRewardPopup>(), "rewardPrefab", icon);
		var manager = Spawn<PopupManager>();
		Spawn<ActionController>();
		var group = new GameObject("Group").transform;
		Set(Spawn<MainUIController>(), "rewardGroup", group);
		// With the gift already claimed, a new Reward adds no button to the group.
		GameSave.WelcomeGift = true;
		Spawn<Reward>();
		EngineHost.Frame();
		Assert.Equal(0, group.childCount);

		GameSave.WelcomeGift = false;
		var reward = Spawn<Reward>();
		Sprite bg = Img(), gem = Img();
		Set(reward, "rewardName", "txt_max");
		Set(reward, "description", "txt_time_return");
		Set(reward, "additionalDescription", "txt_level");
		Set(reward, "background", bg);
		// Two items: 5 gems with a sprite, and 100 coins without one. The popup must list both,
		// the gem first with amount text "5".
		Set(reward, "rewardItems", new[] { new Reward.RewardItem { icon = gem, currency = Currency.Gem, amount = 5 }, new Reward.RewardItem { currency = Currency.Coin, amount = 100 } });
		EngineHost.Frame();
		var button = group.GetComponentInChildren<Button>();
		long gems = 0;
		ActionController.OnPremiumCurrencyIncreased += g => gems += g;
		button.onClick.Invoke();
		var popup = (SimpleRewardPopup)manager.ActivePopup;
		Assert.Equal(("MAX", bg), (Get<Text>(popup, "titleText").text, Get<Image>(popup, "bgImage").sprite));
		Assert.Contains(">App name<", Get<TextMeshProUGUI>(popup, "descriptionText").text);
		var icons = Get<Transform>(popup, "rewardPanel").GetComponentsInChildren<RewardIcon>(true);
		Assert.Equal((2, gem, "5"), (icons.Length, Get<Image>(icons[0], "icon").sprite, Get<TextMeshProUGUI>(icons[0], "title").text));

		Get<Button>(popup, "collectButton").onClick.Invoke();
		EngineHost.Advance(0.5f);
		// Collecting adds 5 premium and 100 main currency, marks the gift as claimed and raises
		// the premium event with 5.
		Assert.Equal((5L, 100.0, true, 5L), (GameSave.PremiumCurrency, GameSave.MainCurrency, GameSave.WelcomeGift, gems));
		// The button is destroyed (Unity's == reports it as null) and the popup is hidden.
		Assert.True(button == null && !On(popup));
		// ResetReward clears the saved flag, so the gift can be offered again.
		reward.ResetReward();
		Assert.False(GameSave.WelcomeGift);
	}

	/// <summary>
	/// Builds a handler, eight cells with localizable day and quantity texts, and a cell group that
	/// owns them. The cells are returned in display order.
	/// </summary>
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
		Set(Spawn<DailyRewardCellGroup>(), "cellList", cells);
		return cells;
	}

	/// <summary>
	/// Seeds the saved streak and the date of the last claim (daysAgo days before today, in
	/// invariant format), then asks the group to redraw every cell.
	/// </summary>
	static void Claimed(int streak, int daysAgo)
	{
		PlayerPrefs.SetInt("DailyRewardStreak", streak);
		PlayerPrefs.SetString("LastDailyRewardDate", DateTime.Today.AddDays(-daysAgo).ToString(CultureInfo.InvariantCulture));
		UnityEngine.Object.FindObjectOfType<DailyRewardCellGroup>().UpdateCells();
	}

	/// <summary>
	/// Formats a cell as day|quantity|status|lock. Status is included only when its object is
	/// active, and "locked" only when the lock background is active.
	/// </summary>
	static string Show(DailyRewardCell c) => string.Join("|", Get<TextMeshProUGUI>(c, "dayText").text, Get<TextMeshProUGUI>(c, "quantityText").text,
		On(Get<Text>(c, "status")) ? Get<Text>(c, "status").text : "", On(Get<Image>(c, "lockBG")) ? "locked" : "");

	[Fact]
	public void StreakMovesOnAfterAClaimRestartsAfterAMissedDayAndGrows()
	{
		var cells = Days();
		Claimed(3, 0);
		// Streak 3 claimed today: Day 3 shows as Today, Day 4 as Tomorrow without a lock, and the
		// eighth cell stays blank and locked.
		Assert.Equal(new[] { "Day 2|+25% DPS||locked", "Day 3|5 gems|Today|locked", "Day 4|500 coins|Tomorrow|", "|||locked" }, cells.Skip(1).Take(3).Append(cells[7]).Select(Show));
		Assert.Equal("day_3", Get<Image>(cells[2], "rewardIcon").sprite.name);
		// Two days since the last claim breaks the streak, so Day 1 with 100 coins is offered
		// today.
		Claimed(3, 2);
		Assert.Equal("Day 1|100 coins|Today|", Show(cells[0]));
		// After a full week, claimed yesterday, the next cycle starts at Day 1 with doubled
		// rewards: 200 coins, and 2 keys on Day 7.
		Claimed(7, 1);
		Assert.Equal(("Day 1|200 coins|Today|", "Day 7|2 key||"), (Show(cells[0]), Show(cells[6])));
		// Streak 6 claimed yesterday: Day 7 is today with 1 key, and Day 1 is shown for tomorrow
		// at the first-cycle amount, 100 coins.
		Claimed(6, 1);
		Assert.Equal(("Day 1|100 coins|Tomorrow|locked", "Day 7|1 key|Today|"), (Show(cells[0]), Show(cells[6])));
		Claimed(7, 0);
		Assert.Equal(("Day 1|200 coins|Tomorrow|", "Day 7|2 key|Today|"), (Show(cells[0]), Show(cells[6])));
	}

	[Fact]
	public void OfflinePopupCollectsAndPlaysVideoOnlyWithAnAd()
	{
		var prefab = View<OfflinePopup>("Offline");
		var video = Get<Button>(prefab.GetComponent<OfflinePopup>(), "freeVideoButton");
		Wire(video.gameObject.AddComponent<ImageSetter>().gameObject);
		var manager = Spawn<PopupManager>();
		var runs = new List<string>();
		Sprite icon = Img();
		// Confirm is wired to the video "double" action and dismiss to "collect". The popup shows
		// the button keys as "<sprite=3> MAX" and "Collect".
		var parameters = new Hashtable { [PopupProperty.Prefab] = prefab, [PopupProperty.Image] = icon, ["Name"] = "Gold", [PopupProperty.Description] = "While away",
			[PopupProperty.ConfirmButton] = new ButtonFormat("txt_max", () => runs.Add("double"), SpriteAlignment.BottomCenter, false, Vector3.zero),
			[PopupProperty.DismissButton] = new ButtonFormat("txt_reward", () => runs.Add("collect"), SpriteAlignment.BottomCenter, false, Vector3.zero) };
		SSAgent.Instance.HasVideoAd = false;
		var popup = (OfflinePopup)manager.ShowPopup(parameters);
		Assert.Equal((icon, "Gold", "While away", "<sprite=3> MAX", "Collect"), (Get<Image>(popup, "icon").sprite, Get<TextMeshProUGUI>(popup, "effectName").text,
			Get<Text>(popup, "description").text, Get<TextMeshProUGUI>(popup, "freeButtonDescrption").text, Get<TextMeshProUGUI>(popup, "collectButtonDescrption").text));
		video = Get<Button>(popup, "freeVideoButton");
		// Without a video ad, the video button disables itself and the double action does not run.
		video.onClick.Invoke();
		Assert.False(video.interactable);
		Get<Button>(popup, "collectButton").onClick.Invoke();
		EngineHost.Advance(0.5f);
		Assert.Equal((false, "collect"), (On(popup), string.Join(",", runs)));

		SSAgent.Instance.HasVideoAd = true;
		popup.Show();
		// With an ad available, the double action runs and the button stays interactable, so the
		// log reads "collect,double".
		video.onClick.Invoke();
		SSAgent.Instance.HasVideoAd = false;
		Assert.True(video.interactable);
		Assert.Equal("collect,double", string.Join(",", runs));
	}

	[Fact]
	public void ArtifactIconsLockUntilOwnedAndDetailShowsEffects()
	{
		var iconView = Wire(Spawn<ArtifactIcon>().gameObject).GetComponent<ArtifactIcon>();
		var lockImage = Get<GameObject>(iconView, "lockImage");
		lockImage.SetActive(false);
		// Before SetIcon assigns an artifact, UpdateStatus leaves the lock image as it was.
		iconView.UpdateStatus();
		Assert.False(lockImage.activeSelf);
		// Artifact 5 gets frame 3 and its own icon, and stays locked while its saved level is 0.
		iconView.SetIcon(DataCenter.ArtifactDataDic[5]);
		Assert.Equal(("frame_artifact_3", "icon_artifact_5", true), (Get<Image>(iconView, "frame").sprite.name, Get<Image>(iconView, "icon").sprite.name, lockImage.activeSelf));
		// The icon reads ownership from the "ArtifactLevel5" pref, so level 2 unlocks it.
		PlayerPrefs.SetInt("ArtifactLevel5", 2);
		iconView.UpdateStatus();
		Assert.False(lockImage.activeSelf);
		int clicks = 0;
		iconView.ButtonAction = new UnityEvent();
		iconView.ButtonAction.AddListener(() => clicks += ArtifactListPopup.SelectedArtifactId);
		// OnClick stores the icon's id in ArtifactListPopup.SelectedArtifactId before invoking the
		// action, so the listener reads 5.
		iconView.OnClick();
		Assert.Equal(5, clicks);

		var page = Off<ArtifactListItemUpdate>();
		Wire(page.gameObject);
		page.gameObject.SetActive(true);
		string[] Page() => new[] { Get<Text>(page, "artifactName").text, Get<Text>(page, "story").text, Get<TextMeshProUGUI>(page, "lv").text, Get<Text>(page, "mainEffect").text,
			Get<Text>(page, "sideEffect").text, Get<Image>(page, "icon").sprite.name + (Get<Image>(page, "icon").color.Equals(Color.white) ? "" : " black") };
		// The page starts on the selected artifact 5 at saved level 2, with main and side effects
		// and its spin sprite.
		Assert.Equal(new[] { "Wide Lens", "Story 5", "Lv. <#1A89FF>2</color>", "+0.2 weak point size", "+all damage 15%", "spin_artifact_5" }, Page());
		ArtifactListPopup.SelectedArtifactId = 1;
		page.UpdatePage();
		// Artifact 1 has no saved level: the page shows "Lv. 1" and tints the icon black.
		Assert.Equal(new[] { "Golden Idol", "Story 1", "Lv. <#1A89FF>1</color>", "+12.5% gold", "+all damage 10%", "spin_artifact_1 black" }, Page());
		ArtifactListPopup.SelectedArtifactId = -1;
		// An id of −1 makes the page show Golden Idol, the same artifact as id 1.
		page.UpdatePage();
		Assert.Equal("Golden Idol", Page()[0]);
	}
}

public class BattleJobTests : GameTest
{

	/// <summary>
	/// Sums the saved levels of weapons 1 to 20, so a spin or draw can be counted by how much the
	/// total grows.
	/// </summary>
	static int Levels() => Enumerable.Range(1, 20).Sum(GameSave.GetWeaponLevel);

	[Fact]
	public void WeaponListOpensOnEitherPageAndBackReturnsOrCloses()
	{
		var icon = EngineHost.Prefab(null, () => Wire(new GameObject("Icon", typeof(WeaponListIcon))));
		EngineHost.Prefab("Prefab/Popup/WeaponListPopup", () =>
		{
			var go = Wire(new GameObject("Weapons", typeof(ScrollRectPopupAnimation), typeof(WeaponListPopup)));
			var popup = go.GetComponent<WeaponListPopup>();
			Set(popup, "iconPrefab", icon);
			// The popup switches between a master page and a weapon page through these two fade
			// animations.
			Set(popup, "pageAnimation", new[] { "Master", "Weapon" }.Select(n => new GameObject(n, typeof(UITweenFadeCrossAnimation)).GetComponent<UITweenFadeCrossAnimation>()).ToArray());
			return go;
		});
		var manager = Spawn<PopupManager>();
		// Every weapon is at level 1 except weapon 3 at level 2. The header then reads 1 full set,
		// DPS ×600%, next goal Lv.2.
		for (int i = 1; i <= 20; i++) GameSave.SetWeaponLevel(i, i == 3 ? 2 : 1);
		Spawn<WeaponCell>().ShowWeaponListPopup();
		var popup = (WeaponListPopup)manager.ActivePopup;
		GameObject back = Get<GameObject>(popup, "backButton");
		var icons = Get<GridLayoutGroup>(popup, "weaponIconGroup").GetComponentsInChildren<WeaponListIcon>(true);
		string Texts() => string.Join("|", Get<TextMeshProUGUI>(popup, "damageDescText").text, Get<TextMeshProUGUI>(popup, "damageModifierText").text, Get<Text>(popup, "collectionLevelText").text);
		Assert.Equal("1 full sets|Heroes' DPS x600%|Every weapon to Lv.2", Texts());
		// icons[2] is weapon 3, and its frame differs from that of icons[3], a level-1 weapon.
		Assert.Equal((20, "weapon_3", "frame_weapon_1", "frame_weapon_0"), (icons.Length, Get<Image>(icons[2], "icon").sprite.name, Get<Image>(icons[2], "frame").sprite.name, Get<Image>(icons[3], "frame").sprite.name));
		// The back button is hidden on the master page, so BackAction closes the popup.
		Assert.False(back.activeSelf);
		popup.BackAction();
		EngineHost.Advance(0.5f);
		Assert.False(On(popup));

		// Weapon 5 at level 0 drops the full sets to 0 and the DPS to ×100%, and locks icons[4]
		// with level text "0".
		GameSave.SetWeaponLevel(5, 0);
		manager.AddPopupToQueueAndShow(new Hashtable { [PopupProperty.Prefab] = manager.GetPopupPrefab(PopupPrefab.WeaponListPopup), ["WeaponPage"] = false });
		// Opening again reuses the same popup instance.
		Assert.Same(popup, manager.ActivePopup);
		EngineHost.Advance(0.5f);
		popup.ShowWeaponList();
		// ShowWeaponList does not duplicate the icons: the grid still has 20 children.
		Assert.Equal((20, true, "Weapon upgrades"), (icons[0].transform.parent.childCount, back.activeSelf, popup.Title.text));
		Assert.Equal("0 full sets|Heroes' DPS x100%|Every weapon to Lv.1", Texts());
		Assert.Equal((true, "0"), (On(Get<Image>(icons[4], "lockImage")), Get<TextMeshProUGUI>(icons[4], "levelText").text));
		popup.BackAction();
		// Back from the weapon page returns to the master page ("Heroes", id 1) and keeps the
		// popup open. A second back closes it.
		Assert.Equal((false, "Heroes", 1, true), (back.activeSelf, popup.Title.text, popup.Id, On(popup)));
		popup.BackAction();
		EngineHost.Advance(0.5f);
		Assert.False(On(popup));
	}

	[Fact]
	public void WeaponSpinShowsLightingThenResultAndWaitsForIt()
	{
		Spawn<PopupManager>();
		var result = Off<WeaponSpinResultHandler>();
		var shown = Off<ProbePopup>(typeof(ScrollRectPopupAnimation));
		Set(result, "resultPopup", shown);
		Wire(result.gameObject).SetActive(true);
		var spin = Wire(Spawn<WeaponSpinPopup>(typeof(ScrollRectPopupAnimation)).gameObject).GetComponent<WeaponSpinPopup>();
		int inits = 0;
		WeaponSpinPopup.OnSetInitAnimComplete += () => inits++;
		// One spin adds 3 to the summed levels and hides the back button.
		spin.StartSpin();
		Assert.Equal((3, false), (Levels(), Get<GameObject>(spin, "backButton").activeSelf));
		GameObject lighting = Get<GameObject>(result, "lighting");
		lighting.SetActive(false);
		EngineHost.Advance(1.05f);
		// A second StartSpin during the 1.05 s after the first one adds nothing, while the
		// lighting effect is on.
		spin.StartSpin();
		Assert.Equal((true, 3), (lighting.activeSelf, Levels()));
		EngineHost.Advance(1.5f);
		// After another 1.5 s the lighting is off, the result popup has received the 3 drawn
		// weapons, and the init-animation event has fired once.
		Assert.Equal((false, 3, 1), (lighting.activeSelf, ((List<WeaponData>)shown.Parameters["Weapons"]).Count, inits));
		// Spinning while the result popup is open does nothing. After it closes, a spin adds
		// another 3, bringing the total to 6.
		spin.StartSpin();
		shown.Close();
		EngineHost.Advance(0.5f);
		spin.StartSpin();
		Assert.Equal(6, Levels());
	}

	[Fact]
	public void DrawFollowsTheWeaponsWeights()
	{
		// Each draw adds 3 to the summed levels, so 1000 draws give 3000.
		for (int i = 0; i < 1000; i++) WeaponListHandler.Instance.DrawWeapon();
		// Groups weapon ids by remainder mod 4. The expected ranges show that ids divisible by 4
		// receive far more levels than ids with remainder 3.
		int Group(int rest) => Enumerable.Range(1, 20).Where(id => id % 4 == rest).Sum(GameSave.GetWeaponLevel);
		Assert.Equal(3000, Levels());
		Assert.InRange(Group(0), 1100, 1300);
		Assert.InRange(Group(3), 240, 360);
	}

	[Fact]
	public void BingoPageBuildsCellsOnceAndRelocalizesThem()
	{
		EngineHost.Prefab("Prefab/BingoPrizeCell", () =>
		{
			var go = Wire(new GameObject("Prize", typeof(BingoPrizeCell)));
			Set(go.GetComponent<BingoPrizeCell>(), "prizes", new[] { 0, 1 }.Select(i =>
			{
				var p = Wire(new GameObject("P", typeof(PrizeReward)));
				p.transform.SetParent(go.transform);
				return p.GetComponent<PrizeReward>();
			}).ToArray());
			return go;
		});
		var page = Off<BingoPrizePage>();
		var content = new GameObject("Content").transform;
		Set(page, "content", content);
		page.gameObject.SetActive(true);
		// Enabling the page and running one frame builds the three prize cells from the
		// BingoPrizeCell prefab.
		EngineHost.Frame();
		var cells = content.GetComponentsInChildren<BingoPrizeCell>(true);
		string Row(BingoPrizeCell c) => Get<Text>(c, "description").text + "|" + Get<Text>(c, "condition").text;
		Assert.Equal(new[] { "First line|Complete 1 lines", "Three lines|Complete 3 lines", "Full card|Hit 25 numbers" }, cells.Select(Row));
		var prizes = Get<PrizeReward[]>(cells[1], "prizes");
		// The second prize of the first cell is inactive. The second cell shows 1 key in frame 2.
		Assert.Equal(("1", "icon_key", "frame_bingo_2", false), (Get<Text>(prizes[1], "amoutText").text, Get<Image>(prizes[1], "iconImage").sprite.name,
			Get<Image>(cells[1], "frame").sprite.name, On(Get<PrizeReward[]>(cells[0], "prizes")[1])));
		page.gameObject.SetActive(false);
		GameSave.Language = LanguageCode.Japanese;
		// Enabling the page again after a language change adds no cells (still 3) but rewrites
		// their texts, which now read "bingo_prize_1|bingo_condition_lines".
		page.gameObject.SetActive(true);
		EngineHost.Frame();
		Assert.Equal((3, "bingo_prize_1|bingo_condition_lines"), (content.childCount, Row(cells[0])));
	}

	[Fact]
	public void PowerUpIntrosPlayThenCallBackOrAreSkipped()
	{
		var clip = new AudioClip();
		var sound = ScriptableObject.CreateInstance<AudioEvent>();
		Set(sound, "clip", clip);
		SimplePowerUpIntro Intro(string name) => EngineHost.Prefab(null, () =>
		{
			var go = Wire(new GameObject(name, typeof(TextPowerUpIntro)));
			Set(go.GetComponent<TextPowerUpIntro>(), "introName", name);
			Set(go.GetComponent<TextPowerUpIntro>(), "audioEvent", sound);
			return go;
		}).GetComponent<SimplePowerUpIntro>();
		var c = Off<PowerUpIntroController>();
		// Two prefabs share the name "Speech", yet the controller creates only 2 clones, one for
		// each distinct name.
		Set(c, "powerUpIntroList", new[] { Intro("Speech"), Intro("Speech"), Intro("Flash") });
		c.gameObject.SetActive(true);
		EngineHost.Frame();
		var clones = c.GetComponentsInChildren<TextPowerUpIntro>(true);
		int runs = 0;
		// Playing sets the speech command as the text, shows the clone, plays its animation and
		// clip, and raises IsPlayingIntro.
		c.PlayPowerUpIntro(new ActiveSkillData { PowerUpIntro = "Speech", SpeechCommand = "Go!" }, () => runs++);
		var speech = clones[0];
		Assert.Equal((2, "Go!", true, true, clip, true), (clones.Length, Get<TextMeshProUGUI>(speech, "text").text, On(speech),
			speech.GetComponent<Animation>().isPlaying, speech.GetComponent<AudioSource>().clip, c.IsPlayingIntro));
		EngineHost.Frame();
		Assert.Equal(0, runs);
		// The callback waits until PlayComplete. One frame later it has run once and the clone is
		// hidden.
		speech.PlayComplete();
		EngineHost.Frame();
		Assert.Equal((1, false, false), (runs, c.IsPlayingIntro, On(speech)));
		// An unknown intro name logs "powerup intro does not exists". With a trigger chance of 0
		// no intro plays. Both calls still run the callback, which brings the count to 3.
		c.PlayPowerUpIntro(new ActiveSkillData { PowerUpIntro = "None" }, () => runs++);
		Assert.Contains(EngineHost.Logs, l => l.Contains("powerup intro does not exists"));
		Set(c, "introTriggerPercentage", 0f);
		c.PlayPowerUpIntro(new ActiveSkillData { PowerUpIntro = "Speech" }, () => runs++);
		Assert.Equal((3, false), (runs, On(speech)));
	}

	[Fact]
	public void WeakPointsComeWhileAMonsterLivesEndAndAreReused()
	{
		var data = new SkeletonData();
		// The skin names in the skin settings map English to "en" and Japanese to "jp".
		data.Skins.AddRange(new[] { new Skin("en"), new Skin("jp") });
		var asset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
		asset.skeletonData = data;
		EngineHost.Prefab("Prefab/Effect/WeakPointFocus", () =>
		{
			var go = new GameObject("Point", typeof(WeakPointHandler));
			Set(go.GetComponent<WeakPointHandler>(), "skinSettings", new List<SkinSetting> { new SkinSetting { code = LanguageCode.English, skinName = "en" }, new SkinSetting { code = LanguageCode.Japanese, skinName = "jp" } });
			var spine = new GameObject("Spine").AddComponent<SkeletonGraphic>();
			spine.skeletonDataAsset = asset;
			spine.transform.SetParent(go.transform);
			return go;
		});
		var actions = Spawn<ActionController>();
		var gen = Spawn<WeakPointGenerator>();
		GameSave.CurrentRound = 10;
		DataCenter.Instance.ActiveForceWeakPoint = true;
		// With no monster alive, no weak point is created even when forced.
		EngineHost.Advance(1.1f);
		Assert.Equal(0, gen.WeakPointCount);
		actions.GenerateMonster(EnemyType.Normal);
		while (gen.WeakPointCount == 0) EngineHost.Frame();
		var point = gen.GetComponentInChildren<WeakPointHandler>();
		var skin = point.GetComponentInChildren<SkeletonGraphic>().Skeleton;
		Vector3 at = point.transform.position;
		EngineHost.Frame();
		// The spawned point has scale 0.96 and the English skin. Its position changes by a small
		// amount from one frame to the next.
		Assert.Equal((1, 0.96f, "en"), (gen.WeakPointCount, point.transform.localScale.x, skin.Skin.Name));
		Assert.InRange(Vector3.Distance(at, point.transform.position), 1e-4f, 0.1f);
		GameSave.Language = LanguageCode.Japanese;
		// UpdateLocalization switches the point's skeleton to the Japanese skin.
		Spawn<Localization>().UpdateLocalization();
		Assert.Equal("jp", skin.Skin.Name);

		double hp = DataCenter.Instance.CurrentStage.MonsterHp;
		EngineHost.Send(point.gameObject, "OnMouseDown");
		// Tapping the point deals 10 damage, hides it and drops the count to 0.
		Assert.Equal((hp - 10, false, 0), (DataCenter.Instance.CurrentStage.MonsterHp, On(point), gen.WeakPointCount));
		EngineHost.Advance(1f);
		float duration = 0;
		int timeouts = 0;
		point.WeakpointTimer.OnCounting += (left, total) => duration = total;
		point.WeakpointTimer.OnTimeIsUp += id => timeouts++;
		// A point comes back after 1 s, yet the generator still has one child: the same object is
		// reused.
		Assert.Equal((true, 1), (On(point), gen.transform.childCount));
		EngineHost.Advance(8f);
		// The point's timer reports a total of 7.275 s and fires once within 8 s.
		Assert.Equal((7.275f, 1), (duration, timeouts));
		// Attacks until TapAttack returns false, which kills the monster, moves the round from 10
		// to 11 and removes the point.
		while (actions.TapAttack(AttackType.Normal, false)) { }
		EngineHost.Advance(2f);
		Assert.Equal((11, false, 0), (GameSave.CurrentRound, On(point), gen.WeakPointCount));
		GameSave.CurrentRound = 1;
		actions.GenerateMonster(EnemyType.Normal);
		EngineHost.Advance(1f);
		// At round 1 a single tap on the point ends the monster, so the round becomes 2.
		EngineHost.Send(point.gameObject, "OnMouseDown");
		Assert.Equal((2, false, 0), (GameSave.CurrentRound, On(point), gen.WeakPointCount));
		// The force flag lives on the shared DataCenter instance, so it is switched back off.
		DataCenter.Instance.ActiveForceWeakPoint = false;
	}

	[Fact]
	public void WeakPointValuesFollowRoundAndArtifactsWithinBounds()
	{
		var g = Spawn<WeakPointGenerator>();
		double[] At(int round)
		{
			GameSave.CurrentRound = round;
			// Reads probability, size, speed and duration, rounded to 3 places so they compare
			// exactly.
			return new[] { g.GetProbability(), g.GetSize(), g.GetSpeed(), g.GetDuration() }.Select(v => Math.Round(v, 3)).ToArray();
		}
		// From round 1 to 100 to 1000: probability 0.25 → 0.15 → 0.05, size 1 → 0.6 → 0.4, speed 0
		// → 1.6 → 3.2, duration 7.5 → 5.25 → 3.
		Assert.Equal(new[] { 0.25, 1, 0, 7.5, 0.15, 0.6, 1.6, 5.25, 0.05, 0.4, 3.2, 3 }, At(1).Concat(At(100)).Concat(At(1000)));
		PlayerPrefs.SetInt("ArtifactLevel3", 20);
		PlayerPrefs.SetInt("ArtifactLevel4", 4);
		PlayerPrefs.SetInt("ArtifactLevel5", 3);
		PlayerPrefs.SetInt("ArtifactLevel1", 5);
		// With these artifact levels, round 1 probability becomes 0.8. At round 100 probability is
		// 0.8, size 0.9 and speed 0.8, while duration stays 5.25.
		Assert.Equal(new[] { 0.8, 1, 0, 7.5, 0.8, 0.9, 0.8, 5.25 }, At(1).Concat(At(100)));
		DataCenter.Instance.ActiveForceWeakPoint = true;
		// Forcing weak points makes the probability 2.
		Assert.Equal(2, g.GetProbability());
		DataCenter.Instance.ActiveForceWeakPoint = false;
	}

	[Fact]
	public void CurrencyIconsHoldWhileGainsGoOnAndCoinsNeverFade()
	{
		var a = Off<CurrencyAnimation>();
		var fades = Enumerable.Range(0, 5).Select(i => Off<UITweenFadeCrossAnimation>()).ToArray();
		var scalers = Enumerable.Range(0, 5).Select(i => Spawn<ScalingAnimator>()).ToArray();
		Set(a, "transitions", fades);
		Set(a, "currencyAnimators", scalers);
		Set(a, "targets", scalers.Select(s => s.transform).ToArray());
		a.gameObject.SetActive(true);
		scalers[2].transform.position = new Vector3(3, 4, 0);
		// Key maps to the third target, so GetTarget returns scalers[2]'s position.
		Assert.Equal(new Vector3(3, 4, 0), a.GetTarget(Currency.Key));
		a.Play(Currency.Gem);
		EngineHost.Frame();
		// Playing Gem scales the second animator above 1.
		Assert.True(scalers[1].transform.localScale.x > 1);
		a.FadeIn(Currency.Coin);
		a.FadeIn(Currency.BlueCoin);
		a.FadeIn(Currency.Gem);
		EngineHost.Advance(1.5f);
		// After the fades, fades[0] and fades[4] stay inactive, while the gem transition,
		// fades[1], is shown at full alpha.
		Assert.Equal((false, false, true, 1f), (On(fades[0]), On(fades[4]), On(fades[1]), fades[1].GetComponent<CanvasGroup>().alpha));
		// Fading in Gem again restarts its hold. It is still shown after 1.5 s and hidden after 3
		// s, with its scale back to 1.
		a.FadeIn(Currency.Gem);
		EngineHost.Advance(1.5f);
		Assert.True(On(fades[1]));
		EngineHost.Advance(1.5f);
		Assert.Equal((false, 1f), (On(fades[1]), scalers[1].transform.localScale.x));
	}
}
