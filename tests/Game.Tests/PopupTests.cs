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
    public readonly List<string> log = new List<string>();
    public Hashtable Parameters { get { return parameters; } }

    void Awake()
    {
        PopupWillShowEvent += () => log.Add("willShow");
        PopupDidShowEvent += () => log.Add("didShow");
        PopupWillCloseEvent += () => log.Add("willClose");
        PopupDidCloseEvent += () => log.Add("didClose");
    }

    protected override void InitPopup() { log.Add("init"); }

    public override void PopupDidShow() { log.Add("shown"); }
}

public class PopupTests : EngineTest
{
    private readonly PopupManager manager;

    public PopupTests()
    {
        foreach (string name in new[] { "SimplePopup", "StorePopup", "LoadingPopup", "MathGatePopup" })
        {
            EngineHost.Prefab("Prefab/Popup/" + name, () =>
            {
                var go = new GameObject(name, typeof(ScrollRectPopupAnimation), typeof(ProbePopup));
                new GameObject("List", typeof(ScrollRect)).transform.SetParent(go.transform);
                return go;
            });
        }
        manager = Spawn<PopupManager>();
    }

    private ProbePopup Active { get { return (ProbePopup)manager.ActivePopup; } }

    [Fact]
    public void ShowPopupInitsAndShowsTheParametersUnderTheContainer()
    {
        var container = Spawn<PopupContainer>();
        manager.ShowMessagePopup("txt_title", "txt_desc");
        ProbePopup popup = Active;
        Assert.Equal(new[] { "init", "willShow" }, popup.log);
        Assert.Same(container.transform, popup.transform.parent);
        Assert.Equal("txt_title", popup.Parameters[PopupProperty.Title]);
        Assert.Equal("txt_ok", ((ButtonFormat)popup.Parameters[PopupProperty.ConfirmButton]).ButtonText);

        EngineHost.Advance(0.5f);
        Assert.Equal(new[] { "init", "willShow", "shown", "didShow" }, popup.log);
        Assert.Equal(Vector3.one, popup.transform.localScale);

        popup.BackAction();
        EngineHost.Advance(0.5f);
        Assert.Equal(new[] { "willClose", "didClose" }, popup.log.GetRange(4, 2));
        Assert.False(popup.gameObject.activeSelf);
        Assert.Null(manager.ActivePopup);
    }

    [Fact]
    public void WithoutAContainerPopupsGoUnderTheManagerAndInternetPopupsNameTheirProblem()
    {
        manager.NoInternetPopup();
        manager.UnstableInternetPopup();
        Assert.Same(manager.transform, Active.transform.parent);
        Assert.Equal("txt_unstable_internet", Active.Parameters[PopupProperty.Description]);
        manager.RemoveActivePopup();
        Assert.Equal("txt_connection_fail", Active.Parameters[PopupProperty.Description]);
    }

    [Fact]
    public void QueuedPopupsShowOneAtATimeWithTheirOwnParametersInOrder()
    {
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
        Assert.Equal(("M", "A"), (message.Parameters[PopupProperty.Title], Active.Parameters[PopupProperty.Title]));
        Active.Close();
        EngineHost.Advance(0.5f);
        Assert.Equal("txt_quit_game", Active.Parameters[PopupProperty.Title]);
        Assert.Null(((ButtonFormat)Active.Parameters[PopupProperty.DismissButton]).ButtonAction);
        Assert.False(EngineHost.QuitRequested);
        ((ButtonFormat)Active.Parameters[PopupProperty.ConfirmButton]).ButtonAction();
        Assert.True(EngineHost.QuitRequested);
    }

    [Theory]
    [InlineData(0.5f, 2f, 0.6f, false)]
    [InlineData(99f, 1f, 1f, true)]
    [InlineData(0f, 0f, 0f, true)]
    public void AdvanceLoadingPopupClosesWhenTheConditionHoldsOrTimesOut(float holdsAt, float timeout, float closesAt, bool timedOut)
    {
        int timeouts = 0;
        var popup = (ProbePopup)manager.ShowAdvanceLoadingPopup(() => Time.time >= holdsAt, () => timeouts++, timeout);
        Assert.StartsWith("LoadingPopup", popup.name);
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
    public void MathGateStandsBeforeTheActionUntilTheAgeIsValid()
    {
        int runs = 0;
        UnityAction action = () => runs++;
        manager.HandleShowMathGatePopup(action);
        Assert.StartsWith("MathGatePopup", Active.name);
        Assert.Same(action, Active.Parameters["callback"]);
        Assert.Equal(0, runs);

        manager.RemoveActivePopup();
        PluginWrapper.Instance.IsValidAge = true;
        manager.HandleShowMathGatePopup(action);
        Assert.Equal(1, runs);
        Assert.Null(manager.ActivePopup);
    }

    [Fact]
    public void ActivePopupIsTheTopOfTheStackAndALevelLoadClearsIt()
    {
        manager.ShowMessagePopup("A", "");
        ProbePopup a = Active;
        manager.ShowMessagePopup("B", "");
        ProbePopup b = Active;
        a.Close();
        Assert.Same(b, manager.ActivePopup);
        manager.ShowMessagePopup("C", "");
        manager.RemoveActivePopup(a);
        manager.RemoveActivePopup();
        Assert.Same(b, manager.ActivePopup);

        manager.QuitGamePopup();
        ProbePopup quit = Active;
        manager.ShowGemShopPopup();
        PopupManager second = null;
        EngineHost.RegisterScene("Next", () => second = Spawn<PopupManager>());
        SceneManager.LoadScene("Next");
        EngineHost.Frame();
        Assert.Null(manager.ActivePopup);
        Assert.Same(manager, PopupManager.Instance);
        Assert.True(second == null);

        // The shop waiting across the load is dropped with its parameters.
        manager.QuitGamePopup();
        quit.Close();
        EngineHost.Advance(0.5f);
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
        EngineHost.SetField(animation, "OnPopupShown", shown);
        EngineHost.SetField(animation, "OnPopupClose", closed);
        ScrollRect list = popup.GetComponentInChildren<ScrollRect>();

        popup.Close();
        Assert.False(list.enabled);
        Assert.Equal(new[] { "closed" }, events);
        popup.Show();
        EngineHost.Advance(0.5f);
        Assert.True(list.enabled);
        Assert.Equal(new[] { "closed", "shown" }, events);
    }
}
