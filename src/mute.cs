using UnityEngine;

/// <summary>
/// The sound and music toggles' own handler.
/// </summary>
public class mute : MonoBehaviour
{
    // Sets the volume to what the toggle's first child, its image, shows: 0 while it is on (muted).
    public void muteAllSound()
    {
        AudioListener.volume = transform.GetChild(0).gameObject.activeSelf ? 0 : 1;
    }

    // Flips the mute of the AudioSource on this object, the music.
    public void muteSound()
    {
        AudioSource music = GetComponent<AudioSource>();
        music.mute = !music.mute;
    }
}
