using UnityEngine;
using Newtonsoft.Json;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds references to the editor's menu and save UI objects. It has no behaviour of its own.
/// </summary>
public class EditorPopups : MonoBehaviour {

    public GameObject MenuUI;

    public GameObject SaveMenuUI;

    public GameObject SaveLoaderUI;
    public GameObject SavedUI;
    public InputField saveNameInput;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
