/*
 * Plays sound effects as one-shots on a single AudioSource. The last GameSFX to awake becomes the
 * instance, and the clips are set from outside.
 */
using UnityEngine;

public class GameSFX : MonoBehaviour
{
    static GameSFX _instance;
    public static GameSFX instance
    {
        get
        {
            return _instance;
        }
    }

    public AudioClip levantaPieza;
    public AudioClip dejaPieza;
    public AudioClip tocaPuzzle;
    public AudioClip teleport;

    AudioSource source;

    private void Awake()
    {
        _instance = this;
        source = gameObject.AddComponent<AudioSource>();
    }

    public void Play(AudioClip clip)
    {
        source.PlayOneShot(clip);
    }
}
