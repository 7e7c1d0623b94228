using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Prinovio
{
	/// <summary>
	/// A vertical list under a ScrollRect. It asks its data source for the rows and keeps cells only
	/// for the rows in view, stacked down the scroll rect's content from the top. Cells that leave
	/// the view wait, inactive, until a row asks for a cell with their reuseIdentifier.
	/// </summary>
	[RequireComponent(typeof(ScrollRect))]
	public class TableView : MonoBehaviour
	{
		private ITableViewDataSource m_dataSource;
		private bool m_requiresReload;
		private float[] m_rowTops = new float[1];
		private readonly SortedDictionary<int, TableViewCell> m_visibleCells = new SortedDictionary<int, TableViewCell>();
		private readonly Dictionary<string, Stack<TableViewCell>> m_reusableCells = new Dictionary<string, Stack<TableViewCell>>();
		private float m_shownScrollY;

		/// <summary>
		/// Setting the data source loads it on the next frame.
		/// </summary>
		public ITableViewDataSource dataSource
		{
			get { return m_dataSource; }
			set
			{
				m_dataSource = value;
				m_requiresReload = true;
			}
		}

		private RectTransform Content
		{
			get { return GetComponent<ScrollRect>().content; }
		}

		private float ViewHeight
		{
			get { return (transform as RectTransform).rect.height; }
		}

		/// <summary>
		/// How far the list is scrolled down from the top, kept between 0 and the end of the list.
		/// </summary>
		public float scrollY
		{
			get { return Content.anchoredPosition.y; }
			set
			{
				float max = Mathf.Clamp(m_rowTops[m_rowTops.Length - 1] - ViewHeight, 0f, float.MaxValue);
				Content.anchoredPosition = new Vector2(Content.anchoredPosition.x, Mathf.Clamp(value, 0f, max));
				RefreshVisibleRows();
			}
		}

		/// <summary>
		/// Asks the data source again for the row count, heights and the cells in view.
		/// </summary>
		public void ReloadData()
		{
			if (m_dataSource == null)
			{
				return;
			}
			m_requiresReload = false;
			foreach (TableViewCell cell in m_visibleCells.Values)
			{
				StoreReusableCell(cell);
			}
			m_visibleCells.Clear();

			int rows = m_dataSource.GetNumberOfRowsForTableView(this);
			m_rowTops = new float[rows + 1];
			for (int row = 0; row < rows; row++)
			{
				m_rowTops[row + 1] = m_rowTops[row] + m_dataSource.GetHeightForRowInTableView(this, row);
			}
			Content.sizeDelta = new Vector2(Content.sizeDelta.x, m_rowTops[rows]);
			// Keeps the scroll within the new length and fills the view.
			scrollY = scrollY;
		}

		public TableViewCell GetReusableCell(string reuseIdentifier)
		{
			Stack<TableViewCell> cells;
			if (!m_reusableCells.TryGetValue(reuseIdentifier, out cells) || cells.Count == 0)
			{
				return null;
			}
			return cells.Pop();
		}

		/// <summary>
		/// The cells in view, in row order.
		/// </summary>
		public List<TableViewCell> GetAllCell()
		{
			return new List<TableViewCell>(m_visibleCells.Values);
		}

		void Update()
		{
			if (m_requiresReload)
			{
				ReloadData();
			}
			else if (scrollY != m_shownScrollY)
			{
				RefreshVisibleRows();
			}
		}

		private void RefreshVisibleRows()
		{
			m_shownScrollY = scrollY;
			float top = scrollY, bottom = scrollY + ViewHeight;
			foreach (int row in new List<int>(m_visibleCells.Keys))
			{
				if (m_rowTops[row + 1] <= top || m_rowTops[row] >= bottom)
				{
					StoreReusableCell(m_visibleCells[row]);
					m_visibleCells.Remove(row);
				}
			}
			for (int row = 0; row < m_rowTops.Length - 1 && m_rowTops[row] < bottom; row++)
			{
				if (m_rowTops[row + 1] > top && !m_visibleCells.ContainsKey(row))
				{
					AddCell(row);
				}
			}
		}

		private void AddCell(int row)
		{
			TableViewCell cell = m_dataSource.GetCellForRowInTableView(this, row);
			cell.transform.SetParent(Content, false);
			(cell.transform as RectTransform).anchoredPosition = new Vector2(0f, -m_rowTops[row]);
			cell.gameObject.SetActive(true);
			m_visibleCells[row] = cell;
		}

		private void StoreReusableCell(TableViewCell cell)
		{
			cell.gameObject.SetActive(false);
			if (!m_reusableCells.ContainsKey(cell.reuseIdentifier))
			{
				m_reusableCells[cell.reuseIdentifier] = new Stack<TableViewCell>();
			}
			m_reusableCells[cell.reuseIdentifier].Push(cell);
		}
	}
}
