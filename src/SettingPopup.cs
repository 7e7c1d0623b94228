using CalviNor;

/// <summary>
/// The settings popup, whose news page is a web view; whatsNewClosed tells that page the popup is
/// closing.
/// </summary>
public class SettingPopup : SimplePopup
{
    public event MethodVoid whatsNewClosed;

    public override void Close()
    {
        if (whatsNewClosed != null) whatsNewClosed();
        base.Close();
    }
}
