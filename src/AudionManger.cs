using UnityEngine;

/// <summary>
/// Plays the game's sounds through one AudioSource kept across scene loads.
/// </summary>
public class AudionManger : MonoBehaviour
{
    private static AudionManger _inter;

    private AudioSource audioSource;

    public static AudionManger inter
    {
        get
        {
            if (_inter == null)
            {
                var g = new GameObject();
                g.AddComponent<AudioSource>();
                _inter = g.AddComponent<AudionManger>();
                DontDestroyOnLoad(g);
            }
            return _inter;
        }
    }

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// A one-shot plays over what is playing; any other clip replaces it, after the delay.
    /// </summary>
    public void Play(AudioClip clip, bool loop, bool oneShot, float delay)
    {
        if (oneShot)
        {
            audioSource.PlayOneShot(clip);
            return;
        }

        audioSource.clip = clip;
        audioSource.loop = loop;
        audioSource.PlayDelayed(delay);
    }
}
