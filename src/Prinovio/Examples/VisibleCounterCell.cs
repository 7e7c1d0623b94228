/*
 * Example table cell that labels its row and counts how often it was reported visible; the count
 * is never reset when the row changes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Prinovio.Examples
{
	public class VisibleCounterCell : TableViewCell
	{
		public Text m_rowNumberText;
		public Text m_visibleCountText;
		
		private int m_numTimesBecameVisible;
		
		public override void SetRowNumber (int rowNumber)
		{
			m_rowNumberText.text = "Row " + rowNumber.ToString();
		}
		
		public void NotifyBecameVisible ()
		{
			m_numTimesBecameVisible++;
			m_visibleCountText.text = "# rows this cell showed : " + m_numTimesBecameVisible.ToString();
		}
	}
}
