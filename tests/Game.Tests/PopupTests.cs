/*
 * Tests for the popup manager: showing a popup, its queue and stack, timed loading popups, the
 * math gate, message and hero popups, level loads, and the scroll views during animations. Each
 * popup prefab that the constructor registers builds a ProbePopup, which logs every lifecycle call
 * and event into a list, so a test can assert the exact order the framework ran them in.
 * EngineHost.Advance moves time forward so that show and close animations can finish; the tests
 * advance 0.5 s to let one complete.
 */
using System.Collections;
using System.Collections.Generic;
using CalviNor;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>A popup that records what the framework does to it.</summary>
public class ProbePopup : SimplePopup
{
    /// <summary>
    /// Ordered record of lifecycle calls and events; the tests compare prefixes or slices of it
    /// with the expected sequence.
    /// </summary>
    public readonly List<string> log = new List<string>();
    /// <summary>
    /// Exposes the protected parameter table so tests can check what the manager passed in,
    /// including the default buttons it fills in.
    /// </summary>
    public Hashtable Parameters { get { return parameters; } }

    /// <summary>
    /// Subscribes in Awake, which runs when the popup object is created and before InitPopup, so
    /// "init" and "willShow" are already in the log when ShowMessagePopup returns.
    /// </summary>
    void Awake()
    {
        PopupWillShowEvent += () => log.Add("willShow");
        PopupDidShowEvent += () => log.Add("didShow");
        PopupWillCloseEvent += () => log.Add("willClose");
        PopupDidCloseEvent += () => log.Add("didClose");
    }

    /// <summary>
    /// Logged first. The first test expects "init" before "willShow".
    /// </summary>
    protected override void InitPopup() { log.Add("init"); }

    /// <summary>
    /// Logged after the show animation completes and before the didShow event, giving the order
    /// shown, didShow.
    /// </summary>
    public override void PopupDidShow() { log.Add("shown"); }
}

public class PopupTests : GameTest
{
    private readonly PopupManager manager;

    public PopupTests()
    {
        // Registers one prefab for each of the three names. Each builds a ProbePopup with a scroll
        // animation and a child ScrollRect named "List", so show, store and loading popups can all
        // be cast to ProbePopup.
        foreach (string name in new[] { "SimplePopup", "StorePopup", "LoadingPopup" })
        {
            EngineHost.Prefab("Prefab/Popup/" + name, () =>
            {
                var go = new GameObject(name, typeof(ScrollRectPopupAnimation), typeof(ProbePopup));
                // The ScrollRect child lets the last test check that scrolling is switched off
                // while the popup is closing.
                new GameObject("List", typeof(ScrollRect)).transform.SetParent(go.transform);
                return go;
            });
        }
        View<MathGatePopup>("MathGatePopup");
        manager = Spawn<PopupManager>();
    }

    /// <summary>
    /// The cast throws if the top popup is not a ProbePopup, for example after a test swaps in a
    /// MessagePopup view.
    /// </summary>
    private ProbePopup Active { get { return (ProbePopup)manager.ActivePopup; } }

    /// <summary>
    /// Get reads the named field from the popup, so tests reach its widgets without public
    /// accessors.
    /// </summary>
    private static string Label(Component popup, string field) { return Get<Text>(popup, field).text; }

    private static void Click(Component popup, string field) { Get<Button>(popup, field).onClick.Invoke(); }

    [Fact]
    public void ShowPopupInitsAndShowsTheParametersUnderTheContainer()
    {
        // With a PopupContainer in the scene, the popup is expected to be parented under the
        // container instead of the manager.
        var container = Spawn<PopupContainer>();
        manager.ShowMessagePopup("txt_title", "txt_desc");
        ProbePopup popup = Active;
        Assert.Equal(new[] { "init", "willShow" }, popup.log);
        Assert.Same(container.transform, popup.transform.parent);
        Assert.Equal("txt_title", popup.Parameters[PopupProperty.Title]);
        // A message popup with no confirm button specified still gets one, with the key "txt_ok"
        // as its text.
        Assert.Equal("txt_ok", ((ButtonFormat)popup.Parameters[PopupProperty.ConfirmButton]).ButtonText);

        EngineHost.Advance(0.5f);
        Assert.Equal(new[] { "init", "willShow", "shown", "didShow" }, popup.log);
        Assert.Equal(Vector3.one, popup.transform.localScale);

        popup.BackAction();
        EngineHost.Advance(0.5f);
        // Entries 0–3 are the show sequence, so index 4 onward holds the close events.
        Assert.Equal(new[] { "willClose", "didClose" }, popup.log.GetRange(4, 2));
        Assert.False(popup.gameObject.activeSelf);
        Assert.Null(manager.ActivePopup);
    }

