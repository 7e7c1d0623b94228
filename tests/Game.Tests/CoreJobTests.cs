using System;
using System.Collections.Generic;
using System.Linq;
using CalviNor;
using Evmevan;
using Prinovio;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CurrencyJobTests : GameTest
{
	static void Gems(ActionController a, int level)
	{
		GameSave.SetAchievementLevel(0, level);
		a.CollectAchievementReward(0);
	}

	[Fact]
	public void DisplayRedrawsOnItsOwnCurrencyOnly()
	{
		GameSave.MainCurrency = 250;
		var label = Spawn<TextMeshProUGUI>();
		var d = Off<CurrencyDisplay>();
		EngineHost.SetField(d, "currencyTap", label);
		EngineHost.SetField(d, "containUnitIcon", true);
		d.gameObject.SetActive(true);
		Assert.Equal("<sprite=0> 250", label.text);
		var a = Spawn<ActionController>();
		a.UpgradeHero(1, 1);
		Assert.Equal("<sprite=0> 150", label.text);
		GameSave.MainCurrency = 999;
		Gems(a, 1);
		Assert.Equal("<sprite=0> 150", label.text);
		d.SetTarget(Currency.Gem);
		Assert.Equal("<sprite=1> 5", label.text);
		a.UpgradeHero(1, 1);
		Gems(a, 2);
		Assert.Equal("<sprite=1> 15", label.text);
	}

	[Fact]
	public void PurchaseCheckerSetsImageAndOptionallyTheButton()
	{
		Sprite normal = Sprite.Create(null, new Rect(), Vector2.zero), off = Sprite.Create(null, new Rect(), Vector2.zero);
		var img = Spawn<Image>();
		var setter = Spawn<ImageSetter>();
		EngineHost.SetField(setter, "image", img);
		EngineHost.SetField(setter, "statusSprites", new[] { normal, null, null, off });
		GameSave.MainCurrency = 150;
		var p = Off<PurchaseButtonChecker>(typeof(Button));
		var button = p.GetComponent<Button>();
		EngineHost.SetField(p, "imageSetter", setter);
		EngineHost.SetField(p, "price", 100L);
		p.gameObject.SetActive(true);
		Assert.Same(normal, img.sprite);
		var a = Spawn<ActionController>();
		a.UpgradeHero(1, 1);
		Assert.Equal((off, true), (img.sprite, button.interactable));

		p.SetButtonInteractable = true;
		p.SetTarget(Currency.Gem, 5);
		Assert.Equal((off, false), (img.sprite, button.interactable));
		Gems(a, 1);
		Assert.Equal((normal, true), (img.sprite, button.interactable));
	}
}

public class NoticeJobTests : GameTest
{
	public NoticeJobTests()
	{
		NoticeController.NoticeDic.Clear();
		foreach (string name in new[] { "New", "Alert" })
			EngineHost.Prefab("Prefab/Effect/" + name, () => new GameObject(name, typeof(RectTransform)));
	}

	static NoticeIcon Head(NoticeType type)
	{
		var head = Off<NoticeHead>(typeof(RectTransform));
		var icon = head.GetComponent<NoticeIcon>();
		Set(head, "type", type, "notice", icon).gameObject.SetActive(true);
		return icon;
	}

	[Fact]
	public void HeadsRegisterAndDotsFollowTheRules()
	{
		var c = Spawn<NoticeController>();
		var types = (NoticeType[])Enum.GetValues(typeof(NoticeType));
		var icons = types.ToDictionary(t => t, Head);
		Assert.Equal(types, NoticeController.NoticeDic.Keys.OrderBy(t => t));
		Assert.All(types, t => Assert.Same(icons[t].gameObject, NoticeController.NoticeDic[t].gameObject));
		bool On(NoticeType t) { c.UpdateStatus(t); return icons[t].CurrentStatus; }
		EngineHost.Frame();
		Assert.All(icons.Values, i => Assert.False(i.CurrentStatus));

		GameSave.SetHeroLevel(0, 5);
		GameSave.MainCurrency = 499;
		Assert.False(On(NoticeType.Skill));
		GameSave.MainCurrency = 500;
		Assert.True(On(NoticeType.Skill));
		GameSave.SetHeroLevel(0, 4);
		Assert.False(On(NoticeType.Skill));

		GameSave.MainCurrency = 99;
		Assert.False(On(NoticeType.Hero));
		GameSave.MainCurrency = 100;
		Assert.True(On(NoticeType.Hero));
		var tutorial = Spawn<TutorialController>();
		Assert.False(On(NoticeType.Hero));
		tutorial.gameObject.SetActive(false);
		GameSave.SetHeroLevel(1, 1);
		Assert.False(On(NoticeType.Hero));
		GameSave.HighestHero = 21;
		GameSave.MainCurrency = 1e12;
		Assert.False(On(NoticeType.Hero));

		GameSave.SetHeroLevel(0, 50);
		PlayerPrefs.SetInt("ActiveSkillLevel1", 1);
		PlayerPrefs.SetInt("ActiveSkillLevel2", 1);
		Assert.False(On(NoticeType.Skill));

		PlayerPrefs.SetInt("BundleStart23", 1);
		PlayerPrefs.SetString("BundleTime23", DateTime.Now.AddDays(1).ToString(System.Globalization.CultureInfo.InvariantCulture));
		Assert.True(On(NoticeType.Store));
		PlayerPrefs.SetInt("PurchaseRecord23", 1);
		Assert.False(On(NoticeType.Store));

		GameSave.SetAchievementLevel(2, 1);
		Assert.True(On(NoticeType.Achievement));
		GameSave.SetAchievementRewardLevel(2, 1);
		Assert.False(On(NoticeType.Achievement));

		GameSave.Relics = 1;
		Assert.True(On(NoticeType.Artifact));
		PlayerPrefs.SetInt("ArtifactCount", 1);
		Assert.False(On(NoticeType.Artifact));
		Assert.False(On(NoticeType.Child));
	}

