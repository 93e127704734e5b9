/*
 * Makes child sprites flash in and out at random. Start gathers every SpriteRenderer below this
 * object except its own, draws them one sorting step above it, and launches count staggered Bright
 * coroutines. Each coroutine claims a sprite that no other coroutine is showing, using the shared
 * actives list. It fades that sprite's alpha up and back down over timeON, releases it, and then
 * rests for timeOFF before claiming another.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DendriteBrights : MonoBehaviour
{
    public int count = 2;
    public float timeON = 2f;
    public float timeOFF = 2f;

    SpriteRenderer[] brights;
    Coroutine[] coroutines;

    List<SpriteRenderer> actives = new List<SpriteRenderer>();

    // Start is called before the first frame update
    void Start()
    {
        brights = GetComponentsInChildren<SpriteRenderer>();
        SpriteRenderer exception = GetComponent<SpriteRenderer>();
        List<SpriteRenderer> newBrights = new List<SpriteRenderer>(brights);
        // Removing the root's own renderer keeps it from being picked to flash and gives the
        // sorting base for the others.
        newBrights.Remove(exception);
        brights = newBrights.ToArray();
        foreach (SpriteRenderer r in brights)
        {
            r.sortingOrder = exception.sortingOrder + 1;
        }

        // Start delays are spaced by twice timeON/count; with count 2 and timeON 2 the coroutines
        // begin after 0 and 2 seconds.
        float ldelay = (timeON/count)*2;
        coroutines = new Coroutine[count];
        for(int i = 0; i < count; i++)
        {
            coroutines[i] = StartCoroutine(Bright(ldelay*i));
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public IEnumerator Bright(float delay)
    {
        yield return new WaitForSeconds(delay);

        float timer = 0;
        SpriteRenderer image = null;

        while (true)
        {
            // A sprite already in actives is drawn again; when every sprite is active, the loop
            // waits a frame instead of spinning.
            while (image == null || actives.Contains(image))
            {
                if (actives.Count < brights.Length)
                    image = brights[Random.Range(0, brights.Length)];
                else
                    yield return null;
            }

            actives.Add(image);

            timer = 0;
            image.color = new Color(1, 1, 1, 0);
            while (timer < timeON)
            {
                // sin(pi*timer/timeON) climbs from 0 to 1 at the halfway point and falls back;
                // with timeON 2, alpha is 1 at timer 1.
                float next = Mathf.Sin((timer / timeON) * Mathf.PI);
                image.color = new Color(1, 1, 1, next > 0 ? next : 0);
                timer += Time.deltaTime;
                yield return null;
            }
            image.color = new Color(1, 1, 1, 0);

            // Releasing the sprite before the timeOFF wait lets other coroutines claim it at once.
            actives.Remove(image);
            image = null;
            yield return new WaitForSeconds(timeOFF);
        }
    }
}
