using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour {

    public string scene;

	// Use this for initialization
	void Start () {
        // Loads the named scene as soon as this object starts, replacing the current scene.
        SceneManager.LoadScene(scene);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
