/*
 * Switches between named GameObject screens by activating them. Start indexes screensList by name,
 * goTo deactivates the current screen and activates the requested one, and close deactivates the
 * current one. The class can also load scenes and quit.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class NavigationManager : MonoBehaviour {

    public GameObject[] screensList;

    public GameObject current;
    public GameObject loader;

    Dictionary<string, GameObject> screens;

	// Use this for initialization
	void Start () {
        screens = new Dictionary<string, GameObject>();

        foreach (GameObject s in screensList)
        {
            // Duplicate names make Dictionary.Add throw.
            screens.Add(s.name, s);
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void goTo(string name)
    {
        // A name missing from the dictionary only prints a message, and the current screen stays
        // active.
        if (screens.ContainsKey(name))
        {

            if(current!=null)
                close();

            current = screens[name];
            current.SetActive(true);

        }else{
            print("no se enconto la screen "+name);
        }
    }

    public void gotoScene(string name)
    {
        SceneManager.LoadScene(name);
    }

    public void back()
    {

    }

    public void close()
    {
        if(current)
            current.SetActive(false);
        current = null;
    }

    public void quit()
    {
        Application.Quit();
    }
}
