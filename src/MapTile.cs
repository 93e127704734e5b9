using UnityEngine;

public class MapTile : MonoBehaviour {
	public Transform center;
	public bool convex=true;

	// Use this for initialization
	void Start () {
		 
		center = transform.FindChild ("center");
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void OnPlayerEnters(Player player){
		if (center) {
		
			player.transform.SetParent (center);

		} else {
			player.transform.rotation = this.transform.rotation;
			player.transform.SetParent (null);
				


		}
	}
}
