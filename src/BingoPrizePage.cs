/*
 * On Start, creates one BingoPrizeCell under content for each entry in the bingo prize table. Each
 * time the page is enabled again, every created cell is relocalized. On the first enable the list
 * is still empty, because OnEnable runs before Start.
 */
using System.Collections.Generic;
using UnityEngine;
using CalviNor;

public class BingoPrizePage : MonoBehaviour
{
    [SerializeField]
    protected Transform content;
    private List<BingoPrizeCell> cellList = new List<BingoPrizeCell>();

    private void OnEnable()
    {
        foreach(BingoPrizeCell cell in cellList)
        {
            cell.OnLocalize();
        }
    }
    private void Start()
    {
        foreach(BingoPrizeData data in DataCenter.BingoPrizesDataDic.Values)
        {
            GameObject go = ReuseableObjectManager.Instantiate("Prefab/BingoPrizeCell", content);
            BingoPrizeCell childCell = go.GetComponent<BingoPrizeCell>();
            childCell.SetData(data);
            cellList.Add(childCell);
        }
    }
}
