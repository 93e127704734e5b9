/*
 * Plays background clips from one lasting object: the first instance survives scene loads, and
 * copies made in later scenes remove themselves. play switches clips at once. CrossFade swaps its
 * two sources, starts the new clip silent, and a coroutine raises it while the old clip fades out.
 */
using UnityEngine;
using System.Collections;

public class BackgroundMusic : MonoBehaviour
{
    static BackgroundMusic _instance;
    public static BackgroundMusic instance
    {
        get
        {
            return _instance;
        }
    }

    public AudioClip menuBG;
    public AudioClip gameBG;
    public AudioClip puzzleBG;
    public float volume = 1;

    [HideInInspector]
    public AudioClip current;

    // The clip that plays, and the one that fades out during a cross-fade.
    AudioSource source;
    AudioSource fading;

    private void Awake()
    {
        // The first one lasts across scene loads; a copy in a later scene removes itself.
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }
        _instance = this;
        DontDestroyOnLoad(gameObject);
        source = gameObject.AddComponent<AudioSource>();
        fading = gameObject.AddComponent<AudioSource>();
    }

    public void play(AudioClip clip)
    {
        StopAllCoroutines();
        fading.Stop();
        source.clip = clip;
        source.volume = volume;
        source.Play();
        current = clip;
    }

    public void CrossFade(AudioClip clip, float volume, float time)
    {
        StopAllCoroutines();
        // The two sources swap roles, so the clip that was playing becomes the one that fades.
        AudioSource old = source;
        source = fading;
        fading = old;
        source.clip = clip;
        source.volume = 0;
        source.Play();
        current = clip;
        StartCoroutine(Fade(volume, time));
    }

    IEnumerator Fade(float volume, float time)
    {
        float startVolume = fading.volume;
        for (float t = 0; t < time; t += Time.deltaTime)
        {
            // Halfway through, at t = time / 2, the new source is at half of volume and the old
            // one at half its starting volume.
            source.volume = Mathf.Lerp(0, volume, t / time);
            fading.volume = Mathf.Lerp(startVolume, 0, t / time);
            yield return null;
        }
        source.volume = volume;
        fading.Stop();
    }
}
