/*
 * Builds and owns the grid of PuzzleCell objects, centred on this object, and gives access to them
 * by column and row. It also tracks which cell the pointer is over through the cells' select and
 * deselect callbacks.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PuzzleGrid : MonoBehaviour
{
    public GameObject cellPrefab;
    public Vector2 cellSize = new Vector2(50,50);

    private PuzzleCell[,] _cells;
    private int _width;
    private int _height;

    private PuzzleCell _selected;

    public PuzzleCell[,] cells
    {
        get { return _cells; }
    }

    public int width
    {
        get { return _width; }
    }

    public int height
    {
        get { return _height; }
    }

    public PuzzleCell selected
    {
        get { return _selected; }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void createGrid(int w, int h)
    {
        // _cells is replaced right after clearing, so lookups only ever see the new cells.
        clearGrid();

        _width = w;
        _height = h;
        _cells = new PuzzleCell[w, h];

        // Offsets the first cell so the grid is centred: with w 8 and cellSize.x 50, x starts at
        // -175 and the last column lands at +175.
        Vector2 startPosition = new Vector2(-(w - 1) * cellSize.x / 2, -(h - 1) * cellSize.y / 2);
        float posX = 0;
        float posY = 0;

        for (int y = 0; y < h; y++)
        {
            for (int x = 0; x < w; x++)
            {
                PuzzleCell newCell = Instantiate(cellPrefab).GetComponent<PuzzleCell>();
                newCell.transform.SetParent(transform);
                newCell.GetComponent<RectTransform>().localPosition = startPosition+new Vector2(posX, posY);
                newCell.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                // Indexed as [column, row], the same order used by get and by the filled-cell maps
                // in PuzzlePiece.expand.
                cells[x, y] = newCell;
                newCell.OnSelected += new PuzzleCell.CellDelegate(onCellSelected);
                newCell.OnDeselected += new PuzzleCell.CellDelegate(onCellDeselected);
                posX += cellSize.x;
            }
            posY += cellSize.y;
            posX = 0;
        }
    }

    public void clearGrid()
    {
        List<GameObject> children = new List<GameObject>();
        foreach (Transform child in transform)
            children.Add(child.gameObject);
        children.ForEach(child => Destroy(child));
    }

    /// <summary>
    /// Out-of-range indexes, or a grid that has not been built yet, give null instead of throwing.
    /// </summary>
    public PuzzleCell get(int x, int y)
    {
        try {
            return cells[x, y];
        }catch(System.Exception)
        {
            return null;
        }
    }

    public void onCellSelected(PuzzleCell cell)
    {
        _selected = cell;
    }

    public void onCellDeselected(PuzzleCell cell)
    {
        // The selection is cleared only if the exited cell is still the selected one, so an enter
        // on the next cell that arrives before this exit is kept.
        if (_selected == cell)
            _selected = null;
    }
}
