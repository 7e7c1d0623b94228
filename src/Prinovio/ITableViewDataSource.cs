namespace Prinovio
{
	/// <summary>
	/// What a TableView asks for its rows.
	/// </summary>
	public interface ITableViewDataSource
	{
		int GetNumberOfRowsForTableView(TableView tableView);

		float GetHeightForRowInTableView(TableView tableView, int row);

		TableViewCell GetCellForRowInTableView(TableView tableView, int row);
	}
}
