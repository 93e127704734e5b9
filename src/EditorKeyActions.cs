/*
 * Maps keyboard input to level-editor actions on the MakerMain component. Each frame, the arrow
 * keys are copied into the MakerCamera's direction flags. The keypad keys pick a tile prefab or
 * the delete tool, F2 switches between editing and playing, and F5 and F6 save or open a level.
 * Start records the player's transform once, and every mode switch restores it. The player's
 * collider and the inControl object are turned on only while playing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EditorKeyActions : MonoBehaviour {

    public GameObject deleteTool;

    public MakerMain editor;

    public GameObject player;

    /// <summary>
    /// Captured in Start so that changeMode can put the player back where the scene placed it,
    /// whatever happened during play.
    /// </summary>
    Quaternion playerStartRotation;
    Vector3 playerStartPosition;
    Vector3 playerStartScale;

    public GameObject inControl;

    public InputField fileNameInput;

    MakerCamera camera;

    // Use this for initialization
    void Start () {
        // MakerCamera is read from the editor's object, not this one, and Update writes to it
        // every frame.
        camera = editor.GetComponent<MakerCamera>();

        playerStartRotation = player.transform.rotation;
        playerStartPosition = player.transform.position;
        playerStartScale = player.transform.localScale;

        // Sets the collider and control state to match the starting mode, using the same pairing
        // that changeMode applies on each switch.
        if (editor.startInPlayMode)
        {
            inControl.SetActive(true);
            player.GetComponent<CapsuleCollider2D>().enabled = true;
        }
        else
        {
            inControl.SetActive(false);
            player.GetComponent<CapsuleCollider2D>().enabled = false;
        }
    }
	
	// Update is called once per frame
	void Update () {
        // The flags are overwritten every frame with the held-key state, so each stays true only
        // while its key is down.
        camera.up = Input.GetKey(KeyCode.UpArrow);
        camera.down = Input.GetKey(KeyCode.DownArrow);
        camera.left = Input.GetKey(KeyCode.LeftArrow);
        camera.right = Input.GetKey(KeyCode.RightArrow);

        if (Input.GetKeyDown(KeyCode.Keypad0))
        {
            delete();
        }

        // Keypad1 to Keypad5 select indices 0 to 4 of the first element group; for example,
        // Keypad3 calls setElement(2).
        if (Input.GetKeyDown(KeyCode.Keypad1))
        {
            setElement(0);
        }
        if (Input.GetKeyDown(KeyCode.Keypad2))
        {
            setElement(1);
        }
        if (Input.GetKeyDown(KeyCode.Keypad3))
        {
            setElement(2);
        }
        if (Input.GetKeyDown(KeyCode.Keypad4))
        {
            setElement(3);
        }
        if (Input.GetKeyDown(KeyCode.Keypad5))
        {
            setElement(4);
        }
        if (Input.GetKeyDown(KeyCode.F2))
        {
            changeMode();
        }
        if (Input.GetKeyDown(KeyCode.F5))
        {
            save();
        }
        if (Input.GetKeyDown(KeyCode.F6))
        {
            open();
        }
        
    }

    public void changeMode()
    {
        // From editing, this starts play and enables control. From playing, it rebuilds the editor
        // from the current map info and disables control.
        if (!editor.isPlaying())
        {
            editor.playLevel();
            inControl.SetActive(true);
            player.GetComponent<CapsuleCollider2D>().enabled = true;
        }
        else
        {
            editor.startEditor(editor.getMapInfo());
            inControl.SetActive(false);
            player.GetComponent<CapsuleCollider2D>().enabled = false;
        }

        // Detaching first makes the restored localScale relative to the world rather than to a
        // former parent.
        player.transform.SetParent(null);

        player.transform.rotation = playerStartRotation;
        player.transform.position = playerStartPosition;
        player.transform.localScale = playerStartScale;
    }

    public void save()
    {
        // With no input field, the level is saved under the fixed name "test". A blank or
        // whitespace-only name only logs a message and saves nothing.
        if (fileNameInput == null){
            editor.saveLevel("test");
        }
        else if (fileNameInput.text == null || fileNameInput.text.Trim().Equals(string.Empty))
        {
            print("empty save filename");
        } else
        {
            // The trimmed name is written back into the field, so the UI shows the exact name
            // used.
            fileNameInput.text = fileNameInput.text.Trim();
            editor.saveLevel(fileNameInput.text);
        }
    }
    public void open()
    {
        // Uses the same name rules as save: no field opens "test", and a blank name only logs.
        if (fileNameInput == null)
        {
            editor.OpenLevel("test");
        }
        else if (fileNameInput.text == null || fileNameInput.text.Trim().Equals(string.Empty))
        {
            print("empty open filename");
        }
        else
        {
            fileNameInput.text = fileNameInput.text.Trim();
            editor.OpenLevel(fileNameInput.text);
        }
    }

    public void setElement(int index)
    {
        // Always reads from group 0 of the tile set, so an index past that group's length throws.
        editor.setSelectedPrefab(editor.tileSet.mapElements[0].mapElements[index]);
    }

    public void delete()
    {
        // The delete tool is selected through the same call as any placeable element.
        editor.setSelectedPrefab(deleteTool);
    }

}
