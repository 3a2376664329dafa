/*
 * Keeps the sound mute, music mute and sensitivity settings in PlayerPrefs. In the Settings and
 * Main scenes, Awake looks up the controls, then Start loads the stored values and brings icons,
 * mute components and sensitivity in line with them. In StartMenu only the sound flag is read, to
 * silence the listener. updateSet flips or reads a setting and stores it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class Settings : MonoBehaviour
{
    private GameObject sound;
    private GameObject music;
    private GameObject soundImage;
    private GameObject musicImage;
    private GameObject sensBar;

    private GameObject autoToggle;
    private GameObject manToggle;

    private bool soundMuted;
    private bool musicMuted;
    private float barValue;




    void Awake()
    {
        if (SceneManager.GetActiveScene().name == "Settings" || SceneManager.GetActiveScene().name == "Main")
        {
            sound = GameObject.Find("sound");
            music = GameObject.Find("music");
            sensBar = GameObject.Find("Slider");
            // The first child of each button is the icon whose active state initializeSet compares
            // with the loaded mute flag.
            soundImage = sound.transform.GetChild(0).gameObject;
            musicImage = music.transform.GetChild(0).gameObject;
        }
    }

    void Start()
    {
        if (SceneManager.GetActiveScene().name == "Settings" || SceneManager.GetActiveScene().name == "Main")
        {
            print("started!");
            loadData();
            initializeSet();
        }
        else if (SceneManager.GetActiveScene().name == "StartMenu")
        {
            if (PlayerPrefs.GetInt("soundMute", 0) == 0)
            {
                soundMuted = false;
            }
            else
            {
                soundMuted = true;
                AudioListener.volume = 0;

            }
            print("soundMuted upon loading: " + soundMuted);
        }
    }

    /// <summary>
    /// Missing keys default to 0 (unmuted) and to a sensitivity of 1.
    /// </summary>
    void loadData()
    {
        
        if (PlayerPrefs.GetInt("soundMute", 0) == 0)//load soundMuted
        {
            soundMuted = false;
        }
        else
        {
            soundMuted = true;
            AudioListener.volume = 0;

        }
        print("soundMuted upon loading: " + soundMuted);

        if (PlayerPrefs.GetInt("musicMute", 0) == 0)//load music
        {
            musicMuted = false;
        }
        else
        {
            musicMuted = true;
      
        }

        barValue = PlayerPrefs.GetFloat("sensitivity", 1f);
    }

    void initializeSet()
    {
        bool s = soundImage.activeSelf;
        bool m = musicImage.activeSelf;

        // Example: a stored soundMute of 1 with the icon inactive gives s = false against true, so
        // the icon is shown and the mute component is called; matching states change nothing.
        if (s != soundMuted) //if loaded data diif from current data
        {
            // Follows the loaded flag, as loadData may already have set the volume.
            AudioListener.volume = soundMuted ? 0 : 1;
            soundImage.SetActive(!s);
            print("toggle sound");

            if (sound.GetComponent<mute>() != null)
            {
                sound.GetComponent<mute>().muteAllSound();
            }

        }
        if (m != musicMuted)
        {
            musicImage.SetActive(!m);
            print("toggle music");
            if (music.GetComponent<mute>() != null)
            {
                music.GetComponent<mute>().muteSound();
            }

        }
        // In Main the stored value is added to the player's speeds, so a saved 1.5 raises xSpeed
        // and ySpeed by 1.5 each; other scenes show it on the slider.
        if (SceneManager.GetActiveScene().name == "Main")
        {
            GameObject player = GameObject.Find("player");
            player.GetComponent<AccelerometerInput>().xSpeed += barValue;
            player.GetComponent<AccelerometerInput>().ySpeed += barValue;

        }
        else
        {
            sensBar.GetComponent<Slider>().value = barValue;
        }

        

    }


    /// <summary>
    /// Only flips the flag and saves it; strings other than the three names change nothing.
    /// </summary>
    public void updateSet(string setting)
    {
        if (setting == "sound")
        {
            soundMuted = !soundMuted;
            PlayerPrefs.SetInt("soundMute", soundMuted ? 1 : 0);
            print("sound muted: " + soundMuted);
        }
        else if(setting == "music")
        {
            musicMuted = !musicMuted;
            PlayerPrefs.SetInt("musicMute", musicMuted ? 1 : 0);

        }else if (setting == "sensitivity")
        {
            // Reads the slider's current value, so this expects sensBar to have been found in
            // Awake.
            barValue = sensBar.GetComponent<Slider>().value;
            PlayerPrefs.SetFloat("sensitivity", barValue);
        }
        
        
    }
}
