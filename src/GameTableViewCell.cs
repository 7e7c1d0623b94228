/*
 * Base for table cells that keep their row number. When the table assigns a row, it refreshes
 * first their fixed information and then their progressive state; subclasses supply both
 * refreshes.
 */
using Prinovio;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public abstract class GameTableViewCell : TableViewCell
{
    //----------------------------------------------------------
    #region PubProperties
    //--------------------------------- 
    public int RowNumber { get; protected set; }
    //--------------------------------- 
    #endregion
    //----------------------------------------------------------
    #region PubMethods
    //--------------------------------- 
    public override void SetRowNumber(int rowNumber)
    {
        RowNumber = rowNumber;
        // Order matters: HeroCell's progressive refresh reads the hero and level cap loaded by
        // UpdateInformations.
        UpdateInformations();
        UpdateProgressiveInformations();
    }

    public abstract void UpdateProgressiveInformations();

    public abstract void UpdateInformations();
    //--------------------------------- 
    #endregion
    //----------------------------------------------------------
}