	[Fact]
	public void IconLoadsItsPrefabOnceAndReusesIt()
	{
		var icon = Spawn<NoticeIcon>(typeof(RectTransform));
		EngineHost.SetField(icon, "spriteType", NoticeIcon.IconSprite.Alert);
		icon.SetStatus(true);
		var shown = Get<GameObject>(icon, "iconObject");
		Assert.Equal((icon.transform, true), (shown.transform.parent, shown.activeSelf));
		Assert.StartsWith("Alert", shown.name);
		icon.SetStatus(false);
		Assert.False(shown.activeSelf);
		EngineHost.Prefab("Prefab/Effect/Alert", () => new GameObject("Other", typeof(RectTransform)));
		icon.SetStatus(true);
		Assert.Same(shown, Get<GameObject>(icon, "iconObject"));
		Assert.Equal((true, 1), (shown.activeSelf, icon.transform.childCount));
	}
}

public class AchievementJobTests : GameTest
{
	TableView view;
	ActionController actions;
	TopUIEffect top;
	AudioClip clip = new AudioClip();

	public AchievementJobTests()
	{
		EngineHost.RegisterAsset("Sound/GetAchievement", clip);
		EngineHost.Prefab("Prefab/Effect/Gem", () => new GameObject("Gem", typeof(PointToPointAnimator)));
		EngineHost.Prefab("Prefab/Effect/New", () => new GameObject("New", typeof(RectTransform)));
		actions = Spawn<ActionController>();
		top = Spawn<TopUIEffect>();
	}

	AchievementCell[] Table()
	{
		var table = Table<AchievementTableView>(Cell<AchievementCell>("Cell", 40), 100);
		view = table.TableViewScript;
		table.gameObject.SetActive(true);
		EngineHost.Frame();
		return view.GetAllCell().Cast<AchievementCell>().OrderBy(c => c.RowNumber).ToArray();
	}

	static string[] Row(AchievementCell c) => new[] { Get<Text>(c, "description").text,
		Get<TextMeshProUGUI>(Get<AchievementProgressBar>(c, "progressBar"), "textProgress").text,
		Get<TextMeshProUGUI>(c, "reward").text, Get<TextMeshProUGUI>(c, "buttonDescription").text,
		Get<NoticeIcon>(c, "notice").CurrentStatus.ToString() };

	AudioClip Played => SoundManager.Instance.GetComponent<AudioSource>().clip;

	[Fact]
	public void RowsShowProgressAndCollectingPaysAndRefreshes()
	{
		var cells = Table();
		Assert.Equal(new[] { 0, 1, 2 }, cells.Select(c => c.RowNumber));
		Assert.Equal(new[] { "Buy 10 hero levels", "0/10", "<sprite=1> 5", "Collect", "False" }, Row(cells[0]));
		Assert.Equal("Unlock 1 passive skills", Row(cells[1])[0]);

		GameSave.MainCurrency = 1e6;
		actions.UpgradeHero(1, 10);
		Assert.Equal(new[] { "Buy 10 hero levels", "", "<sprite=1> 5", "Collect", "True" }, Row(cells[0]));
		cells[0].OnButtonClick();
		Assert.Equal(5, GameSave.PremiumCurrency);
		Assert.Same(clip, Played);
		Assert.NotNull(top.GetComponentInChildren<PointToPointAnimator>());
		Assert.Equal(new[] { "Buy 50 hero levels", "10/50", "<sprite=1> 10", "Collect", "False" }, Row(cells[0]));
		Assert.Equal(0.2f, Get<Image>(Get<AchievementProgressBar>(cells[0], "progressBar"), "imageProgress").fillAmount);
		// The game clock redraws the progress once a second.
		GameSave.SetAchievementProgress(0, 12);
		EngineHost.Advance(1.1f);
		Assert.Equal("12/50", Row(cells[0])[1]);
	}

