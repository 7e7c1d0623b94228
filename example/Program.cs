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
        EngineHost.Prefab("Prefab/Popup/SimplePopup", () => new GameObject("SimplePopup", typeof(ScrollRectPopupAnimation), typeof(SimplePopup)));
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
        list.GetComponent<TableView>().dataSource = list.GetComponent<CounterList>();

        PopupManager popups = PopupManager.Instance;
        popups.ShowMessagePopup("txt_welcome", "txt_welcome_content");
        Console.WriteLine("active popup: " + popups.ActivePopup.name + " under " + popups.ActivePopup.transform.parent.name);
        popups.QuitGamePopup();
        EngineHost.Advance(1f);
        popups.ActivePopup.Close();
        EngineHost.Advance(1f);
        Console.WriteLine("after closing it the queued popup shows: " + popups.ActivePopup.gameObject.activeSelf);

        var worker = new Thread(() => Dispatcher.Instance.Enqueue(() => Console.WriteLine("dispatched to thread " + Thread.CurrentThread.ManagedThreadId)));
        worker.Start();
        worker.Join();
        Console.WriteLine("main thread " + Thread.CurrentThread.ManagedThreadId + ", running a frame");
        EngineHost.Frame();

        TableView table = list.GetComponent<TableView>();
        foreach (VisibleCounterCell cell in table.GetAllCell()) Console.WriteLine(cell.m_rowNumberText.text + ": " + cell.m_visibleCountText.text);
        table.scrollY = 200;
        Console.WriteLine("scrolled to 200:");
        foreach (VisibleCounterCell cell in table.GetAllCell()) Console.WriteLine(cell.m_rowNumberText.text + ": " + cell.m_visibleCountText.text);
    }
}
