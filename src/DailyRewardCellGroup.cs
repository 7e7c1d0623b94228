/*
 * Gives each cell in the list its list position as its day index.
 */
using System.Collections.Generic;
using UnityEngine;

public class DailyRewardCellGroup : MonoBehaviour
{
    [SerializeField] private List<DailyRewardCell> cellList;

    public void UpdateCells()
    {
        for (int i = 0; i < cellList.Count; i++)
        {
            cellList[i].SetIndex(i);
        }
    }
}
