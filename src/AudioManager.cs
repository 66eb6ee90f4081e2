/*
 * Plays one of the game's sounds by its Sounds value through a single AudioSource. The static
 * PlaySound uses the last AudioManager to run Awake, so one must have awoken first.
 */
using UnityEngine;

public enum Sounds { Devoured, fail, win, lose }

public class AudioManager : MonoBehaviour
{
    private static AudioManager instance;

    public AudioSource mAudioSource;
    /// <summary>
    /// One clip per Sounds value, in Sounds order.
    /// </summary>
    public AudioClip[] ArrayClip;

    private void Awake()
    {
        instance = this;
    }

    public static void PlaySound(Sounds _sound, bool _loop)
    {
        // The enum value is the array index, and each call replaces whatever clip was playing.
        instance.mAudioSource.clip = instance.ArrayClip[(int)_sound];
        instance.mAudioSource.loop = _loop;
        instance.mAudioSource.Play();
    }
}
