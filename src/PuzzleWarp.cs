/*
 * A world trigger that opens a puzzle when the player touches it. Touches are ignored during a
 * delay window and once the warp has been won. takePiece fades the sprite out while drifting it
 * toward the player's PuzzleTarget child, then destroys it; the player reference comes from the
 * last touch.
 */
using UnityEngine;
using System.Collections;

public class PuzzleWarp : MonoBehaviour
{
    /// <summary>
    /// Static, so every warp shares the same delay length while keeping its own delayTimer.
    /// </summary>
    static float delay = 2f;
    private float delayTimer;

    private GameObject player;

    public int id;

    public bool _win;
    public bool win
    {
        get { return _win; }
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The timer keeps falling below zero; only its sign is checked.
        delayTimer -= Time.deltaTime;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (delayTimer > 0)
            return;
        if (win)
            return;
        if (other.tag == "Player")
        {
            delayTimer = delay;
			player = other.gameObject;
			GameManager.instance.startPuzzle (this);

            GameSFX.instance.Play(GameSFX.instance.tocaPuzzle);
        }
    }

    public void winPuzzle()
    {
        _win = true;
    }

    public void takePiece()
    {
        StartCoroutine(Fade());
    }

    IEnumerator Fade()
    {
        // f drops by deltaTime/1.5 each frame, so alpha reaches 0 after about 1.5 seconds.
        for (float f = 1f; f >= 0; f -= Time.deltaTime/1.5f)
        {
            Color c = GetComponent<SpriteRenderer>().color;
            c.a = f;
            GetComponent<SpriteRenderer>().color = c;
            transform.position = Vector3.Lerp(transform.position, player.transform.FindChild("PuzzleTarget").position, Time.deltaTime * 2);
            yield return null;
        }
        Destroy(gameObject);
    }
}
