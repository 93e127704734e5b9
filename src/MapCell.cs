/*
 * Grid slot holding at most one terrain element and one non-terrain element. canPlace checks only
 * the slot that matches the element's kind, so terrain and an object can share a cell. It keeps
 * its own x and y for the editor, and hides both marker objects on start.
 */
using UnityEngine;


public class MapCell : MonoBehaviour 
{
    public GameObject availableCell;
    public GameObject unavailableCell;
    private MapElement terrain;
    private MapElement element;

    public int x;
    public int y;

    void Start()
    {
        unmark();
    }

    public void unmark()
    {
        availableCell.SetActive(false);
        unavailableCell.SetActive(false);
    }

    void Update()
    {

    }

    /// <summary>
    /// A terrain tile fits wherever no terrain is set, even if the cell already holds an object.
    /// </summary>
    public bool canPlace(MapElement obj)
    {
        if (obj.isTerrain)
        {
            return terrain == null;
        }
        else
        {
            return element == null;
        }
    }

    /// <summary>
    /// Returns false and changes nothing when the matching slot is taken.
    /// </summary>
    public bool placeElement(MapElement obj)
    {
        if (! canPlace(obj))
            return false;
        
        if (obj.isTerrain)
        {
            terrain = obj;
        }
        else
        {
            element = obj;
        }

        return true;
    }

    public MapTile getTerrain()
    {
        if (terrain != null)
        {
            return terrain.GetComponent<MapTile>();
        }
        return null;
    }

    /// <summary>
    /// Terrain comes first when both are set. The result is never null: an empty cell returns an
    /// empty array.
    /// </summary>
    public MapElement[] getElements()
    {
        if (terrain != null)
        {
            if (element != null)
                return new MapElement[] { terrain, element };

            return new MapElement[] { terrain };
        }
        else
        {
            if (element != null)
                return new MapElement[] { element };
        }
        // return empty
        return new MapElement[0];
    }

    /// <summary>
    /// Each held element gets remove() and is destroyed, and its slot is cleared so canPlace
    /// accepts new pieces.
    /// </summary>
    public void removeElements()
    {
        if (element != null)
        {
            element.remove();
            GameObject.Destroy(element.gameObject);
            element = null;
        }

        if (terrain != null)
        {
            terrain.remove();
            GameObject.Destroy(terrain.gameObject);
            terrain = null;
        }
    }
}
