/*
 * Switches between named MelreNiaScreen objects. Start indexes screensList by GameObject name, and
 * goTo hides the current screen before it shows the requested one. The class can also load scenes
 * and quit the application.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class MelreNiaNavigationManager : MonoBehaviour {

    public MelreNiaScreen[] screensList;

    public MelreNiaScreen current;

    Dictionary<string, MelreNiaScreen> screens;

	// Use this for initialization
	void Start () {
        screens = new Dictionary<string, MelreNiaScreen>();

        foreach(MelreNiaScreen s in screensList)
        {
            // Dictionary.Add throws on a duplicate key, so each screen in screensList needs a
            // distinct name.
            screens.Add(s.name, s);
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void goTo(string name)
    {
        // An unknown name only prints a message and leaves the current screen shown.
        if(screens.ContainsKey(name))
        {

            if(current!=null)
                close();

            current = screens[name];
            current.setVisible(true);

        }else{
            print("no se enconto la screen "+name);
        }
    }

    public void gotoScene(string name)
    {
        SceneManager.LoadScene(name);
    }

    public void exitGame()
    {
        Application.Quit();
    }

    public void close()
    {
        if(current)
			current.setVisible(false);
        current = null;
    }

    public void quit()
    {
        Application.Quit();
    }
}
