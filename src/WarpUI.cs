using UnityEngine;

public class WarpUI : MonoBehaviour {

	public TextMesh idText;
	public TextMesh exitIdText;

	public delegate void SimpleDelegate();
	public SimpleDelegate onClick;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnMouseUpAsButton(){
		if (onClick != null) {
			onClick ();
		}
	}
}
