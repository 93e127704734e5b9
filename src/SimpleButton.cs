using UnityEngine;

public class SimpleButton : MonoBehaviour {

    public UnityEngine.Events.UnityEvent clicked;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    /// <summary>
    /// Unity calls this only when the mouse is released over the same collider it was pressed on.
    /// </summary>
    void OnMouseUpAsButton()
    {

        if (clicked != null)
            clicked.Invoke();
    }
}
