/*
 * Describes a placeable map piece: its footprint in cells, the offset of its visual from the
 * anchor cell, whether it rotates, and its grid anchor. It finds warp and puzzle components among
 * its children on demand. It switches physics on when the game starts, and destroys the children
 * it had at Start when it is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapElement : MonoBehaviour
{
    public delegate void SimpleDelegate();
    public SimpleDelegate gameStartEvent;

    public string id;
    public Texture icon;
    /// <summary>
    /// Footprint in cells; MakerMain rotates it into a signed size before collecting the covered
    /// cells.
    /// </summary>
    public Vector2 blocksSize = new Vector2(1, 1);
    public Vector2 centerPosition;
    public bool rotates = true;

    [HideInInspector]
    public int x;

    [HideInInspector]
    public int y;
    
    private Warp warp;
    private PuzzleWarp puzzle;

    private List<GameObject> originalChildrens = new List<GameObject>();

    public bool deleteTool
    {
        // An element with id "delete" acts as the eraser in placeMapElement.
        get { return id == "delete"; }
    }

    public bool isTerrain
    {
        // Any element carrying a MapTile counts as terrain and uses the terrain slot of a cell.
        get { return GetComponent<MapTile>() != null; }
    }
    
    public int rotation
    {
        // Rounded and wrapped: a z angle of 270.4 gives 270, and 360 gives 0.
        get { return Mathf.RoundToInt(transform.eulerAngles.z) % 360; }
    }

    void Start()
    {
        if (id == null || id == string.Empty)
            id = gameObject.name;

        foreach(Transform child in transform)
        {
            originalChildrens.Add(child.gameObject);
        }
    }

    public Warp getWarp()
    {
        // A found component is cached; when none exists the search runs again on every call.
        if (warp == null)
        {
            warp = this.GetComponentInChildren<Warp>();
        }
        return warp;
    }

    public PuzzleWarp getPuzzle()
    {
        if (puzzle == null)
        {
            puzzle = this.GetComponentInChildren<PuzzleWarp>();
        }
        return puzzle;
    }

    void Update()
    {

    }

    public void remove()
    {
    }

    /// <summary>
    /// Makes the body dynamic for play. Catching here means a throwing element does not stop the
    /// later elements in MakerMain's gameStartEvent chain.
    /// </summary>
    public void onGameStart()
    {
        try
        {

            if (GetComponent<Rigidbody>() != null)
                GetComponent<Rigidbody>().isKinematic = false;

            if (gameStartEvent != null)
                gameStartEvent();
        }
        catch { }
    }

    /// <summary>
    /// Destroys only the children recorded at Start, ignoring any failure.
    /// </summary>
    void OnDestroy()
    {
        // Destroy all children
        foreach(GameObject go in originalChildrens)
        {
            try
            {
                GameObject.Destroy(go);
            }
            catch { }
        }
    }
}