    [Fact]
    public void QueuedPopupsShowOneAtATimeWithTheirOwnParametersInOrder()
    {
        // The shop shows at once. The next two are queued behind it, and only one ProbePopup child
        // is active.
        manager.ShowGemShopPopup();
        manager.AddPopupToQueueAndShow(new Hashtable { [PopupProperty.Prefab] = manager.GetPopupPrefab(PopupPrefab.SimplePopup), [PopupProperty.Title] = "A" });
        manager.QuitGamePopup();
        ProbePopup shop = Active;
        Assert.StartsWith("StorePopup", shop.name);
        Assert.Single(manager.GetComponentsInChildren<ProbePopup>(false));

        // A message shown meanwhile does not take the object of a popup still waiting.
        manager.ShowMessagePopup("M", "");
        ProbePopup message = Active;
        shop.Close();
        EngineHost.Advance(0.5f);
        // After the shop closes, the next queued popup shows with title "A", while the message
        // popup keeps its own title "M".
        Assert.Equal(("M", "A"), (message.Parameters[PopupProperty.Title], Active.Parameters[PopupProperty.Title]));
        Active.Close();
        EngineHost.Advance(0.5f);
        Assert.Equal("txt_quit_game", Active.Parameters[PopupProperty.Title]);
    }

    [Theory]
    [InlineData(0.5f, 2f, 0.6f, false)]
    [InlineData(99f, 1f, 1f, true)]
    [InlineData(0f, 0f, 0f, true)]
    public void AdvanceLoadingPopupClosesWhenTheConditionHoldsOrTimesOut(float holdsAt, float timeout, float closesAt, bool timedOut)
    {
        int timeouts = 0;
        // The condition becomes true once Time.time reaches holdsAt. The timeout callback counts
        // how often the popup gave up.
        var popup = (ProbePopup)manager.ShowAdvanceLoadingPopup(() => Time.time >= holdsAt, () => timeouts++, timeout);
        Assert.StartsWith("LoadingPopup", popup.name);
        // Advancing closesAt − 0.1 and then 0.1 brackets the close. In the first row the popup is
        // still open at 0.5 s and closed by 0.6 s. The zero row skips advancing, because with a
        // zero timeout the popup must already be closing, with one timeout counted.
        if (closesAt > 0)
        {
            EngineHost.Advance(closesAt - 0.1f);
            Assert.DoesNotContain("willClose", popup.log);
            EngineHost.Advance(0.1f);
        }
        Assert.Contains("willClose", popup.log);
        Assert.Equal(timedOut ? 1 : 0, timeouts);
    }

    [Fact]
    public void MathGateRunsTheActionAfterTheRightAnswerOrAValidAge()
    {
        int runs = 0;
        // The two wrong answers, empty and "0", must close the gate without running the action.
        // The null entry stands for the correct answer.
        foreach (string answer in new[] { "", "0", null })
        {
            manager.HandleShowMathGatePopup(() => runs++);
            var gate = (MathGatePopup)manager.ActivePopup;
            string[] terms = Label(gate, "question").Split(' ');
            // The question reads "a + b", so splitting on spaces puts the operands at indexes 0
            // and 2. For "3 + 4" the typed answer is "7".
            Get<InputField>(gate, "answer").text = answer ?? (int.Parse(terms[0]) + int.Parse(terms[2])).ToString();
            Click(gate, "confirmButton");
            Assert.Equal((answer == null ? 1 : 0, null), (runs, manager.ActivePopup));
            EngineHost.Advance(0.5f);
        }

        // Once a valid age is set, HandleShowMathGatePopup skips the gate: the action runs at once
        // and no popup stays open.
        PluginWrapper.Instance.IsValidAge = true;
        manager.HandleShowMathGatePopup(() => runs++);
        Assert.Equal((2, null), (runs, manager.ActivePopup));
    }

