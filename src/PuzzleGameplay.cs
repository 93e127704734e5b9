/*
 * Runs the timed puzzle. startGame clears old pieces, rebuilds the grid, starts the layout
 * coroutine and resets the timer. createPieces seeds each piece in its own column at a random row,
 * then grows the pieces in turn until every grid cell belongs to one of them. After that it moves
 * each piece to a scatter point. Drops are checked with point raycasts, and OnWin fires once every
 * cell has a piece over it. Running out of time fires OnLose instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PuzzleGameplay : MonoBehaviour
{
    public delegate void Win();
    public Win OnWin;

    public delegate void Lose();
    public Lose OnLose;

    public GameObject PiecePrefab;

    public int width = 8;
    public int height = 5;
    public int pieces = 6;
    public float time = 60f;

    public PuzzleGrid grid;
    public Transform piecesParent;
    public Transform scatteresPositions;

    [HideInInspector]
    public float currentTime;

    private bool playing;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (playing)
        {
            currentTime -= Time.deltaTime;
            // Clearing playing first makes the loss fire only once.
            if (currentTime < 0)
            {
                playing = false;
                if(OnLose != null)
                    OnLose();
            }

            // Debug
            if(Input.GetKeyDown(KeyCode.F12)){
                playing = false;
                if (OnWin != null)
                    OnWin();
            }

        }
	}

    public void startGame()
    {
        playing = true;
        clearPieces();
        grid.createGrid(width, height);
        StartCoroutine(createPieces(pieces, 0f));
        // With a zero delay the coroutine has no waits before its final yield, so the pieces are
        // fully laid out before the timer is set.
        currentTime = time;
    }

    public void clearPieces()
    {
        List<GameObject> children = new List<GameObject>();
        foreach (Transform child in piecesParent)
            children.Add(child.gameObject);
        // Children are collected first and destroyed afterwards, so the loop never walks a
        // hierarchy it is changing.
        children.ForEach(child => Destroy(child));
    }

    public IEnumerator createPieces(int cantPieces, float delay)
    {
        bool[,] cellFilled = new bool[grid.width, grid.height];
        List<PuzzlePiece> piecesList = new List<PuzzlePiece>();

        int x = -1;
        int y = 0;
        int filledCells = 0;

        for (int i = 0; i < cantPieces; i++)
        {
            // Halfway through, when there are fewer pieces than columns, x jumps by 1 to
            // width-pieces so that some columns stay empty. With width 8 and 6 pieces, the columns
            // used are 0,1,2 and then either 4,5,6 or 5,6,7. The largest jump puts the last piece
            // in column width-1.
            if (i == cantPieces / 2 && cantPieces < grid.width)
            {
                x += UnityEngine.Random.Range(1,grid.width-cantPieces+1);
            }

            x++;
            y = UnityEngine.Random.Range(0,grid.height);
            Transform cell = grid.get(x, y).transform;

            GameObject newPieceGo = Instantiate(PiecePrefab);
            newPieceGo.transform.SetParent(piecesParent);
            newPieceGo.transform.localScale = new Vector3(1, 1, 1);
            newPieceGo.transform.position = cell.transform.position;

            PuzzlePiece newPiece = newPieceGo.GetComponent<PuzzlePiece>();
            newPiece.setColor(i);
            newPiece.setTouchable(true);
            newPiece.setTargetPosition(x, y);
            newPiece.OnPieceDrop += new PuzzlePiece.PieceDrop(onPieceDrop);

            piecesList.Add(newPiece);
            filledCells++;
            cellFilled[x, y] = true;

            if(delay>0)
                yield return new WaitForSeconds(delay);
        }
        int totalCells = grid.width * grid.height;
        print("filled cells "+filledCells+"/"+totalCells);
        int pieceIndex = 0;
        // Pieces are cycled round-robin, and only turns where a piece actually grew add to
        // filledCells. A piece with no free neighbour returns false, and the loop moves on to the
        // next piece.
        while (filledCells < totalCells)
        {
            if (pieceIndex > piecesList.Count - 1)
                pieceIndex = 0;
            filledCells += piecesList[pieceIndex++].expand(ref cellFilled,grid)?1:0;
            if (delay > 0f)
                yield return new WaitForSeconds(delay);
        }

        // Localizar las piezas en los scatteresPositions
        for(int i = 0; i < piecesList.Count; i++)
        {
            // Child i of scatteresPositions receives piece i, so it needs at least as many
            // children as there are pieces.
            piecesList[i].transform.position = scatteresPositions.GetChild(i).position;
            if(delay > 0f)
                yield return new WaitForSeconds(delay);
        }
        
        yield return null;
    }

    public void onPieceDrop(PuzzlePiece piece, Vector2 dragLocalPos)
    {
        // A piece with a square over an already-covered grid cell is sent back without further
        // checks.
        if (piece.canPlace() == false)
        {
            piece.goBack();
            return;
        }

        // A zero direction makes the raycast a point test at the piece's origin; a hit snaps the
        // piece onto that grid cell.
        RaycastHit2D hit = Physics2D.Raycast(piece.transform.position, Vector2.zero, 100, LayerMask.GetMask("PuzzleCells"));
        if (hit.collider != null)
        {
            piece.transform.position = hit.collider.transform.position;
            piece.placed();
            // The piece is made touchable before the victory check, so its own squares count as
            // covering their cells.
            piece.setTouchable(true);
            checkVictory();
        }
        else
        {
            // Dropped off the grid, the piece stays where it was released and no longer counts as
            // placed.
            piece.isPlaced = false;
        }
    }

    public void checkVictory()
    {
        print("checkVictory");
        int hits = 0;
        PuzzleCell cell;
        PuzzleCell[,] cells = grid.cells;
        bool missing = false;
        // The scan stops at the first uncovered cell, so hits reaches cells.Length only when every
        // cell is covered.
        for (int x = 0; x < cells.GetLength(0) && !missing; x++)
        {
            for (int y = 0; y < cells.GetLength(1); y++)
            {
                cell = cells[x, y];

                RaycastHit2D hit = Physics2D.Raycast(cell.position, Vector2.zero, 100, LayerMask.GetMask("PuzzlePieces"));

                if (hit.collider != null)
                {
                    hits++;
                }
                else
                {
                    missing = true;
                    break;
                }
            }
        }

        print("hits " + hits + "/" + grid.cells.Length);
        if (hits >= grid.cells.Length)
        {
            playing = false;
            if (OnWin != null)
                OnWin();
        }
    }
}
