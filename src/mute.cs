using UnityEngine;

/// <summary>
/// The sound and music toggles' own handler.
/// </summary>
public class mute : MonoBehaviour
{
    // Flips the volume between 0 and 1, as a press on the sound toggle does.
    public void muteAllSound()
    {
        AudioListener.volume = 1 - AudioListener.volume;
    }

    // Flips the mute of the AudioSource on this object, the music.
    public void muteSound()
    {
        AudioSource music = GetComponent<AudioSource>();
        music.mute = !music.mute;
    }
}
