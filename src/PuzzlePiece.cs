/*
 * A draggable puzzle piece made of same-coloured PuzzleCell squares: mainCell plus the copies that
 * expand adds while the board is generated. positions holds the grid coordinates the piece covers.
 * While dragged, Update eases the piece toward the pointer; on release it reports through
 * OnPieceDrop. PuzzleGameplay then calls placed, or goBack, after which Update eases the piece
 * back more slowly. canPlace tests each square with point raycasts against the PuzzleCells and
 * PuzzlePieces layers.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class PuzzlePiece : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public delegate void PieceDrop(PuzzlePiece piece, Vector2 dragLocalPos);
    public PieceDrop OnPieceDrop;

    public PuzzleCell mainCell;

    private bool dragged;
    private bool moving;

    public bool isPlaced;
    
    private Vector2 dragLocalPos;
    private Vector2 targetPosition;
    private Vector2 startDragPosition;

    /// <summary>
    /// Start adds mainCell to this list; expand adds each copy as it is created.
    /// </summary>
    private List<PuzzleCell> cells = new List<PuzzleCell>();

    private List<Vector2> positions = new List<Vector2>();

    /// <summary>
    /// Last square of this piece the pointer entered; OnEndDrag passes its local position to
    /// OnPieceDrop.
    /// </summary>
    private PuzzleCell selected;

    private int colorIndex;

    /// <summary>
    /// Zero means not yet recorded; the first drag stores the position the piece started from.
    /// </summary>
    private Vector2 startPosition = Vector2.zero;

    // Use this for initialization
    void Start()
    {
        cells.Add(mainCell);
        // Assignment rather than += makes the cell report only to this piece.
        mainCell.OnSelected = new PuzzleCell.CellDelegate(onCellSelected);
    }

    // Update is called once per frame
    void Update()
    {
        // Lerp factors of 20*deltaTime while dragging and 5*deltaTime while returning: at 60 fps
        // that closes about a third or a twelfth of the remaining distance each frame.
        if (dragged)
            transform.position = Vector2.Lerp(transform.position, targetPosition, Time.deltaTime * 20);
        else if (moving)
            transform.position = Vector2.Lerp(transform.position, targetPosition, Time.deltaTime * 5);
    }

    public void setTargetPosition(int x, int y)
    {
        positions.Add(new Vector2(x, y));
    }

    public void setColor(int colorIndex)
    {
        this.colorIndex = colorIndex;
        // mainCell is coloured directly because the piece is coloured right after it is
        // instantiated, before Start has added mainCell to cells.
        mainCell.setColor(colorIndex);
        foreach (PuzzleCell cell in cells)
        {
            cell.setColor(colorIndex);
        }
    }

    /// <summary>
    /// Collects each free orthogonal neighbour of the covered positions, without duplicates, picks
    /// one at random, marks it filled and clones mainCell onto that grid cell. It returns false
    /// when there is no free neighbour. For example, a piece only at (0,2) on an 8x5 board can grow
    /// to (0,1), (1,2) or (0,3) if they are free.
    /// </summary>
    public bool expand(ref bool[,] filledCells, PuzzleGrid grid)
    {
        List<Vector2> directions = new List<Vector2>();
        int width = filledCells.GetLength(0);
        int height = filledCells.GetLength(1);
        foreach (Vector2 position in positions)
        {
            if (position.x > 0 && filledCells[(int)position.x -1, (int)position.y] == false && !directions.Contains(new Vector2(position.x - 1, position.y)))
            {
                directions.Add(new Vector2(position.x - 1, position.y));
            }
            if (position.y > 0 && filledCells[(int)position.x, (int)position.y - 1] == false && !directions.Contains(new Vector2(position.x, position.y - 1)))
            {
                directions.Add(new Vector2(position.x, position.y - 1));
            }
            if (position.x < width-1 && filledCells[(int)position.x +1, (int)position.y] == false && !directions.Contains(new Vector2(position.x + 1, position.y)))
            {
                directions.Add(new Vector2(position.x + 1, position.y));
            }
            if (position.y < height-1 && filledCells[(int)position.x, (int)position.y +1] == false && !directions.Contains(new Vector2(position.x, position.y + 1)))
            {
                directions.Add(new Vector2(position.x, position.y + 1));
            }
        }

        if (directions.Count > 0)
        {
            Vector2 selectedPosition = directions[Random.Range(0, directions.Count)];
            filledCells[(int)selectedPosition.x, (int) selectedPosition.y] = true;
            positions.Add(selectedPosition);

            GameObject newCellGo = Instantiate(mainCell.gameObject);
            newCellGo.transform.SetParent(transform);
            newCellGo.transform.localScale = mainCell.transform.localScale;

            newCellGo.transform.position = grid.get((int)selectedPosition.x, (int)selectedPosition.y).transform.position;
            PuzzleCell newCell = newCellGo.GetComponent<PuzzleCell>();
            // The copy's OnSelected is set to this piece's handler, so entering any square updates
            // selected.
            newCell.OnSelected = new PuzzleCell.CellDelegate(onCellSelected);
            newCell.setColor(colorIndex);
            cells.Add(newCell);
            return true;
        }
        return false;
    }

    public void setTouchable(bool touchable)
    {
        mainCell.setTouchable(touchable);
        foreach (PuzzleCell cell in cells)
        {
            cell.setTouchable(touchable);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        dragged = true;
        moving = false;
        // The pointer's offset from the piece is kept, so the piece stays under the same grip
        // point as it moves.
        dragLocalPos = eventData.position - (Vector2)transform.position;
        // The piece's own squares are switched off, so they don't catch pointer events or physics
        // raycasts while it moves.
        setTouchable(false);
        // Moving the piece to the last sibling draws it on top of the other pieces under the same
        // parent.
        transform.SetAsLastSibling();
        startDragPosition = transform.position;

        if (startPosition == Vector2.zero)
            startPosition = transform.position;

        GameSFX.instance.Play(GameSFX.instance.levantaPieza);
    }

    public void OnDrag(PointerEventData eventData)
    {
        targetPosition = eventData.position - dragLocalPos;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        dragged = false;
        // The piece jumps to the release point instead of waiting for the easing, so the drop
        // checks use where it was let go.
        transform.position = eventData.position - dragLocalPos;

        // OnPieceDrop runs while this piece's colliders are still off, so canPlace and the snap
        // raycast hit only the grid and other pieces.
        if (OnPieceDrop != null)
            OnPieceDrop(this, selected.transform.localPosition);
        setTouchable(true);
        GameSFX.instance.Play(GameSFX.instance.dejaPieza);
    }
    
    public void onCellSelected(PuzzleCell cell)
    {
        selected = cell;
    }

    /// <summary>
    /// The drop fails if any square sits over a grid cell that already has a piece over it; squares
    /// outside the grid don't block it.
    /// </summary>
    public bool canPlace()
    {
        foreach (PuzzleCell cell in cells)
        {
            // ya hay piezas colocadas
            RaycastHit2D hit = Physics2D.Raycast(cell.transform.position, Vector2.zero, 100, LayerMask.GetMask("PuzzleCells"));
            if (hit.collider != null)
            {
                RaycastHit2D hitPiece = Physics2D.Raycast(cell.transform.position, Vector2.zero, 100, LayerMask.GetMask("PuzzlePieces"));
                if (hitPiece.collider != null)
                {
                    return false;
                }
            }
        }
        return true;
    }

    public void placed()
    {
        moving = false;

        isPlaced = true;
    }

    /// <summary>
    /// The piece returns to where this drag began, but a piece that was placed goes back to its
    /// first recorded position and loses its placed state.
    /// </summary>
    public void goBack()
    {
        moving = true;
        targetPosition = startDragPosition;

        if (isPlaced)
        {
            targetPosition = startPosition;
            isPlaced = false;
        }
	}

    /// <summary>
    /// The piece eases back to its first recorded position whatever its placed state.
    /// </summary>
    public void goStart()
    {
        moving = true;
        targetPosition = startPosition;
    }
}
