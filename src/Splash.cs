/*
 * Fades the attached sprite in over showTime after waiting wait seconds, holds it for time
 * seconds, fades it out over hideTime, and then, if navigate is set, loads the scene with build
 * index 1.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class Splash : MonoBehaviour {

    public float showTime=0.5f;
    public float time = 3;
    public float hideTime=0.5f;

    public float wait;

    public bool navigate=true;


    SpriteRenderer sprite;

	// Use this for initialization
	void Start () {
        sprite = GetComponent<SpriteRenderer>();
        StartCoroutine(Play());
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    IEnumerator Play()
    {
        yield return new WaitForSeconds(wait);

        float t = 0;
        while (t < showTime)
        {
            t += Time.deltaTime;
            // Alpha is t divided by showTime; for example, showTime 0.5 and t 0.25 give alpha 0.5.
            // A showTime of zero skips the fade, because the loop condition fails at once.
            sprite.color = new Color(1, 1, 1, t / showTime);
            yield return null;
        }
       

        sprite.color = new Color(1, 1, 1, 1);
        yield return new WaitForSeconds(time);


        t = 0;
        while (t < hideTime)
        {
            t += Time.deltaTime;
            // Alpha falls from 1 toward 0 as t approaches hideTime.
            sprite.color = new Color(1, 1, 1, 1-(t / hideTime));
            yield return null;
        }

        if(navigate)
            SceneManager.LoadScene(1);

        yield return null;
    }
}
