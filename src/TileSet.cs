/*
 * Maps element ids to prefabs. The dictionary is built lazily from the serialized groups the first
 * time a prefab is requested.
 */
using UnityEngine;
using System.Collections.Generic;

public class TileSet : MonoBehaviour {

	public string id;
	[System.Serializable]
	public class MapElementsGroup
	{
		public string id;
		public GameObject[] mapElements;
	}

	public MapElementsGroup[] mapElements;
	public Dictionary<string,GameObject> mapElementsDict;

	public GameObject[] startPlatform;
	public GameObject[] finishPlatform;
	public GameObject[] baseMaps;



	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void initialize(){
		mapElementsDict = new Dictionary<string, GameObject> ();
		foreach (MapElementsGroup group in mapElements) {
			foreach (GameObject obj in group.mapElements) {
				// The key is the MapElement id when the prefab has that component, otherwise the
				// object name. Dictionary.Add throws if two prefabs share a key.
				if (obj.GetComponent<MapElement>()) {
					mapElementsDict.Add (obj.GetComponent<MapElement> ().id, obj);
				} else {
					mapElementsDict.Add (obj.name, obj);
				}
			}
		}
	}

	public GameObject getTilePrefab(string id){
		if (mapElementsDict == null) {
			initialize ();
		}
		// An unknown id is logged and returns null, so callers must handle a missing prefab.
		if (!mapElementsDict.ContainsKey (id)) {
			print ("ERROR: no se encontro la pieza " + id);
			return null;
		}
		return mapElementsDict [id];
	}
}
