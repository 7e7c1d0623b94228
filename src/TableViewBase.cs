/*
 * Base class for table view data sources. It hands itself to the TableView in Start and answers
 * row count, height and cell requests. It refreshes every cell in two passes, UpdateInformations
 * for fixed content and then UpdateProgressiveInformations for changing content. The refresh runs
 * on enable, and, while enabled, whenever localization changes or ActionController forces an
 * update.
 */
using UnityEngine;
using UnityEngine.UI;
using Prinovio;

/// <summary>
/// Class that can help you control TableView
/// </summary>
public abstract class TableViewBase : MonoBehaviour, ITableViewDataSource
{
    [SerializeField]
    protected TableView tableViewScript;
    [SerializeField]
    protected GameTableViewCell tableViewCell;

    public TableView TableViewScript
    {
        get
        {
            return tableViewScript;
        }
    }

    /// <summary>
    /// On the first enable, this runs before Start assigns dataSource.
    /// </summary>
    protected virtual void OnEnable()
    {
        UpdateInformations();
        UpdateProgressiveInformations();

        CalviNor.Localization.LocalizeUpdate += ForceUpdate;
        ActionController.OnForceUpdate += ForceUpdate;
    }

    protected virtual void OnDisable()
    {
        CalviNor.Localization.LocalizeUpdate -= ForceUpdate;
        ActionController.OnForceUpdate -= ForceUpdate;
    }

    protected virtual void Start()
    {
        tableViewScript.dataSource = this;
    }

    protected virtual void UpdateInformations()
    {
        // Each cell is cast to GameTableViewCell, so the table is expected to hold only that type.
        foreach (TableViewCell item in tableViewScript.GetAllCell())
        {
            (item as GameTableViewCell).UpdateInformations();
        }
    }

    protected virtual void UpdateProgressiveInformations()
    {
        foreach (TableViewCell item in tableViewScript.GetAllCell())
        {
            (item as GameTableViewCell).UpdateProgressiveInformations();
        }
    }

    protected virtual void ForceUpdate()
    {
        UpdateInformations();
        UpdateProgressiveInformations();
    }

    #region ITableViewDataSource

    /// <summary>
    /// Must override in child class, you must explain in this method, how many card you need
    /// </summary>
    /// <param name="tableView"></param>
    /// <returns></returns>
    public abstract int GetNumberOfRowsForTableView(TableView tableView);

    public virtual float GetHeightForRowInTableView(TableView tableView, int row)
    {
        // Every row gets the prefab's height, so a prefab 120 units tall makes each row 120.
        return (tableViewCell.transform as RectTransform).rect.height;
    }

    public virtual TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        // A pooled cell is reused by its reuse identifier, and a new clone is made only when none
        // is returned. Either way, the row number is set before the cell is returned.
        GameTableViewCell reusableCell = tableView.GetReusableCell(tableViewCell.reuseIdentifier) as GameTableViewCell;
        if (reusableCell == null)
        {
            reusableCell = Instantiate(tableViewCell);
        }

        reusableCell.SetRowNumber(row);

        return reusableCell;
    }

    #endregion
}
