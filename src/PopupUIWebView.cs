/*
 * A web view inside a popup that stays hidden until the popup has shown and a page has loaded.
 * When the parent popup reports it is shown, this RectTransform's screen rectangle is turned into
 * pixel margins so the native view covers just that area. The loaded callback then reveals the
 * view, and the popup closing hides it again. Handlers are attached on enable and detached on
 * disable, and the last instance to run Awake is the static Instance.
 */
using CalviNor;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PopupUIWebView : UIWebView {
    public static PopupUIWebView Instance;
    [SerializeField] SimplePopup parentPopup;

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Starts hidden; only CallOnLoaded makes it visible again.
        webViewObject.SetVisibility(false);
        parentPopup.PopupDidShowEvent += PopupDidShow;
        parentPopup.PopupWillCloseEvent += PopupWillClose;
        CallOnLoadedEvent += CallOnLoaded;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        parentPopup.PopupDidShowEvent -= PopupDidShow;
        parentPopup.PopupWillCloseEvent -= PopupWillClose;
        CallOnLoadedEvent -= CallOnLoaded;
    }

    public void PopupDidShow()
    {
        // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right in that order,
        // which the margin indices below rely on.
        Vector3[] worldCorners = new Vector3[4];
        ((RectTransform)transform).GetWorldCorners(worldCorners);

        Vector2[] screenCorners = new Vector2[4];

        for (int i = 0; i < worldCorners.Length; i++)
        {
            screenCorners[i] = RectTransformUtility.WorldToScreenPoint(Camera.main, worldCorners[i]);
        }

        // Screen y grows upward, so the top and right margins are measured from the far edges. On
        // a 1080x1920 camera with the top-left corner at y 1500, the top margin is 420.
        SetMargin((int)screenCorners[0].x, // left
             (int)(Camera.main.pixelRect.height - screenCorners[1].y), // top
             (int)(Camera.main.pixelRect.width - screenCorners[2].x), // right
             (int)screenCorners[0].y); // bottom
    }

    public void PopupWillClose()
    {
        webViewObject.SetVisibility(false);
    }

    protected virtual void CallOnLoaded(string msg)
    {
        webViewObject.SetVisibility(true);
    }
}
