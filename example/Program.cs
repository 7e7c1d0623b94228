// The start. Unity is the host of these scripts; here this program does the host's part: it builds
// the objects a scene would hold (engine scenes are not written), runs frames, and prints what the
// game's code did.
using System;
using System.Threading;
using CalviNor;
using Prinovio;
using Prinovio.Examples;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>Prinovio's sample list: ten rows, each counting how often its cell came into view.</summary>
    private class CounterList : MonoBehaviour, ITableViewDataSource
    {
        public VisibleCounterCell template;

        void Start() { GetComponent<TableView>().dataSource = this; }

        public int GetNumberOfRowsForTableView(TableView tableView) { return 10; }

        public float GetHeightForRowInTableView(TableView tableView, int row) { return 40f; }

        public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
        {
            var cell = tableView.GetReusableCell(template.reuseIdentifier) as VisibleCounterCell;
            if (cell == null) cell = Instantiate(template);
            cell.SetRowNumber(row);
            cell.NotifyBecameVisible();
            return cell;
        }
    }

    public static void Main()
    {
        foreach (string popup in new[] { "SimplePopup", "StorePopup" })
        {
            EngineHost.Prefab("Prefab/Popup/" + popup, () => new GameObject(popup, typeof(ScrollRectPopupAnimation), typeof(SimplePopup)));
        }
        VisibleCounterCell template = EngineHost.Prefab(null, () =>
        {
            var cell = new GameObject("Cell", typeof(RectTransform), typeof(VisibleCounterCell)).GetComponent<VisibleCounterCell>();
            cell.m_rowNumberText = new GameObject("Row", typeof(Text)).GetComponent<Text>();
            cell.m_visibleCountText = new GameObject("Count", typeof(Text)).GetComponent<Text>();
            cell.m_rowNumberText.transform.SetParent(cell.transform, false);
            cell.m_visibleCountText.transform.SetParent(cell.transform, false);
            return cell.gameObject;
        }).GetComponent<VisibleCounterCell>();

        // The scene.
        var canvas = new GameObject("Canvas", typeof(Canvas));
        new GameObject("PopupContainer", typeof(PopupContainer)).transform.SetParent(canvas.transform, false);
        new GameObject("PopupManager", typeof(PopupManager));
        new GameObject("Dispatcher", typeof(Dispatcher));
        var list = new GameObject("List", typeof(TableView), typeof(CounterList));
        list.GetComponent<ScrollRect>().content = new GameObject("Content", typeof(RectTransform)).transform as RectTransform;
        list.GetComponent<ScrollRect>().content.SetParent(list.transform, false);
        list.GetComponent<CounterList>().template = template;

        PopupManager popups = PopupManager.Instance;
        popups.ShowMessagePopup("txt_welcome", "txt_welcome_content");
        Console.WriteLine("message popup shown at once under " + popups.ActivePopup.transform.parent.name);
        popups.ShowGemShopPopup();
        SimplePopup store = popups.ActivePopup;
        popups.QuitGamePopup();
        SimplePopup quit = store.transform.parent.GetChild(2).GetComponent<SimplePopup>();
        EngineHost.Advance(1f);
        Console.WriteLine("queued: " + store.name + " active " + store.gameObject.activeSelf + ", " + quit.name + " waiting behind it, active " + quit.gameObject.activeSelf);
        store.Close();
        EngineHost.Advance(1f);
        Console.WriteLine(store.name + " closed, active " + store.gameObject.activeSelf + "; the queued quit popup now active " + quit.gameObject.activeSelf
            + ", and the manager's active popup: " + (popups.ActivePopup == quit));

        var worker = new Thread(() => Dispatcher.Instance.Enqueue(() => Console.WriteLine("dispatcher: ran on thread " + Thread.CurrentThread.ManagedThreadId)));
        worker.Start();
        worker.Join();
        Console.WriteLine("dispatcher: enqueued on thread " + worker.ManagedThreadId + ", running a frame on thread " + Thread.CurrentThread.ManagedThreadId);
        EngineHost.Frame();

        TableView table = list.GetComponent<TableView>();
        Console.WriteLine("table, rows in view:");
        foreach (VisibleCounterCell cell in table.GetAllCell()) Console.WriteLine("  " + cell.m_rowNumberText.text + ", " + cell.m_visibleCountText.text);
        table.scrollY = 200;
        Console.WriteLine("table scrolled down 200, its cells reused:");
        foreach (VisibleCounterCell cell in table.GetAllCell()) Console.WriteLine("  " + cell.m_rowNumberText.text + ", " + cell.m_visibleCountText.text);
    }
}
