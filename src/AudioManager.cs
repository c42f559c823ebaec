using UnityEngine;

/// <summary>
/// One AudioSource per sound: 1 bounce or smash, 2 game over.
/// </summary>
public class AudioManager : MonoBehaviour
{
    static AudioManager instance;
    public AudioSource[] Sources;

    private void Awake()
    {
        instance = this;
    }
    public static void PlaySound(int index)
    {
        instance.Sources[index].Play();
    }
    public static bool IsPlayingClip(int index)
    {
        return instance.Sources[index].isPlaying;
    }
}
