/*
 * Covers the screen with a grid of fog images, one per unitSize square, and cuts holes around
 * given units by giving each cell a four-bit value that picks one of its sprites. Awake builds the
 * grid from the UI size and hides it. showFog activates the grid and shows every cell at value 0.
 * updateFog(rolePos) clears the values, stamps a square of marks around each unit's screen
 * position, then calls the parameterless updateFog to turn each value into a sprite. cellCount and
 * drawnList are rebuilt on every call, so only the current positions count.
 */
using System.Collections.Generic;
using common;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 战争迷雾： 基于单位的矩阵
/// 记录 cells[x][y] 值，用以判断对应矩阵单位的组合；然后显示不同的迷雾单位
/// </summary>
public class BattleFog : MonoBehaviour
{
    public RectTransform         root;
    public Image                 imgPrefab;
    public Sprite[]              sprites;

    public int                   unitSize     = 64;

    /// <summary>
    /// Each value is the sum of 1, 2, 4 and 8 added by the up to four marks that touch the cell, so
    /// it runs from 0 to 15 and sprites needs at least 16 entries.
    /// </summary>
    public int[,]                cellCount;
    private Image[,]             cellImg;
    private int                  sizeX;
    private int                  sizeY;

    /// <summary>
    /// 可挖洞大小，洞伸出的 +1，始端在自身位置， 2、2 的半径范围得上+1格，
    /// </summary>
    public int                   halfHoleSize = 2;
    /// <summary>
    /// Holds iY * sizeX + iX for each point stamped in the current update, so overlapping holes
    /// from nearby units add each bit to a cell only once.
    /// </summary>
    public List<int>             drawnList    = new List<int>();

    private void Awake()
    {
        // The UI size is divided by unitSize and rounded up, so a partial unit at the right or top
        // edge still gets a tile.
        sizeX = (int) Mathf.Ceil(UIModule.instance.actualWidth / unitSize);
        sizeY = (int) Mathf.Ceil(UIModule.instance.actualHeight / unitSize);

        cellCount = new int[sizeX, sizeY];
        cellImg = new Image[sizeX, sizeY];

        var img = null as Image;
        var rect = null as RectTransform;
        // Tiles are unitSize wide but spaced width / sizeX apart on both axes.
        var ox = (int) (UIModule.instance.actualWidth / sizeX);
        for (var x = 0; x < sizeX; x++)
        {
            for (var y = 0; y < sizeY; y++)
            {
                img = Instantiate(imgPrefab).GetComponent<Image>();
                rect = img.rectTransform;
                rect.SetParent(root, false);
                rect.anchoredPosition = new Vector2(x * ox, y * ox);
                rect.sizeDelta = new Vector2(unitSize, unitSize);

                cellImg[x, y] = img;
            }
        }

        // The fog stays hidden until showFog is called.
        hideFog();
    }

    /// <summary>
    /// 清空数据，所有瓦片不可见
    /// </summary>
    public void clearFogData()
    {
        // Every value goes back to 0, which updateFog shows as sprites[0] on every tile.
        drawnList.Clear();
        for (var x = 0; x < sizeX; x++)
        for (var y = 0; y < sizeY; y++)
            cellCount[x, y] = 0;
    }

    public void hideFog()
    {
        gameObject.SetActive(false);
    }

    public void showFog()
    {
        gameObject.SetActive(true);
        // Clearing before updateFog makes the fog appear with sprites[0] on every tile and no
        // holes.
        clearFogData();
        updateFog();
    }

    public void updateFog()
    {
        for (var x = 0; x < sizeX; x++)
        for (var y = 0; y < sizeY; y++)
        {
            // Any value of 16 or more is clamped to 15, so the index stays inside a 16-sprite
            // array.
            if (cellCount[x, y] >= 16)
                cellCount[x, y] = 15;

            cellImg[x, y].sprite = sprites[cellCount[x, y]];
        }
    }

    public void updateFog(List<Transform> rolePos)
    {
        clearFogData();
        var row = null as int[];
        var iX = 0;
        var iY = 0;
        var cellX = 0;
        var cellY = 0;
        var cellIdx = 0;
        // Side length of the square of marks; halfHoleSize 2 gives a 5 by 5 square.
        var holeNum = halfHoleSize * 2 + 1;
        var v = Vector3.zero;

        for (var index = 0; index < rolePos.Count; index++)
        {
            v = Camera.main.WorldToViewportPoint(rolePos[index].position);
            // The viewport position becomes a grid point and is shifted back by halfHoleSize - 1.
            // With halfHoleSize 2 and a unit at point 10, cellX is 9, marks land on 9 to 13, and
            // cells 8 to 13 change.
            cellX = (int) Mathf.Round(v.x * UIModule.instance.actualWidth / unitSize) - halfHoleSize + 1;
            cellY = (int) Mathf.Round(v.y * UIModule.instance.actualHeight / unitSize) - halfHoleSize + 1;

            for (var i = 0; i < holeNum; i++)
            {
                iY = cellY + i;
                for (var j = 0; j < holeNum; j++)
                {
                    iX = cellX + j;
                    // Row and column 0 are skipped because each mark also writes to iX - 1 and iY
                    // - 1; points outside the grid are skipped as well.
                    if (iX <= 0 || iY <= 0 || iX >= sizeX || iY >= sizeY)
                        continue;

                    cellIdx = iY * sizeX + iX;
                    // A point already stamped for another unit is skipped, so its bits are added
                    // only once.
                    if (drawnList.Contains(cellIdx))
                        continue;
                    drawnList.Add(cellIdx);

                    // edge cell
                    var xSub1 = iX - 1;
                    // Each mark adds a different bit to each of the four cells that meet at it: 1
                    // to the cell below-left, 2 below, 4 to the left and 8 to its own cell.
                    var ySub1 = iY - 1;
                    cellCount[xSub1, ySub1] += 1;
                    cellCount[iX, ySub1] += 2;
                    cellCount[xSub1, iY] += 4;
                    cellCount[iX, iY] += 8;
                }
            }
        }

        // Maps the new values to sprites.
        updateFog();
    }
}
