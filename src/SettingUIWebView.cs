/*
 * A web view embedded in the settings popup for news pages. NewsPageOpened fits the native view to
 * this RectTransform's screen rectangle and loads the event news page when the network is up. The
 * view stays hidden until the loaded callback shows it, and the what's-new close event hides it.
 * Messages from page script are dispatched by name to open the Facebook page, jump to the shop, or
 * queue the bingo popup; the last two also close the settings popup. Handlers are attached on
 * enable and removed on disable.
 */
using CalviNor;
using System.Collections;
using UnityEngine;

public class SettingUIWebView : UIWebView {
    public static SettingUIWebView Instance;
    [SerializeField] private SettingPopup settingPopup;
    private TableViewBase tableView;

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        webViewObject.SetVisibility(false);
        settingPopup.whatsNewClosed += ClosePage;

        CallOnLoadedEvent += CallOnLoaded;
        CallFromJSEvent += CallFromJS;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        settingPopup.whatsNewClosed -= ClosePage;

        CallOnLoadedEvent -= CallOnLoaded;
        CallFromJSEvent -= CallFromJS;
    }

    public void NewsPageOpened()
    {
        Vector3[] worldCorners = new Vector3[4];
        ((RectTransform)transform).GetWorldCorners(worldCorners);

        Vector2[] screenCorners = new Vector2[4];

        for(int i = 0; i < worldCorners.Length; i++)
        {
            screenCorners[i] = RectTransformUtility.WorldToScreenPoint(Camera.main, worldCorners[i]);
        }

        // Corners at bottom-left (100,200), top-left (100,900) and top-right (980,900) on a
        // 1080x1920 camera give margins of left 100, top 1020, right 100 and bottom 200.
        SetMargin((int)screenCorners[0].x, // left
             (int)(Camera.main.pixelRect.height - screenCorners[1].y), // top
             (int)(Camera.main.pixelRect.width - screenCorners[2].x), // right
             (int)screenCorners[0].y); // bottom

        ShowEventWebview();
    }

    public void ClosePage()
    {
        webViewObject.SetVisibility(false);
    }

    protected virtual void CallOnLoaded(string msg)
    {
        webViewObject.SetVisibility(true);
    }

    public void ShowEventWebview()
    {
        // With no network no load starts, so CallOnLoaded is not reached from here and the view
        // keeps its current visibility.
        if(PluginWrapper.Instance.IsNetworkAvailable)
            LoadUrlAsync(PluginWrapper.Instance.EventNewsLink);
    }

    public void ShowUpdateWebview()
    {
        if (PluginWrapper.Instance.IsNetworkAvailable)
            LoadUrlAsync(PluginWrapper.Instance.UpdateNewsLink);
    }

    /// <summary>
    /// Matching is exact and case-sensitive; any other message is ignored.
    /// </summary>
    public void CallFromJS(string msg)
    {
        switch(msg)
        {
            case "facebook":
                // The Facebook page opens only when the age check passes, and the settings popup
                // stays open in both cases.
                if (PluginWrapper.Instance.IsValidAge)
                {
                    Debug.Log("WhatsNewExternal");
                    PluginWrapper.Instance.ShowFBPage();
                }
                break;

            case "iapBundle":
                // The order is: switch to the shop menu, select its effect tab, reset that table's
                // scroll by scene path, then close settings.
                MenuController.Instance.SwitchMenu(MenuContent.Shop);
                MenuController.Instance.SwitchToShopEffect();
                tableView = ScrollToTop("Menus/ShopMenu/ShopEffect");
                settingPopup.Close();
                break;

            case "bingo":
                // The queued popup gets a parameter table holding only its prefab.
                Hashtable parameter = new Hashtable();
                parameter[PopupProperty.Prefab] = PopupManager.Instance.GetPopupPrefab(PopupPrefab.BingoPopup);
                PopupManager.Instance.AddPopupToQueueAndShow(parameter);
                settingPopup.Close();
                break;
        }
    }

    /// <summary>
    /// GameObject.Find only returns active objects, so the path must be active; otherwise it
    /// returns null and the next line throws.
    /// </summary>
    public TableViewBase ScrollToTop(string path)
    {
        TableViewBase table = GameObject.Find(path).GetComponent<TableViewBase>();
        table.TableViewScript.scrollY = 0f;
        return table;
    }
}
