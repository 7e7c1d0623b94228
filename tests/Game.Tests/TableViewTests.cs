/*
 * Tests TableView with two data sources. Rows derives from TableViewBase and serves count rows of
 * a 40-high prefab cell reused under "row". Counters implements ITableViewDataSource directly and
 * pools VisibleCounterCell instances. Table() puts the view on an inactive object with a content
 * RectTransform for its ScrollRect. Cells appear one frame after activation, and scrolling reuses
 * them.
 */
using System.Linq;
using Prinovio;
using Prinovio.Examples;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TableViewTests : EngineTest
{
	public class Cell : GameTableViewCell
	{
		/// <summary>
		/// Counts UpdateInformations calls so tests can see how often a cell redraws.
		/// </summary>
		public int infos;
		public override void UpdateInformations() => infos++;
		public override void UpdateProgressiveInformations() { }
	}

	public class Rows : TableViewBase
	{
		public int count = 5;
		public override int GetNumberOfRowsForTableView(TableView t) => count;
	}

	public class Counters : MonoBehaviour, ITableViewDataSource
	{
		public VisibleCounterCell cell;
		public int GetNumberOfRowsForTableView(TableView t) => 10;
		public float GetHeightForRowInTableView(TableView t, int row) => 40;
		public TableViewCell GetCellForRowInTableView(TableView t, int row)
		{
			// Reuses a pooled cell or instantiates the prefab, and marks it visible each time it
			// is handed out.
			var c = t.GetReusableCell(cell.reuseIdentifier) as VisibleCounterCell ?? Instantiate(cell);
			c.NotifyBecameVisible();
			return c;
		}
	}

	RectTransform content;
	TableView view;

	GameObject Table()
	{
		view = Off<TableView>();
		var go = view.gameObject;
		content = new GameObject("C", typeof(RectTransform)).transform as RectTransform;
		content.SetParent(go.transform, false);
		go.GetComponent<ScrollRect>().content = content;
		return go;
	}

	Rows RowTable()
	{
		var cell = EngineHost.Prefab(null, () => new GameObject("Cell", typeof(RectTransform), typeof(Cell))).GetComponent<Cell>();
		((RectTransform)cell.transform).sizeDelta = new Vector2(100, 40);
		cell.customReuseId = "row";
		var rows = Table().AddComponent<Rows>();
		EngineHost.SetField(rows, "tableViewScript", view);
		EngineHost.SetField(rows, "tableViewCell", cell);
		rows.gameObject.SetActive(true);
		return rows;
	}

	Cell[] Cells() => view.GetAllCell().Cast<Cell>().ToArray();

	[Fact]
	public void RowsAndCellsComeFromTheDataSourceOnTheNextFrame()
	{
		RowTable();
		Assert.Empty(Cells());
		EngineHost.Frame();
		// Three rows are laid out 40 apart going down, and the content is 5 × 40 = 200 high.
		Assert.Equal(new[] { 0, 1, 2 }, Cells().Select(c => c.RowNumber));
		Assert.Equal(new[] { 0f, -40f, -80f }, Cells().Select(c => ((RectTransform)c.transform).anchoredPosition.y));
		Assert.All(Cells(), c => Assert.Same(content, c.transform.parent));
		Assert.Equal(200, content.sizeDelta.y);
	}

	[Fact]
	public void ScrollingRecyclesCellsAndClamps()
	{
		RowTable();
		EngineHost.Frame();
		content.anchoredPosition = new Vector2(0, 100);
		EngineHost.Frame();
		// At offset 100 the first row is 100 / 40 rounded down, row 2. The three cells are
		// recycled, not added.
		Assert.Equal(new[] { 2, 3, 4 }, Cells().Select(c => c.RowNumber));
		Assert.Equal(3, content.childCount);
		view.scrollY = -50;
		Assert.Equal(new[] { 0, 1, 2 }, Cells().Select(c => c.RowNumber));
		view.scrollY = 1000;
		// Scroll is clamped: -50 becomes 0 and 1000 becomes 100, the most the 200-high content
		// allows here.
		Assert.Equal(100, view.scrollY);
	}

	[Fact]
	public void ReloadDataRereadsRowsAndPoolsSpareCellsByReuseId()
	{
		var rows = RowTable();
		EngineHost.Frame();
		rows.count = 1;
		view.ReloadData();
		Assert.Single(Cells());
		Assert.Equal(40, content.sizeDelta.y);
		// The spare cell is pooled inactive under its custom reuse id, not under its class name.
		Assert.False(view.GetReusableCell("row").gameObject.activeSelf);
		Assert.Null(view.GetReusableCell(nameof(Cell)));
	}

	[Fact]
	public void CellsRedrawOnLanguageChangeAndForceUpdateWhileEnabled()
	{
		var go = RowTable().gameObject;
		EngineHost.Frame();
		var loc = Spawn<CalviNor.Localization>();
		var actions = Spawn<ActionController>();
		loc.UpdateLocalization();
		actions.ForceUpdate();
		// Three redraws: the initial load, the language change and the forced update.
		Assert.All(Cells(), c => Assert.Equal(3, c.infos));
		go.SetActive(false);
		loc.UpdateLocalization();
		actions.ForceUpdate();
		go.SetActive(true);
		// While disabled both updates are missed, and re-enabling redraws once, so the count goes
		// to 4.
		Assert.All(Cells(), c => Assert.Equal(4, c.infos));
	}

	[Fact]
	public void VisibleCounterCellCountsAgainWhenBackInView()
	{
		var cell = EngineHost.Prefab(null, () => new GameObject("Cell", typeof(Text), typeof(VisibleCounterCell))).GetComponent<VisibleCounterCell>();
		cell.m_visibleCountText = cell.GetComponent<Text>();
		var counters = Table().AddComponent<Counters>();
		counters.cell = cell;
		counters.gameObject.SetActive(true);
		view.dataSource = counters;
		EngineHost.Frame();
		view.scrollY = 200;
		view.scrollY = 0;
		Assert.Equal(3, content.childCount);
		// Each of the three pooled cells was handed out at 0, at 200 and at 0 again, so each has
		// counted 3.
		Assert.All(view.GetAllCell(), c => Assert.EndsWith(": 3", ((VisibleCounterCell)c).m_visibleCountText.text));
	}
}
