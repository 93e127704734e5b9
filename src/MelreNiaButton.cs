/*
 * A sprite button that stays hidden and unclickable until setVisible(true) reveals it, then raises
 * clicked when released over its collider while visible. The first reveal, unless startsVisible is
 * already true, runs Show: a random delay of up to 0.5 s, the Animator's visible flag, and after
 * 0.7 s more the label and the collider. Later reveals are instant. Disabled buttons are drawn at
 * half alpha, and Update keeps their collider off.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.Events;

public class MelreNiaButton : MonoBehaviour {

    public UnityEvent clicked;

    TextMesh text;

    public bool visible;
    public bool disabled;
    public bool startsVisible;

    Vector3 startPosition;
    private Collider _collider;

	// Use this for initialization
	void Start () {
        _collider = GetComponent<BoxCollider>();
        _collider.enabled = false;

        // Fully transparent white keeps the sprite invisible until it is shown; Start also hides
        // the label and stores the position that setVisible later restores.
        GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);

        startPosition = transform.position;

        text = GetComponentInChildren<TextMesh>();
        text.gameObject.SetActive(false);

	}
	
	// Update is called once per frame
	void Update () {
        if (_collider == null)
        {
            _collider = GetComponent<BoxCollider>();
        }
	    if(disabled)
        {
            _collider.enabled = false;
        }

	}


    public void setVisible(bool visible)
    {

        this.visible=visible;

        if (visible)
        {
            transform.position=startPosition;
            GetComponent<BoxCollider>().enabled = false;
            GetComponent<SpriteRenderer>().color = new Color(1, 1, 1,0);
            text.gameObject.SetActive(false);

            // startsVisible also marks that the intro has already played: it is set after the
            // first Show, so later calls skip the animation.
            if(!startsVisible)
            {
                StartCoroutine(Show());
                startsVisible = true;
            }else{
                if (disabled)
                {
                    GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
                }
                else
                {

                    GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
                }
                GetComponent<BoxCollider>().enabled = true;
                text.gameObject.SetActive(true);
            }

        }
        else
        {
            GetComponent<BoxCollider>().enabled = false;
            // Stops a pending Show, so it cannot turn the collider or label back on after the
            // button is hidden.
            StopAllCoroutines();
            StartCoroutine(Hide());
        }
       
    }


    void OnMouseUpAsButton()
    {

        // Clicks are ignored while the button is hidden.
        if (visible)
        {
            if(clicked!=null)
                clicked.Invoke();
        }
    }



    IEnumerator Show()
    {

        // Random.value lies in [0,1], so buttons on one screen start up to half a second apart;
        // for example, a value of 0.3 gives 0.15 s.
        yield return new WaitForSeconds(Random.value*0.5f);
        GetComponent<Animator>().SetBool("visible", true);
        yield return new WaitForFixedUpdate();

        if (disabled)
        {
            GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
        }
        else
        {

            GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        }

        // The label and collider wait for the animation, so the button cannot be clicked while it
        // is still appearing.
        yield return new WaitForSeconds(0.7f);

        
        text.gameObject.SetActive(true);
        GetComponent<BoxCollider>().enabled = true;
        yield return null;

    }

    IEnumerator Hide()
    {
        yield return null;
    }
}
