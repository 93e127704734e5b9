/*
 * Palette slot that shows a prefab's icon on a sprite renderer, with a selection highlight the bar
 * toggles.
 */
using UnityEngine;

public class MapElementUI : MonoBehaviour 
{
    public GameObject sprite;
    public GameObject selected;

    public GameObject mapElement;
    
	// Use this for initialization
	void Start () 
    {
        // An element assigned in the inspector is applied here, and every slot starts unselected.
        if (mapElement != null)
            setMapElement(mapElement);

        setSelected(false);
	}
	
	// Update is called once per frame
	void Update () 
    {
	    
	}

    public void setMapElement(GameObject mapElement)
    {

        // Clearing first means a null element, or one without an icon, shows a blank slot rather
        // than the previous icon.
        sprite.GetComponent<Renderer>().material.mainTexture = null;

        this.mapElement = mapElement;

        if (mapElement != null)
            if (mapElement.GetComponent<MapElement>() != null)
                if (mapElement.GetComponent<MapElement>().icon != null)
                    sprite.GetComponent<Renderer>().material.mainTexture = mapElement.GetComponent<MapElement>().icon;

    }

    public GameObject getMapElementPrefab()
    {
        return mapElement;
    }

    public void setSelected(bool value)
    {
        selected.SetActive(value);
    }

}
