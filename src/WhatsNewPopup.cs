/*
 * A what's-new popup that shows event or update news in a PopupUIWebView. Each show loads the
 * event page, and two buttons switch pages, coloring the active one blue and the other gray. A
 * checkbox toggles "don't show again", and closing with it checked saves the plugin's news version
 * in GameSave. Messages from page script open the Facebook page, jump to the shop, or queue the
 * bingo popup; the last two close this popup.
 */
using CalviNor;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class WhatsNewPopup : SimplePopup {

    [SerializeField] Image check;
    [SerializeField] Sprite blueButton;
    [SerializeField] Sprite grayButton;
    [SerializeField] Image eventButtonImage;
    [SerializeField] Image updateButtonImage;
    [SerializeField] PopupUIWebView uiWebView;

    private bool boxIsChecked;
    private TableViewBase tableView;

    /// <summary>
    /// Subscribes through the serialized reference, while pages load through
    /// PopupUIWebView.Instance.
    /// </summary>
    private void OnEnable()
    {
        uiWebView.CallFromJSEvent += WebViewCallExternal;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        uiWebView.CallFromJSEvent -= WebViewCallExternal;
    }

    /// <summary>
    /// The check image's enabled state decides the toggle, and boxIsChecked follows it.
    /// </summary>
    public void DontShowAgain()
    {
        if (check.enabled == false)
        {
            check.enabled = true;
            boxIsChecked = true;
        }
        else
        {
            check.enabled = false;
            boxIsChecked = false;
        }
    }

    public override void Close()
    {
        base.Close();
        // The version is saved only when checked; an unchecked close leaves the stored version
        // unchanged.
        if (boxIsChecked == true)
        {
            GameSave.NewsVersion = PluginWrapper.Instance.NewsVersionNum;
        }
    }

    public void OpenUpdateWebview()
    {
        PopupUIWebView.Instance.LoadUrlAsync(PluginWrapper.Instance.UpdateNewsLink);
        Debug.Log("UpdateNewsLink: " + PluginWrapper.Instance.UpdateNewsLink);
        updateButtonImage.sprite = blueButton;
        eventButtonImage.sprite = grayButton;
    }

    public void OpenEventWebview()
    {
        PopupUIWebView.Instance.LoadUrlAsync(PluginWrapper.Instance.EventNewsLink);
        Debug.Log("EventNewsLink: " + PluginWrapper.Instance.EventNewsLink);
        updateButtonImage.sprite = grayButton;
        eventButtonImage.sprite = blueButton;
    }

    /// <summary>
    /// The event page is the default tab on every show.
    /// </summary>
    public override void PopupDidShow()
    {
        OpenEventWebview();
    }

    public void WebViewCallExternal(string msg)
    {
        switch(msg)
        {
            // Accepts the message with or without a leading space.
            case " facebook":
            case "facebook":
                if (PluginWrapper.Instance.IsValidAge)
                {
                    Debug.Log("WhatsNewExternal");
                    PluginWrapper.Instance.ShowFBPage();
                }
                break;

            case "iapBundle":
                MenuController.Instance.SwitchMenu(MenuContent.Shop);
                MenuController.Instance.SwitchToShopEffect();
                tableView = ScrollToTop("Menus/ShopMenu/ShopEffect");
                // This is the popup's own Close override, so a checked box also saves the news
                // version here.
                Close();
                break;

            case "bingo":
                Hashtable parameter = new Hashtable();
                parameter[PopupProperty.Prefab] = PopupManager.Instance.GetPopupPrefab(PopupPrefab.BingoPopup);
                PopupManager.Instance.AddPopupToQueueAndShow(parameter);
                Close();
                break;
        }
    }


    /// <summary>
    /// GameObject.Find needs the object at this path to be active; otherwise it returns null and
    /// the next line throws.
    /// </summary>
    public TableViewBase ScrollToTop(string path)
    {
        TableViewBase table = GameObject.Find(path).GetComponent<TableViewBase>();
        table.TableViewScript.scrollY = 0f;
        return table;
    }
}
