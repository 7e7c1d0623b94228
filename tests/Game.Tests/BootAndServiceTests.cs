/*
 * Boots the game and its service layers on the test engine, then checks what the player meets:
 * when the battle scene loads, sign-in and leaderboard posts, Facebook app events, local
 * reminders, the free-upgrade clock, the news web views, the social buttons, the comic and the
 * opening. The constructor resets shared singletons and registers a BattleScene loader that counts
 * loads in battles, along with two popup prefabs. Helpers assemble scenes by spawning components
 * and setting their private fields by name before activation. Shared state such as GameSave values
 * and plugin flags is set inside each test, and some of it is reset at the end.
 */
using System;
using System.Linq;
using CalviNor;
using Facebook.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BootAndServiceTests : GameTest
{
	/// <summary>
	/// Minimal row cell and table for the shop list; Effects always reports five rows.
	/// </summary>
	class Row : GameTableViewCell { public override void UpdateInformations() { } public override void UpdateProgressiveInformations() { } }
	class Effects : TableViewBase { public override int GetNumberOfRowsForTableView(Prinovio.TableView t) => 5; }

	/// <summary>
	/// Counts BattleScene loads, which the tests treat as the sign that the game has started.
	/// </summary>
	int battles;
	readonly PluginWrapper plugin = PluginWrapper.Instance;
	readonly Sprite blue = Sprite.Create(null, new Rect(), Vector2.zero), gray = Sprite.Create(null, new Rect(), Vector2.zero);

	public BootAndServiceTests()
	{
		FB.Reset();
		GameAnalyticsManager.Instance.DesignEvents.Clear();
		EngineHost.RegisterScene("BattleScene", () => battles++);
		foreach (string name in new[] { "LoadingPopup", "BingoPopup" })
			EngineHost.Prefab("Prefab/Popup/" + name, () => new GameObject(name, typeof(ScrollRectPopupAnimation), typeof(SimplePopup)));
	}

	/// <summary>
	/// Adds an 800 by 1200 web-view host centred at (540, 960) under parent.
	/// </summary>
	static T Web<T>(GameObject parent) where T : Component
	{
		var web = new GameObject("Web", typeof(RectTransform));
		web.transform.SetParent(parent.transform, false);
		web.transform.localPosition = new Vector3(540, 960);
		((RectTransform)web.transform).sizeDelta = new Vector2(800, 1200);
		return web.AddComponent<T>();
	}

	/// <summary>
	/// These match an 800 by 1200 view centred in a 1080 by 1920 area: (1080 − 800) / 2 = 140 at
	/// each side and (1920 − 1200) / 2 = 360 above and below.
	/// </summary>
	static int[] Margins = { 140, 360, 140, 360 };

	ParseController Boot(out Image bar, ComicController comic = null)
	{
		// The IAP agent is reset so that each boot's isShopInit reflects this boot only.
		IAPAgent.Reset();
		Spawn<Dispatcher>();
		Spawn<IAPController>();
		Spawn<GSController>();
		var parse = Spawn<ParseController>();
		var pb = Spawn<ProgressBar>();
		Wire(pb.gameObject);
		bar = Get<Image>(pb, "imageProgress");
		var init = Spawn<InitGame>();
		// InitGame gets its progress bar, and optionally a comic, through private fields before it
		// runs.
		EngineHost.SetField(init, "loadingBar", pb);
		EngineHost.SetField(init, "comic", comic);
		return parse;
	}

	/// <summary>
	/// With an account, the scene is expected to load at 0.1 s. Without one, boot waits until 8.1
	/// s. Debug mode leaves the ids unset.
	/// </summary>
	[Theory]
	[InlineData("p1", false, 0.1f)]
	[InlineData(null, false, 8.1f)]
	[InlineData("p1", true, 0.1f)]
	public void BootSignsInOrWaitsThenStartsTheGame(string account, bool debug, float startsAt)
	{
		GameSave.GeneralTutorial = -1;
		if (account != null) GameAgent.Instance.GiveAccount(account, "tok");
		var parse = Boot(out Image bar);
		parse.debugMode = debug;
		// The split at 0.2 s before the expected time checks that the load happens neither early
		// nor late.
		EngineHost.Advance(startsAt - 0.2f);
		Assert.Equal(0, battles);
		EngineHost.Advance(0.2f);
		Assert.Equal(1, battles);
		// With an account the bar is expected to stop at half; without one it stays at 0.
		Assert.Equal(account == null ? 0f : 0.5f, bar.fillAmount);
		Assert.Equal(debug ? null : account ?? "", parse.UserId);
		Assert.Equal(debug ? null : account == null ? "" : "tok", parse.AuthToken);
		// The game service counts as active only when an account was given, while the shop
		// initialises either way.
		Assert.Equal((account != null, true), (GameSave.GameServiceActive, IAPAgent.Instance.isShopInit));

		// The update popup is expected to open exactly the plugin's store page URL.
		Spawn<UpdateGamePopup>().OnUpdateGameClicked();
		Assert.Equal(new[] { plugin.StorePageUrl }, EngineHost.OpenedURLs);
	}

	[Fact]
	public void ServiceScreensSignInFirstAndScoresPostOnlyWhenSignedInAndOn()
	{
		var popups = Spawn<PopupManager>();
		var gs = Spawn<GSController>();
		var parse = Spawn<ParseController>();
		var menu = Spawn<GPGSMenu>();
		var agent = GameAgent.Instance;
		var board = Spawn<LeaderboardHandler>();
		// While the game service is off, opening the leaderboard shows nothing.
		menu.ShowLeaderboard();
		Assert.Null(popups.ActivePopup);
		GameSave.GameServiceActive = true;
		menu.ShowLeaderboard();
		Assert.StartsWith("LoadingPopup", popups.ActivePopup.name);
		Assert.Null(PGCloudSavedGameManager.Instance.FailureMessage);
		// With no account, a LoadSave sign-in fails with this message, and the loading popup is
		// gone after 0.5 s.
		gs.LoginInWithAction(GSAction.LoadSave);
		Assert.Equal("Failed to Login Social", PGCloudSavedGameManager.Instance.FailureMessage);
		EngineHost.Advance(0.5f);
		Assert.Null(popups.ActivePopup);
		// This score must not be posted, because no player is signed in.
		board.PostLeaderBoard("stage", 10);

		agent.GiveAccount("p1", "tok");
		// Opening achievements first signs the player in and copies the id and token into
		// ParseController.
		menu.ShowAchievement();
		Assert.Equal(("p1", "tok"), (parse.UserId, parse.AuthToken));
		menu.ShowLeaderboard();
		Assert.Equal(new[] { "Achievement", "Leaderboard" }, agent.ShownUI);
		// The four menu opens each try a click sound, and with none loaded each one logs this
		// line.
		Assert.Equal(4, EngineHost.Logs.Count(l => l == "No sound UIButtonClick"));
		board.PostLeaderBoard("stage", 20);
		GameSave.GameServiceActive = false;
		board.PostLeaderBoard("stage", 30);
		GameSave.GameServiceActive = true;
		gs.LogoutGameService();
		Assert.False(gs.Authenticated);
		board.PostLeaderBoard("stage", 40);
		// Of the four posts only 20 is kept: 10 before sign-in, 30 with the service off, and 40
		// after logout are all dropped.
		Assert.Equal(20, agent.Scores.Single().Value);
	}

	[Fact]
	public void FacebookWaitsForAgeAndInitThenLogsTheGamesEvents()
	{
		var actions = Spawn<ActionController>();
		Spawn<FBAppEventHandler>();
		var heman = Spawn<HemanFBAppEventHandler>();
		// One frame lets the handlers start before any event is raised.
		EngineHost.Frame();
		actions.CompleteStage(100);
		EngineHost.Broadcast("OnApplicationPause", false);
		plugin.IsValidAge = false;
		// Nothing may reach FB before the age is valid.
		Assert.Empty(FB.Calls);
		plugin.IsValidAge = true;
		// Setting a valid age twice, then pausing and resuming, is expected to yield exactly two
		// ActivateApp calls.
		plugin.IsValidAge = true;
		EngineHost.Broadcast("OnApplicationPause", true);
		EngineHost.Broadcast("OnApplicationPause", false);

		DataCenter.ProductLocalPriceValueList.Clear();
		DataCenter.ProductLocalPriceCurrencyList.Clear();
		DataCenter.ProductLocalPriceValueList["hero_21"] = 4.99;
		DataCenter.ProductLocalPriceCurrencyList["hero_21"] = "USD";
		DataCenter.ProductLocalPriceValueList["bundle_23"] = 9.99;
		// Of these two purchases, only the hero_21 one, priced 4.99 USD, is expected as a
		// LogPurchase.
		heman.HandleOnStorePurchased(21);
		heman.HandleOnStorePurchased(23);
		GameSave.PremiumCurrency = 5;
		GameSave.SetHeroDeadTime(1, 10f);
		actions.ReviveHero(1, 0);
		AchievementHandler.Instance.AddProgress(AchievementHandler.Evolves, 1);
		actions.CompleteStage(199);
		actions.CompleteStage(200);
		// Reviving with 5 premium currency logs SpentCredits 5, and the evolve achievement logs
		// Achievement_2. Of stages 199 and 200, only one level event appears, carrying fb_level
		// 200.
		Assert.Equal(new[] { "ActivateApp", "ActivateApp", "LogPurchase 4.99 USD", AppEventName.SpentCredits + " 5",
			AppEventName.UnlockedAchievement, AppEventName.AchievedLevel + " 100" }, FB.Calls.Select(c => c.ToString()));
		Assert.Equal("hero_21", FB.Calls[2].Parameters["fb_content_id"]);
		Assert.Equal("Achievement_2", FB.Calls[4].Parameters["fb_content_id"]);
		Assert.Equal(200, FB.Calls[5].Parameters["fb_level"]);
		// The price tables are shared, so the currencies are cleared for later tests.
		DataCenter.ProductLocalPriceCurrencyList.Clear();
	}

	/// <summary>
	/// Tells whether the hour seconds from now falls between 9 and 21 inclusive. At 20:30, 4500 s
	/// adds one whole hour, giving 21 and true; 10800 s gives 23 and false.
	/// </summary>
	static bool Day(int seconds)
	{
		int hour = (DateTime.Now.Hour + seconds / 3600) % 24;
		return hour >= 9 && hour <= 21;
	}

	[Fact]
	public void PauseSchedulesDayTimeRemindersAndResumeClearsThem()
	{
		var manager = NotificationManager.Instance;
		// A notification created before the scheduler starts is expected to be gone after its
		// first frame.
		manager.CreateNotification("old", "old", DateTime.Now, "default", 0);
		Spawn<LocalNotificationScheduler>();
		EngineHost.Frame();
		Assert.Empty(manager.Scheduled);
		// Hero 3 dies at 3600 s, giving the reminder at 3600. The free upgrade was last used 3600
		// s before server time, so with 240-minute cycles it is ready in 14400 − 3600 = 10800 s.
		plugin.HolidayActive = true;
		GameSave.SetHeroDeadTime(3, 3600f);
		InGameTimer.ServerTime = 100000;
		GameSave.FreeUpgradeTime = 100000 - 3600;
		string gold = "Your heroes kept fighting. Come back and collect the gold!";
		var all = new[] { (900, "Everything in the shop is half price for the holidays!"), (4500, gold), (28800, gold), (86400, gold),
			(172800, gold), (3600, "Hero 3 has recovered and is ready to fight!"), (10800, "Your free artifact upgrade is ready again, every 240 minutes.") };
		// The first pause schedules all seven reminders that fall in the daytime. It also resets
		// LastFreeUpgradeResetTime, so the second pause leaves out the free-upgrade one.
		for (int pause = 0; pause < 2; pause++)
		{
			EngineHost.Broadcast("OnApplicationPause", true);
			Assert.Equal(all.Take(6 + 1 - pause).Where(n => Day(n.Item1)).Select(n => n.Item2), manager.Scheduled.Select(n => n.Message));
		}
		Assert.Equal(100000, GameSave.LastFreeUpgradeResetTime);
		// Resuming clears every scheduled reminder. With notifications off, quitting schedules
		// none.
		EngineHost.Broadcast("OnApplicationPause", false);
		Assert.Empty(manager.Scheduled);
		GameSave.NotificationOn = false;
		EngineHost.Broadcast("OnApplicationQuit");
		Assert.Empty(manager.Scheduled);
		plugin.HolidayActive = false;

		// The stored time 96400 is returned once the server clock has passed it; one second
		// earlier, -1 is returned.
		InGameTimer.ServerTime = 96401;
		Assert.Equal(96400, GameSave.FreeUpgradeTime);
		InGameTimer.ServerTime = 96399;
		Assert.Equal(-1, GameSave.FreeUpgradeTime);
	}

	[Fact]
	public void FreeUpgradeTimeCountsOnTheServerClock()
	{
		// A server time of -1 is treated as unknown, so no remaining time is given.
		InGameTimer.ServerTime = -1;
		GameSave.FreeUpgradeTime = 1000;
		Assert.Equal(-1, DataCenter.Instance.TryGetFreeUpgradeTime());
		InGameTimer.ServerTime = 2000;
		// The timer advances with game time: 10 s in half-second steps moves it from 2000 to 2010.
		EngineHost.Advance(10f, 0.5f);
		Assert.Equal(2010, InGameTimer.ServerTime);
		Assert.Equal(1000 + GameSetting.FreeUpgradeDuration - 2010, DataCenter.Instance.TryGetFreeUpgradeTime());
		// At exactly the end of the duration, the upgrade counts as ready again and -1 is
		// returned.
		InGameTimer.ServerTime = 1000 + GameSetting.FreeUpgradeDuration;
		Assert.Equal(-1, DataCenter.Instance.TryGetFreeUpgradeTime());
		GameSave.FreeUpgradeTime = -1;
		Assert.Equal(-1, DataCenter.Instance.TryGetFreeUpgradeTime());
	}

	void NewsPrefab()
	{
		// The WhatsNewPopup prefab holds a web view, with the popup and view linked to each other
		// through private fields.
		EngineHost.Prefab("Prefab/Popup/WhatsNewPopup", () =>
		{
			var go = new GameObject("WhatsNewPopup", typeof(RectTransform), typeof(ScrollRectPopupAnimation));
			var view = Web<PopupUIWebView>(go);
			var popup = go.AddComponent<WhatsNewPopup>();
			EngineHost.SetField(view, "parentPopup", popup);
			EngineHost.SetField(popup, "uiWebView", view);
			EngineHost.SetField(popup, "blueButton", blue);
			EngineHost.SetField(popup, "grayButton", gray);
			Wire(go);
			// The "don't show again" check mark starts hidden.
			Get<Image>(popup, "check").enabled = false;
			return go;
		});
	}

	/// <summary>
	/// Builds a shop menu whose effect list is scrolled to 300, so the test can see the scroll
	/// reset, and leaves the menu switched to Hero with the shop hidden.
	/// </summary>
	GameObject Shop(out GameObject effect)
	{
		var menus = new GameObject("Menus");
		var shop = new GameObject("ShopMenu");
		shop.transform.SetParent(menus.transform);
		var cell = EngineHost.Prefab(null, () => new GameObject("Row", typeof(RectTransform), typeof(Row))).GetComponent<Row>();
		var table = Table<Effects>(cell, 100);
		effect = table.gameObject;
		effect.name = "ShopEffect";
		effect.transform.SetParent(shop.transform);
		effect.SetActive(true);
		EngineHost.Frame();
		table.TableViewScript.scrollY = 300;
		var gems = new GameObject("Gems");
		var menu = Spawn<MenuController>();
		EngineHost.SetField(menu, "menus", new[] { new GameObject("Hero"), new GameObject("Skill"), new GameObject("Artifact"), shop });
		EngineHost.SetField(menu, "shopLists", new[] { gems, effect });
		EngineHost.SetField(menu, "shopEffect", effect);
		menu.SwitchMenu(MenuContent.Hero);
		Assert.False(shop.activeSelf);
		return shop;
	}

	[Fact]
	public void WhatsNewShowsNewerNewsAndFollowsItsPage()
	{
		var popups = Spawn<PopupManager>();
		Spawn<Camera>();
		var actions = Spawn<ActionController>();
		NewsPrefab();
		// With the tutorial at step 4, no news popup opens on start.
		GameSave.GeneralTutorial = 4;
		var handler = Spawn<WhatsNewHandler>();
		EngineHost.Frame();
		Assert.Null(popups.ActivePopup);
		GameSave.GeneralTutorial = -1;
		GameSave.Relics = 3;
		// The first artifact purchase clears FirstTimePurchaseArtifact and opens the news popup.
		Assert.True(actions.PurchaseArtifact(1));
		Assert.False(GameSave.FirstTimePurchaseArtifact);
		var popup = (WhatsNewPopup)popups.ActivePopup;
		var web = popup.GetComponentInChildren<WebViewObject>();
		Assert.False(web.Visibility);
		EngineHost.Advance(0.5f);
		// The web view stays hidden until the page loads. By 0.5 s it shows the event news, and
		// the event button is blue.
		Assert.Equal((plugin.EventNewsLink, true, blue), (web.Url, web.Visibility, Get<Image>(popup, "eventButtonImage").sprite));
		Assert.Equal(Margins, web.Margins);
		// Switching to update news swaps the URL and which button is blue.
		popup.OpenUpdateWebview();
		Assert.Equal((plugin.UpdateNewsLink, blue, gray), (web.Url, Get<Image>(popup, "updateButtonImage").sprite, Get<Image>(popup, "eventButtonImage").sprite));

		web.SendJS("facebook");
		Assert.Empty(EngineHost.OpenedURLs);
		plugin.IsValidAge = true;
		// With a valid age, " facebook" with a leading space opens one URL, and the bare
		// "facebook" sent earlier opened none. The settings page below reacts to the opposite
		// form.
		web.SendJS(" facebook");
		Assert.Single(EngineHost.OpenedURLs);

		var shop = Shop(out GameObject effect);
		// "iapBundle" opens the shop at the top of its list. By 0.5 s the popup has closed and
		// hidden its web view.
		web.SendJS("iapBundle");
		Assert.True(shop.activeSelf);
		Assert.Equal(0, effect.GetComponent<Prinovio.TableView>().scrollY);
		EngineHost.Advance(0.5f);
		Assert.False(popup.gameObject.activeSelf);
		Assert.False(web.Visibility);
		// Artifact 1 is already owned, so buying it again fails, while artifact 2 uses the
		// remaining relics.
		Assert.False(actions.PurchaseArtifact(1));
		Assert.True(actions.PurchaseArtifact(2));
		Assert.Equal((0L, 2, 1), (GameSave.Relics, GameSave.ArtifactCount, GameSave.GetArtifactLevel(2)));
		Assert.Null(popups.ActivePopup);

		handler.CheckAndDisplayWhatsNewPopup();
		EngineHost.Advance(0.5f);
		Assert.Same(popup, popups.ActivePopup);
		// After "don't show again", "bingo" opens BingoPopup and records news version 1. A later
		// check leaves the Bingo popup in place.
		popup.DontShowAgain();
		web.SendJS("bingo");
		EngineHost.Advance(0.5f);
		Assert.StartsWith("BingoPopup", popups.ActivePopup.name);
		Assert.Equal(1, GameSave.NewsVersion);
		handler.CheckAndDisplayWhatsNewPopup();
		Assert.StartsWith("BingoPopup", popups.ActivePopup.name);
	}

	[Fact]
	public void SettingPageLoadsOnlyOnlineAndItsMessagesCloseThePopup()
	{
		Spawn<PopupManager>();
		Spawn<Camera>();
		// The popup is built inactive so that its web view and fields are in place before it first
		// enables.
		var popup = Off<SettingPopup>(typeof(RectTransform), typeof(ScrollRectPopupAnimation));
		var go = popup.gameObject;
		var view = Web<SettingUIWebView>(go);
		EngineHost.SetField(view, "settingPopup", popup);
		go.SetActive(true);
		var web = view.GetComponent<WebViewObject>();
		EngineHost.InternetReachability = NetworkReachability.NotReachable;
		view.NewsPageOpened();
		view.ShowUpdateWebview();
		EngineHost.Frame();
		Assert.Equal(Margins, web.Margins);
		// While offline, the margins are set but no page loads and the view stays hidden.
		Assert.Equal((null, false), (web.Url, web.Visibility));
		EngineHost.InternetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
		view.ShowUpdateWebview();
		Assert.Equal((plugin.UpdateNewsLink, false), (web.Url, web.Visibility));
		// The URL is set at once, but the view only becomes visible on the next frame, once the
		// page reports it has loaded.
		EngineHost.Frame();
		Assert.True(web.Visibility);
		view.ShowEventWebview();
		// Closing the popup hides the view while keeping the last URL.
		popup.Close();
		Assert.Equal((plugin.EventNewsLink, false), (web.Url, web.Visibility));
		EngineHost.Advance(0.5f);

		go.SetActive(true);
		plugin.IsValidAge = true;
		// On this page only the bare "facebook" opens the link.
		web.SendJS(" facebook");
		Assert.Empty(EngineHost.OpenedURLs);
		web.SendJS("facebook");
		Assert.Single(EngineHost.OpenedURLs);
		// "bingo" closes the settings popup and opens the Bingo popup.
		web.SendJS("bingo");
		EngineHost.Advance(0.5f);
		Assert.False(go.activeSelf);
		Assert.True(GameObject.Find("BingoPopup(Clone)").activeSelf);
	}

	[Fact]
	public void InviteIconFollowsReadPermissionAndSocialBadgeHidesOnceTaken()
	{
		var social = Spawn<SocialMenu>();
		var invite = Off<InviteFriendButton>();
		var go = Wire(invite.gameObject);
		EngineHost.SetField(invite, "iconSprites", new[] { blue, gray });
		go.SetActive(true);
		var icon = Get<Image>(invite, "icon");
		// Without read permission the invite icon is the second sprite; once permission is granted
		// and the button is refreshed, it is the first.
		Assert.Same(gray, icon.sprite);
		social.SetReadPermission(true);
		invite.RefreshButton();
		Assert.Same(blue, icon.sprite);

		var info = Off<SocialRewardMiniInfo>();
		var infoGo = Wire(info.gameObject);
		EngineHost.SetField(info, "socialType", "facebook");
		var badge = Get<GameObject>(info, "miniInfo");
		// Re-enabling refreshes the badge: it shows while the facebook reward is untaken and hides
		// once it is taken.
		foreach (bool taken in new[] { false, true })
		{
			plugin.SocialRewardTable["facebook"] = taken;
			infoGo.SetActive(false);
			infoGo.SetActive(true);
			Assert.Equal(!taken, badge.activeSelf);
		}
		plugin.SocialRewardTable["facebook"] = false;
	}

	/// <summary>
	/// Builds an inactive comic with skip and start buttons, a start label and four fading panels.
	/// Panel 2 begins the second page.
	/// </summary>
	ComicController Comic(out ComicComponent[] panels)
	{
		var comic = Off<ComicController>();
		var go = Wire(comic.gameObject);
		foreach (string button in new[] { "skipButton", "startButton" })
		{
			var b = Get<GameObject>(comic, button);
			b.AddComponent<Image>();
			b.AddComponent<Button>();
		}
		var label = new GameObject("Label", typeof(TMProLocalize));
		label.transform.SetParent(Get<GameObject>(comic, "startButton").transform);
		panels = Enumerable.Range(0, 4).Select(i =>
		{
			var panel = new GameObject("Panel" + i, typeof(Image)).AddComponent<ComicComponent>();
			panel.transform.SetParent(go.transform);
			panel.image = panel.GetComponent<Image>();
			panel.isNextPage = i == 2;
			return panel;
		}).ToArray();
		EngineHost.SetField(comic, "ImageList", panels.ToList());
		return comic;
	}

	static bool[] Shown(ComicComponent[] panels) => panels.Select(p => p.gameObject.activeSelf).ToArray();

	[Fact]
	public void ComicPanelsComeInTurnAndSkipStartsTheGameOrCloses()
	{
		var comic = Comic(out ComicComponent[] panels);
		GameAgent.Instance.GiveAccount("p1", "tok");
		Boot(out Image bar, comic);
		EngineHost.Frame();
		var start = Get<GameObject>(comic, "startButton");
		// Before any panel shows, the start button's label is expected to read "Start".
		Assert.Equal("Start", start.GetComponentsInChildren<TextMeshProUGUI>(true)[0].text);
		EngineHost.Advance(0.5f);
		// The panels are expected to appear one at a time, about 0.5 s apart.
		Assert.Equal(new[] { true, false, false, false }, Shown(panels));
		Assert.InRange(panels[0].image.canvasRenderer.GetAlpha(), 0.5f, 1f);
		EngineHost.Advance(0.6f);
		Assert.Equal(new[] { true, true, false, false }, Shown(panels));
		// A touch jumps to the next page. Its first panel shows, the start button appears and skip
		// hides.
		EngineHost.Touch(TouchPhase.Began);
		EngineHost.Frame();
		Assert.Equal(new[] { false, false, true, false }, Shown(panels));
		Assert.True(start.activeSelf);
		Assert.False(Get<GameObject>(comic, "skipButton").activeSelf);
		// The right arrow finishes the current panel's fade in one frame.
		EngineHost.PressKey(KeyCode.RightArrow);
		EngineHost.Frame();
		Assert.Equal(1f, panels[3].image.canvasRenderer.GetAlpha());
		// Escape starts a fade of about 2 s to the game. The blocker darkens and the panels fade,
		// and the scene loads only after 1.9 s.
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Advance(1.9f);
		Assert.Equal(0, battles);
		Assert.InRange(Get<Image>(comic, "blocker").canvasRenderer.GetAlpha(), 0.9f, 1f);
		Assert.InRange(panels[3].image.canvasRenderer.GetAlpha(), 0f, 0.5f);
		EngineHost.Advance(0.2f);
		Assert.Equal(1, battles);

		GameSave.GeneralTutorial = -1;
		comic = Comic(out panels);
		comic.gameObject.SetActive(true);
		// A rewatch that is skipped closes the comic without loading the game again, and both the
		// Skip and Rewatch analytics events are recorded.
		comic.StartComic(false);
		EngineHost.Frame();
		comic.SkipComic();
		EngineHost.Advance(2.1f);
		Assert.False(comic.gameObject.activeSelf);
		Assert.Equal(1, battles);
		Assert.Equal(new[] { "GameFlow:Comic:Skip", "GameFlow:Comic:Rewatch" }, GameAnalyticsManager.Instance.DesignEvents.Select(e => e.Key));
		comic.gameObject.SetActive(true);
		comic.StartComic(false);
		EngineHost.Advance(1.1f);
		Assert.True(panels[1].gameObject.activeSelf);
	}

	[Fact]
	public void OpeningTapsEndThenAdvanceClipsAndVoiceOverFollowsTheToggle()
	{
		var opening = Spawn<OpeningScript>(typeof(Animator));
		var animator = opening.OpeningAnimator;
		animator.Play("01_Anim");
		string[] clips = { "01_Anim", "02_Anim", "02_Anim", "03_Anim" };
		for (int i = 0; i < 4; i++)
		{
			// A click only moves to the next clip if EndClip has run since the last move, giving
			// 01, 02, 02, 03.
			opening.OnPointerClick();
			Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName(clips[i]), clips[i]);
			if (i % 2 == 0) opening.EndClip();
		}
		// After End a click loads the battle scene, and Skip loads it again.
		opening.End();
		opening.OnPointerClick();
		Assert.Equal(1, battles);
		opening.Skip();
		Assert.Equal(2, battles);

		var vo = Spawn<VoiceOverController>();
		var audio = Spawn<AdvanceAudioSource>();
		EngineHost.SetField(vo, "voAudioSource", audio);
		audio.BaseAudioSource.clip = new AudioClip();
		audio.BaseAudioSource.Play();
		// Turning voice-over off mutes the source without stopping it, and turning it on restores
		// volume 1.
		vo.ToggleVO(false);
		Assert.Equal((false, 0f, true), (GameSave.VoiceOverOn, audio.BaseAudioSource.volume, audio.BaseAudioSource.isPlaying));
		vo.ToggleVO(true);
		Assert.Equal((true, 1f), (GameSave.VoiceOverOn, audio.BaseAudioSource.volume));
		vo.StopVoiceOver();
		Assert.False(audio.BaseAudioSource.isPlaying);
	}
}
