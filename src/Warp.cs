/*
 * A teleporter: when an object tagged Player enters its 2D trigger, it moves the player to the
 * exit Warp's spawn point and plays a sound. The exit then ignores triggers for delay seconds, so
 * the player is not sent straight back. The warp's id and its exit's id are shown on a WarpUI,
 * which is hidden when the parent MapElement raises its game start event.
 */
using UnityEngine;

public class Warp : MonoBehaviour {

    static float delay = 2;

    public delegate void WarpDelegate(Warp warp);


    public WarpDelegate onClick;



    public Warp exit;
    public Transform spawnPoint;
    float delayTimer;
    public WarpUI ui;

    int id;
	
	void Awake () {
        // Requires a parent that has a MapElement and an assigned ui.
        transform.parent.GetComponent<MapElement>().gameStartEvent += onGameStart;
        ui.onClick += onUIClick;
	}

    public void onUIClick()
    {
        // Invoking onClick throws if nothing has subscribed to it.
        onClick(this);
    }

	// Use this for initialization
	void Start () {
        if(spawnPoint==null){
            spawnPoint=transform;
        }
	}
	
	// Update is called once per frame
	void Update () {

        // Keeps counting below zero; only whether the value is positive matters.
        delayTimer -= Time.deltaTime;
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if (delayTimer > 0)
            return;
        if(other.tag=="Player" && exit != null)
        {
            exit.spawn(other.gameObject);
            GameSFX.instance.Play(GameSFX.instance.teleport);
        }
    }


    public void spawn(GameObject obj)
    {
        // The cooldown is set on the warp the player arrives at; for example, after arriving here,
        // this warp's trigger is ignored for 2 seconds.
        delayTimer = delay;
        obj.transform.position = spawnPoint.position;
    }

    public void onGameStart()
    {
        ui.gameObject.SetActive(false);
    }

    public void setId(int id)
    {
        this.id = id;
        updateUI();
    }

    public int getId()
    {
        return id;
    }

    public void setExit(Warp warp)
    {
        exit = warp;
        updateUI();
    }

    public void updateUI()
    {
        // Shows this warp's id, and either the exit's id or "--" when there is no exit.
        ui.idText.text = id+string.Empty;
        if (exit != null)
        {
            ui.exitIdText.text = exit.id + string.Empty;
        }
        else
        {
            ui.exitIdText.text = "--";
        }
        // Resetting the world rotation keeps the numbers upright however the warp is rotated.
        ui.idText.transform.eulerAngles = Vector3.zero;
        ui.exitIdText.transform.eulerAngles = Vector3.zero;
    }

}
