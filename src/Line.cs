/*
 * Runs one reel of the slot machine. RollCells shifts the tiles by one position, can force
 * targetType into slot 0, and tweens every tile. The last line on the final roll tells the machine
 * to prepare the award.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Line : MonoBehaviour
{
    public int idx;
    public SlotMachine slotMachine;
    /// <summary>
    /// 当前显示的6个
    /// </summary>
    public Tile[] items;
    public int targetType;

    /// <summary>
    /// 滚动cell，打乱，只保留6个
    /// </summary>
    public void RollCells(bool isLast, bool shouldSetTarget)
    {
        List<Tile> cells = new List<Tile>();

        // With totalCell 6, items[5] becomes idx 0 and items[0..4] become idx 1..5.
        int endIdx = PayData.totalCell - 1;
        items[endIdx].idx = 0;
        cells.Add(items[endIdx]);
        int targetIdx = 0;
        for (var i = 0; i < endIdx; i++)
        {
            items[i].idx = i + 1;
            cells.Add(items[i]);
            if (items[i].GetTileType() == targetType)
            {
                // The last matching tile wins. With no match targetIdx stays 0, so only slot 0
                // changes, to targetType.
                targetIdx = i + 1;
            }
        }

        if (shouldSetTarget)
        {
            cells[targetIdx].SetTileType(cells[0].GetTileType());
            cells[0].SetTileType(targetType);
        }

        // Runs before the tweens start, only on the last line's final roll.
        if (isLast && idx == slotMachine.totalLine - 1)
        {
            slotMachine.BeforeShowAward();
        }

        items = cells.ToArray();
        for (var i = 0; i < PayData.totalCell; i++)
        {
            items[i].TweenMoveTo(isLast);
        }
    }

    /// <summary>
    /// Null slots are skipped.
    /// </summary>
    internal bool Have(int type)
    {
        foreach (var item in items)
        {
            if (item != null)
                if (item.GetTileType() == type)
                {
                    return true;
                }
        }
        return false;
    }
}
