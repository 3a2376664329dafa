/*
 * Drives the stub engine through Program's scene builders and checks the game's behaviour by what
 * ends up in the scene. Each test starts from a fresh instance whose constructor resets the static
 * state that scene loading leaves alone. Run advances time in frames, Hit makes the wall strike
 * the boss, and Spawned counts active objects by name. Together they let the boss's dashes, shots
 * and exit, the smashers' speeds, the saved settings, tilt control and sharing be checked step by
 * step.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// One class, so that the tests, which share the engine's state, run one at a time.
public class GameTests
{
    /// <summary>
    /// The store page that Rate is expected to open and the share text is expected to carry.
    /// </summary>
    const string Store = "https://play.google.com/store/apps/details?id=com.ixtetia.dodgybot";

    /// <summary>
    /// xUnit makes a new instance for each test, so this resets PlayerPrefs, the volume and the
    /// tilt each time. LoadScene clears only objects and coroutines.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        AudioListener.volume = 1;
        Input.acceleration = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// Adds FrameTime to t until t reaches seconds, so Run(1) runs about 60 frames. Float rounding
    /// can add or drop one.
    /// </summary>
    static void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += Program.FrameTime)
        {
            Engine.Frame(Program.FrameTime);
        }
    }

    static void Hit(ShootingBoss boss) => Engine.Trigger(boss.gameObject, GameObject.Find("wall"));

    /// <summary>
    /// Only active objects are counted, which leaves out the inactive Prefab templates and counts
    /// spawned copies alone.
    /// </summary>
    static GameObject[] Spawned(string name) => Engine.Objects.Where(o => o.name == name && o.activeSelf).ToArray();

    /// <summary>
    /// Per dash: 0.1 s lets Start run, the wall hits, and 3.2 s lets the dash finish. The extra
    /// second at the end lets the boss settle before the callers check its position.
    /// </summary>
    static ShootingBoss AfterThreeDashes(float playerX)
    {
        ShootingBoss boss = Program.MainScene();
        GameObject.Find("player").transform.position = new Vector3(playerX, 0, 0);
        for (int dash = 0; dash < 3; dash++)
        {
            Run(0.1f);
            Hit(boss);
            Run(3.2f);
        }
        Run(1);
        return boss;
    }

    [Fact]
    public void BossDashesToTheOtherSideAfterEachWallHitButNoOtherHit()
    {
        // A collider that is not the wall starts no dash. A second wall hit during a dash adds no
        // second guide.
        ShootingBoss boss = Program.MainScene();
        Run(0.1f);
        Engine.Trigger(boss.gameObject, new GameObject("rock").AddComponent<Collider2D>().gameObject);
        Assert.Empty(Spawned("guide"));
        Hit(boss);
        Hit(boss);
        Transform guide = Spawned("guide").Single().transform; // the second hit came during the dash
        Assert.Equal((new Vector3(0, 17, 0), -20f), (guide.position, guide.eulerAngles.z));
        Run(1.4f);
        Assert.Equal(new Vector3(14, -3, 0), boss.transform.position);
        Run(0.5f);
        Assert.Equal(new Vector3(-14, 0, 0), boss.transform.position);
        Assert.Equal(0, boss.transform.eulerAngles.y);
        Run(1.2f);
        Assert.Equal(180, boss.transform.eulerAngles.y);
        Hit(boss);
        Run(2);
        Assert.Equal(new Vector3(14, 0, 0), boss.transform.position);
        Assert.Equal(20, Spawned("guide").Last().transform.eulerAngles.z);
    }

    [Fact]
    public void BossShootsAfterEachCountedHitThenLeaves()
    {
        // Only hits after the three dashes lead to shots. Each shot comes out between 2.6 and 3.1
        // s after its hit, from one blast only.
        ShootingBoss boss = AfterThreeDashes(0);
        Assert.Equal(new Vector3(0, 10, 0), boss.transform.position);
        Hit(boss);
        Run(2.6f);
        Assert.Empty(Spawned("shot"));
        Run(0.5f);
        bool right = boss.rightBlast.GetBool("shootR");
        Assert.NotEqual(right, boss.leftBlast.GetBool("shootL"));
        // For example, leftPos (-2, -1, 0) plus a boss at (0, 10, 0) gives a shot at (-2, 9, 0).
        Assert.Equal((right ? boss.rightPos : boss.leftPos) + boss.transform.position, Spawned("shot").Single().transform.position);
        Run(1.1f);
        Assert.False(boss.rightBlast.GetBool("shootR") || boss.leftBlast.GetBool("shootL"));
        for (int round = 2; round <= 4; round++)
        {
            Hit(boss);
            Run(4);
        }
        Assert.Equal(3, Spawned("shot").Length);
        Assert.Null(GameObject.Find("shootingBoss"));
        Assert.False(GameObject.Find("generatorHolder").GetComponent<generator>().bossShootOn);
    }

    [Fact]
    public void BossSettlesBesideThePlayerAndStaysPutOutOfReach()
    {
        // Three dashes bring the boss above the player's x. Moving the player afterwards does not
        // move the boss.
        ShootingBoss boss = AfterThreeDashes(-5);
        Assert.Equal(new Vector3(-5, 10, 0), boss.transform.position);
        GameObject.Find("player").transform.position = new Vector3(8, 0, 0);
        Run(1);
        Assert.Equal(new Vector3(-5, 10, 0), boss.transform.position);
    }

    [Fact]
    public void SmashersRunTheirAnimationAtOneOfThreeSpeeds()
    {
        SceneManager.LoadScene("Main");
        // The Animators are added before any Smasher, and 60 objects give all three speeds a
        // chance to appear. Distinct().Order() sorts them for the comparison.
        Animator[] smashers = Enumerable.Range(0, 60).Select(i => new GameObject("smasher").AddComponent<Animator>()).ToArray();
        foreach (Animator smasher in smashers)
        {
            smasher.gameObject.AddComponent<Smasher>();
        }
        Run(0.1f);
        Assert.Equal(new[] { 0.8f, 1f, 1.2f }, smashers.Select(s => s.speed).Distinct().Order());
    }

    [Fact]
    public void SettingsScreenShowsWhatWasSaved()
    {
        // The values are saved before the scene is built, so Settings meets them on its first
        // Start.
        PlayerPrefs.SetInt("soundMute", 1);
        PlayerPrefs.SetInt("musicMute", 1);
        PlayerPrefs.SetFloat("sensitivity", 3);
        Program.SettingsScene();
        Run(0.1f);
        GameObject music = GameObject.Find("music");
        Assert.True(GameObject.Find("sound").transform.GetChild(0).gameObject.activeSelf && music.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(0, AudioListener.volume);
        Assert.True(music.GetComponent<AudioSource>().mute);
        Assert.Equal(3, GameObject.Find("Slider").GetComponent<Slider>().value);
    }

    [Fact]
    public void UpdateSetSavesEachSetting()
    {
        Settings settings = Program.SettingsScene();
        Run(0.1f);
        // A default of -1 tells an unsaved key apart from a saved 0.
        string Saved() => $"{PlayerPrefs.GetInt("soundMute", -1)} {PlayerPrefs.GetInt("musicMute", -1)} {PlayerPrefs.GetFloat("sensitivity", -1)}";
        settings.updateSet("vibration");
        Assert.Equal("-1 -1 -1", Saved());
        settings.updateSet("sound");
        settings.updateSet("music");
        GameObject.Find("Slider").GetComponent<Slider>().value = 2.5f;
        settings.updateSet("sensitivity");
        Assert.Equal("1 1 2.5", Saved());
        // A second press flips each mute back to 0, while the sensitivity keeps its saved 2.5.
        settings.updateSet("sound");
        settings.updateSet("music");
        Assert.Equal("0 0 2.5", Saved());
    }

    [Fact]
    public void SavedSettingsApplyInPlay()
    {
        PlayerPrefs.SetFloat("sensitivity", 3);
        PlayerPrefs.SetInt("soundMute", 1);
        Program.MainScene();
        // MainScene gives a mute only to music, so the sound toggle gets one here before the first
        // frame.
        GameObject.Find("sound").AddComponent<mute>();
        Run(0.1f);
        AccelerometerInput input = GameObject.Find("player").GetComponent<AccelerometerInput>();
        Assert.Equal((8f, 8f, 0f), (input.xSpeed, input.ySpeed, AudioListener.volume));
        AudioListener.volume = 1;
        // The volume is reset first, so a 0 here can only come from the start menu applying the
        // saved sound mute again.
        Program.StartMenuScene();
        Run(0.1f);
        Assert.Equal(0, AudioListener.volume);
    }

    [Fact]
    public void TiltMovesThePlayer()
    {
        Program.MainScene();
        Run(0.1f);
        GameObject player = GameObject.Find("player");
        Input.acceleration = new Vector3(1, 0, 0);
        Engine.Frame(0.5f);
        // The test reads xSpeed rather than assuming 5, since the scene's start-up can change it.
        // One 0.5 s frame at tilt 1 moves the player xSpeed × 0.5.
        Assert.Equal(new Vector3(player.GetComponent<AccelerometerInput>().xSpeed * 0.5f, 0, 0), player.transform.position);
    }

    [Fact]
    public void ShareStartsASendIntentAndRateOpensTheStore()
    {
        ShareGame share = new GameObject("share").AddComponent<ShareGame>();
        share.shareText();
        share.Rate();
        // The activity object is static and shared with Main and other tests, so Last() takes the
        // call just made.
        var (method, args) = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").calls.Last();
        Assert.Equal("startActivity", method);
        Assert.Equal("setAction android.intent.action.SEND, setType text/plain, putExtra android.intent.extra.SUBJECT Dodgy Bot, putExtra android.intent.extra.TEXT " + Store,
            string.Join(", ", ((AndroidJavaObject)args[0]).calls.Select(c => c.method + " " + string.Join(" ", c.args))));
        Assert.Equal(Store, Application.openedURL);
    }
}