    [Fact]
    public void MessagePopupShowsItsKeysImageAndButtons()
    {
        // Replaces the SimplePopup prefab with a MessagePopup view for this test, so its labels
        // and buttons are real widgets.
        View<MessagePopup>("SimplePopup");
        manager.NoInternetPopup();
        var network = (MessagePopup)manager.ActivePopup;
        manager.UnstableInternetPopup();
        var unstable = (MessagePopup)manager.ActivePopup;
        // No PopupContainer exists here, so popups are parented under the manager itself.
        Assert.Same(manager.transform, unstable.transform.parent);
        Assert.Equal(("Network problem", "Your internet connection is unstable.", "OK"), (Label(network, "title"), Label(unstable, "description"), Label(network, "confirmText")));
        Assert.False(Get<Image>(network, "image").gameObject.activeSelf || Get<Button>(network, "dismissButton").gameObject.activeSelf);
        Click(unstable, "confirmButton");
        // Confirming the top popup returns the stack to the one beneath it.
        Assert.Same(network, manager.ActivePopup);
        Click(network, "confirmButton");
        Assert.Null(manager.ActivePopup);
        EngineHost.Advance(0.5f);

        manager.QuitGamePopup();
        var quit = (MessagePopup)manager.ActivePopup;
        // The quit popup places confirm at (100, 50) and dismiss at (−100, 50), with "No" as the
        // dismiss label.
        Assert.Equal((new Vector3(100, 50), new Vector3(-100, 50), "No"), (Get<Button>(quit, "confirmButton").transform.localPosition, Get<Button>(quit, "dismissButton").transform.localPosition, Label(quit, "dismissText")));
        Click(quit, "dismissButton");
        // Dismissing only closes the popup. Quitting is requested only through confirm.
        Assert.Equal((false, null), (EngineHost.QuitRequested, manager.ActivePopup));
        EngineHost.Advance(0.5f);
        manager.QuitGamePopup();
        Click(manager.ActivePopup, "confirmButton");
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void HeroDetailShowsWhatItIsGiven()
    {
        View<HeroPopup>("HeroDetailPopup");
        object prefab = manager.GetPopupPrefab(PopupPrefab.HeroDetailPopup);
        // The hero popup reads its text, icon and flags from the plain string keys of the table.
        // With "isUnlocked" false the icon is tinted black.
        manager.AddPopupToQueueAndShow(new Hashtable { [PopupProperty.Prefab] = prefab, ["title"] = "T", ["name"] = "N", ["lv"] = "L",
            ["dps"] = "D", ["description"] = "S", ["icon"] = "detail_hero_1", ["isUnlocked"] = false, ["id"] = 1, ["WeaponPage"] = false });
        var popup = (HeroPopup)manager.ActivePopup;
        Image icon = Get<Image>(popup, "icon");
        Assert.Equal(("N", "L", "D", "S", "detail_hero_1", Color.black), (Label(popup, "heroName"), Label(popup, "level"), Label(popup, "dps"), Label(popup, "description"), icon.sprite.name, icon.color));
        popup.Close();
        EngineHost.Advance(0.5f);

        manager.AddPopupToQueueAndShow(new Hashtable { [PopupProperty.Prefab] = prefab, ["WeaponPage"] = true });
        // A second show that passes only "WeaponPage" reuses the same popup object, which still
        // holds the earlier title and id.
        Assert.Equal((popup, "T", 1), (manager.ActivePopup, popup.Title.text, popup.Id));
    }

    [Fact]
    public void ActivePopupIsTheTopOfTheStackAndALevelLoadClearsIt()
    {
        manager.ShowMessagePopup("A", "");
        ProbePopup a = Active;
        manager.ShowMessagePopup("B", "");
        ProbePopup b = Active;
        // Closing a popup that is not on top leaves the top one active.
        a.Close();
        Assert.Same(b, manager.ActivePopup);
        manager.ShowMessagePopup("C", "");
        // Removing a popup that is not on top changes nothing. The call without an argument pops
        // C, leaving B active.
        manager.RemoveActivePopup(a);
        manager.RemoveActivePopup();
        Assert.Same(b, manager.ActivePopup);

        manager.QuitGamePopup();
        ProbePopup quit = Active;
        manager.ShowGemShopPopup();
        PopupManager second = null;
        EngineHost.RegisterScene("Next", () => second = Spawn<PopupManager>());
        // Loading a scene clears the active popup. The first manager stays the Instance, and the
        // one spawned by the new scene is destroyed; Unity's overloaded == makes the destroyed
        // object compare equal to null.
        SceneManager.LoadScene("Next");
        EngineHost.Frame();
        Assert.Null(manager.ActivePopup);
        Assert.Same(manager, PopupManager.Instance);
        Assert.True(second == null);

        // The shop waiting across the load is dropped with its parameters.
        manager.QuitGamePopup();
        quit.Close();
        EngineHost.Advance(0.5f);
        // The quit popup queued after the load shows next, not the shop queued before it, which
        // shows the queue was emptied.
        Assert.StartsWith("SimplePopup", Active.name);
    }

    [Fact]
    public void ScrollViewsAreOffWhileClosingAndBackOnAfterACompletedShow()
    {
        manager.ShowMessagePopup("A", "");
        ProbePopup popup = Active;
        var animation = popup.GetComponent<ScrollRectPopupAnimation>();
        var events = new List<string>();
        var shown = new UnityEvent();
        var closed = new UnityEvent();
        shown.AddListener(() => events.Add("shown"));
        closed.AddListener(() => events.Add("closed"));
        // Replaces the animation's events so the test can see when each one fires.
        EngineHost.SetField(animation, "OnPopupShown", shown);
        EngineHost.SetField(animation, "OnPopupClose", closed);
        ScrollRect list = popup.GetComponentInChildren<ScrollRect>();

        popup.Close();
        // Closing turns the ScrollRect off and fires the close event at once. Only a completed
        // show turns it back on and fires the shown event.
        Assert.False(list.enabled);
        Assert.Equal(new[] { "closed" }, events);
        popup.Show();
        EngineHost.Advance(0.5f);
        Assert.True(list.enabled);
        Assert.Equal(new[] { "closed", "shown" }, events);
    }
}