	[Fact]
	public void CompleteRowHidesRewardAndIdleClicksDoNothing()
	{
		GameSave.SetAchievementLevel(2, 5);
		GameSave.SetAchievementRewardLevel(2, 5);
		var cells = Table();
		Assert.Equal(new[] { "Evolve heroes 50 times", "Complete" }, Row(cells[2]).Where((s, i) => i % 3 == 0));
		Assert.False(Get<TextMeshProUGUI>(cells[2], "reward").gameObject.activeSelf);
		cells[2].OnButtonClick();
		cells[1].OnButtonClick();
		Assert.Equal(0, GameSave.PremiumCurrency);
		Assert.Null(Played);
		Assert.Equal(0, top.transform.childCount);
	}

	[Fact]
	public void MenuShowsGemsAndClosingNamesItself()
	{
		var closed = new List<string>();
		Spawn<PopupManager>().OnPopupClosed = closed.Add;
		var menu = Off<AchievementMenu>(typeof(ScrollRectPopupAnimation));
		var go = Wire(menu.gameObject);
		GameSave.PremiumCurrency = 7;
		go.SetActive(true);
		var gems = Get<Text>(menu, "gemCount");
		Assert.Equal("7", gems.text);
		GameSave.SetAchievementLevel(0, 1);
		actions.CollectAchievementReward(0);
		Assert.Equal("12", gems.text);
		menu.Close();
		Assert.Equal(new[] { "AchievementMenu" }, closed);
		Assert.False(Get<ScrollRect>(menu, "scrollRect").enabled);
		Get<Transform>(menu, "gemObject").position = new Vector3(3, 4, 0);
		menu.Show();
		EngineHost.Advance(0.5f);
		Assert.Equal((new Vector3(3, 4, 0), true), (AchievementMenu.GemPosition, Get<ScrollRect>(menu, "scrollRect").enabled));
	}

	[Fact]
	public void ProgressCrossingTwoConditionsCompletesTwice()
	{
		var done = new List<int>();
		Action<int> log = done.Add;
		AchievementHandler.OnAchievementCompleted += log;
		AchievementHandler.Instance.AddProgress(1, 5);
		AchievementHandler.Instance.AddProgress(1, 4);
		AchievementHandler.OnAchievementCompleted -= log;
		Assert.Equal(new[] { 1, 1 }, done);
		Assert.Equal((2, "9/20"), (GameSave.GetAchievementLevel(1), AchievementHandler.Instance.ReportProgress(1)));
	}
}

public class EffectJobTests : GameTest
{
	[Fact]
	public void ShakeEndsAtTheRestPoseAndVibratesAboveLowWhenOn()
	{
		var s = Spawn<CameraShaker>();
		s.transform.position = new Vector3(1, 2, 3);
		s.Shake(CameraShaker.IntensityLevel.Middle);
		EngineHost.Frame();
		Assert.NotEqual(new Vector3(1, 2, 3), s.transform.position);
		EngineHost.Advance(0.5f);
		Assert.Equal((new Vector3(0, 0, -100), Quaternion.identity), (s.transform.position, s.transform.rotation));
		s.Shake(CameraShaker.IntensityLevel.Low);
		GameSave.VibrationOn = false;
		s.Shake(CameraShaker.IntensityLevel.High);
		Assert.Equal(1, EngineHost.Vibrations);
	}

	[Fact]
	public void SheetRowFollowsTheLanguageOrZero()
	{
		var l = Off<SheetTextureLocalize>(typeof(ParticleSystem));
		var go = l.gameObject;
		var ps = go.GetComponent<ParticleSystem>();
		EngineHost.SetField(l, "particleSystem", ps);
		EngineHost.SetField(l, "languages", new List<TextureSheetAnimationLocalize> {
			new TextureSheetAnimationLocalize { code = LanguageCode.Japanese, index = 2 } });
		GameSave.Language = LanguageCode.Japanese;
		go.SetActive(true);
		Assert.Equal(2, ps.textureSheetAnimation.rowIndex);
		go.SetActive(false);
		GameSave.Language = LanguageCode.ChineseTraditional;
		go.SetActive(true);
		Assert.Equal(0, ps.textureSheetAnimation.rowIndex);
	}
}
