/*
 * A menu screen that activates its GameObject and, depending on playintro, runs an intro. After
 * startDelay, the intro resets and triggers the Background child's animation, then reveals every
 * direct child MelreNiaButton. With once, the intro plays only on the first show, because the
 * field is then changed to never. Hiding deactivates the object and restores the background's
 * starting sprite.
 */
using UnityEngine;
using System.Collections;

public class MelreNiaScreen : MonoBehaviour {

    [System.Serializable]
    public enum PlayInytroType
    {
        always,
        once,
        never
    }

    public bool startsVisible;
    public float startDelay;

    public PlayInytroType playintro = PlayInytroType.once;

    public Sprite bgStartSprite;

	// Use this for initialization
	void Start () {
        if (startsVisible)
        {
            setVisible(true);
        }

	}
	
	// Update is called once per frame
	void Update () {
	
	}


    public void setVisible(bool visible)
    {
        if (visible)
        {
            gameObject.SetActive(true);

            // With never, the buttons' setVisible is not called from here, so they keep whatever
            // state they had.
            if (playintro != PlayInytroType.never)
            {

                if (transform.FindChild("Background"))
                {
                    transform.FindChild("Background").GetComponent<SpriteRenderer>().sprite = bgStartSprite;
                }
                StartCoroutine(Show());
            }

            if(playintro == PlayInytroType.once)
                playintro = PlayInytroType.never;


        }else{
            // StartCoroutine needs an active object, so a screen that is already inactive is left
            // alone.
            if (gameObject.activeInHierarchy)
                StartCoroutine(Hide());
        }
    }

    IEnumerator Show()
    {
        yield return new WaitForSeconds(startDelay);

        if (transform.FindChild("Background"))
        {
            transform.FindChild("Background").GetComponent<Animator>().enabled = true;
            transform.FindChild("Background").GetComponent<Animator>().SetTrigger("play");
        }

        foreach (Transform child in transform)
        {
            MelreNiaButton button = child.GetComponent<MelreNiaButton>();
            if (button != null)
            {
                button.setVisible(true);
            }
        }
        yield return null;
    }

    IEnumerator Hide()
    {
        // The object is deactivated first; the rest of this step still runs, because a coroutine
        // runs synchronously until its first yield.
        gameObject.SetActive(false);
        if (transform.FindChild("Background"))
        {
            transform.FindChild("Background").GetComponent<Animator>().enabled = false;
            transform.FindChild("Background").GetComponent<SpriteRenderer>().sprite = bgStartSprite;
        }
        yield return null;
    }
}
