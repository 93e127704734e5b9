/*
 * Row of palette slots for one tile set group. It fills its slots from a prefab array and forwards
 * the chosen slot's prefab to MakerMain.
 */
using UnityEngine;

public class MapElementsBarUI : MonoBehaviour 
{

    public MapElementUI[] elementsUI;
    public MakerMain makerMain;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void setElements(GameObject[] elements)
    {
        // Filling stops at the first empty slot. Slots past the number of elements are cleared,
        // and elements beyond the number of slots are not shown.
        for (int i = 0; i < elementsUI.Length; i++)
        {
            if (elementsUI[i] == null)
                break;

            if (i < elements.Length)
            {
                elementsUI[i].setMapElement(elements[i]);
            }
            else
            {
                elementsUI[i].setMapElement(null);
            }
        }
    }

    /// <summary>
    /// Only the matching slot is highlighted. A slot with no prefab leaves MakerMain's selection
    /// unchanged, since setSelectedPrefab ignores null.
    /// </summary>
    public void setSelectedItem(MapElementUI item)
    {
        foreach (MapElementUI ui in elementsUI)
        {
            if (ui != null)
            {
                ui.setSelected(ui == item);
            }
        }
        makerMain.setSelectedPrefab(item.getMapElementPrefab());
    }

}
