using UnityEngine;

namespace Prinovio
{
	/// <summary>
	/// A row of a TableView. Cells with the same reuseIdentifier take each other's place when rows
	/// scroll in and out.
	/// </summary>
	public abstract class TableViewCell : MonoBehaviour
	{
		/// <summary>
		/// When set, the reuse identifier; otherwise cells are reused by their type's name.
		/// </summary>
		public string customReuseId;

		public virtual string reuseIdentifier
		{
			get
			{
				return string.IsNullOrEmpty(customReuseId) ? GetType().Name : customReuseId;
			}
		}

		public virtual void SetRowNumber(int rowNumber)
		{
		}
	}
}
