/*
 * Creates one GameObject with this component the first time it is asked for. Its Awake adds an
 * AudioSource, which PlaySoundEffect uses to play one-shot the clip loaded from Resources at the
 * given path.
 */
using UnityEngine;

/// <summary>
/// Plays the game's sound effects.
/// </summary>
public class audioManager : MonoBehaviour
{
    static audioManager instance;

    public static audioManager GetInstance()
    {
        if (instance == null)
        {
            instance = new GameObject("audioManager").AddComponent<audioManager>();
        }
        return instance;
    }

    void Awake()
    {
        gameObject.AddComponent<AudioSource>();
    }

    public void PlaySoundEffect(string path)
    {
        GetComponent<AudioSource>().PlayOneShot(Resources.Load(path) as AudioClip);
    }
}
