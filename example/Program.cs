// Plays Unity's part: lays out in code the scenes that the scripts name, runs frames through the
// stand-in of stubs/ and presses the buttons that the scripts offer, printing what happens.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// At one frame per sixtieth of a second, 60 frames make one second and 300 frames make five
    /// seconds. Both Main's boss loop and the tests' Run count time in these steps.
    /// </summary>
    public const float FrameTime = 1 / 60f;

    /// <summary>
    /// LoadScene in the stub clears Engine's objects and coroutines first, so only what is made
    /// after it belongs to the scene. Settings gets its Awake from AddComponent here and its Start
    /// on the next Engine.Frame.
    /// </summary>
    public static Settings StartMenuScene()
    {
        SceneManager.LoadScene("StartMenu");
        return new GameObject("settings").AddComponent<Settings>();
    }

    /// <summary>
    /// The toggles and slider are made before Settings is added. That way they are already in
    /// Engine.Objects when Settings' Awake or Start runs.
    /// </summary>
    public static Settings SettingsScene()
    {
        SceneManager.LoadScene("Settings");
        Toggles();
        new GameObject("Slider").AddComponent<Slider>();
        return new GameObject("settings").AddComponent<Settings>();
    }

    public static ShootingBoss MainScene()
    {
        SceneManager.LoadScene("Main");
        // Speeds of 5 are only starting values. SavedSettingsApplyInPlay expects 8 after a saved
        // sensitivity of 3.
        AccelerometerInput input = new GameObject("player").AddComponent<AccelerometerInput>();
        input.xSpeed = 5;
        input.ySpeed = 5;
        Toggles();
        new GameObject("generatorHolder").AddComponent<generator>().bossShootOn = true;
        // The wall carries only a Collider2D. Main and the tests pass this object to
        // Engine.Trigger, so the boss receives that collider.
        new GameObject("wall").AddComponent<Collider2D>();
        new GameObject("settings").AddComponent<Settings>();
        // The Animator is added first, so it is already on the object when AddComponent calls
        // Smasher's Awake.
        new GameObject("smasher").AddComponent<Animator>().gameObject.AddComponent<Smasher>();

        // The templates made by Prefab are inactive, while the stub's Instantiate copies only a
        // name, position and turn into a new active object. So only spawned copies are found or
        // updated.
        GameObject bossObject = new GameObject("shootingBoss");
        ShootingBoss boss = bossObject.AddComponent<ShootingBoss>();
        boss.shot = Prefab("shot");
        boss.guide = Prefab("guide");
        boss.bodyAnim = bossObject.AddComponent<Animator>();
        boss.leftBlast = new GameObject("leftBlast").AddComponent<Animator>();
        boss.rightBlast = new GameObject("rightBlast").AddComponent<Animator>();
        // Offsets from the boss's position. BossShootsAfterEachCountedHitThenLeaves expects a shot
        // at the chosen offset plus that position.
        boss.leftPos = new Vector3(-2, -1, 0);
        boss.rightPos = new Vector3(2, -1, 0);
        boss.nextPhaseParts = new[] { Prefab("cannons") };
        return boss;
    }

    // The sound and music toggles, each with its image off as the first child. Only music has a mute.
    static void Toggles()
    {
        // Each image starts inactive and is the toggle's only child. So GetChild(0).activeSelf is
        // false until something turns it on, and mute.muteAllSound would then give volume 1.
        foreach (string name in new[] { "sound", "music" })
        {
            GameObject toggle = new GameObject(name);
            Prefab(name + "Image").transform.SetParent(toggle.transform);
        }
        // The AudioSource is added before mute, so muteSound's GetComponent finds it on the same
        // object.
        GameObject.Find("music").AddComponent<AudioSource>().gameObject.AddComponent<mute>();
    }

    // An object that is not active in the scene.
    static GameObject Prefab(string name)
    {
        // The object stays in Engine.Objects, but GameObject.Find and Engine.Frame both skip it
        // while it is inactive.
        GameObject prefab = new GameObject(name);
        prefab.SetActive(false);
        return prefab;
    }

    /// <summary>
    /// A single frame runs Settings' Start. The volume printed afterwards therefore reflects
    /// whatever is saved at that point.
    /// </summary>
    static void StartMenu()
    {
        Console.WriteLine("== StartMenu");
        StartMenuScene();
        Engine.Frame(FrameTime);
        Console.WriteLine("volume: " + AudioListener.volume);
    }

    public static void Main()
    {
        StartMenu();
        Console.WriteLine("== Settings");
        Settings settings = SettingsScene();
        Engine.Frame(FrameTime);
        // The buttons are pressed only after the first frame, once Start has run. The slider is
        // set to 3 before "sensitivity" so that value is the one saved.
        settings.updateSet("sound");
        settings.updateSet("music");
        GameObject.Find("Slider").GetComponent<Slider>().value = 3;
        settings.updateSet("sensitivity");
        settings.updateSet("vibration");
        // The defaults 0, 0 and 1 show up for any key that was never saved.
        Console.WriteLine($"saved: soundMute {PlayerPrefs.GetInt("soundMute", 0)}, musicMute {PlayerPrefs.GetInt("musicMute", 0)}, sensitivity {PlayerPrefs.GetFloat("sensitivity", 1f)}");
        // Loading the menu again drops the settings scene. PlayerPrefs lives in memory, though, so
        // the saves made above carry over into this second volume line.
        StartMenu();

        Console.WriteLine("== Main");
        ShootingBoss boss = MainScene();
        // This first frame runs every Start, so the printed speeds already include the saved
        // sensitivity.
        Engine.Frame(FrameTime);
        GameObject player = GameObject.Find("player");
        AccelerometerInput input = player.GetComponent<AccelerometerInput>();
        Console.WriteLine($"player speeds: {input.xSpeed}, {input.ySpeed}; smasher speed: {GameObject.Find("smasher").GetComponent<Animator>().speed}");
        // Each frame adds 0.25 × xSpeed / 60 to x, so 60 frames move the player about 0.25 ×
        // xSpeed. For example, xSpeed 8 gives x ≈ 2.
        Input.acceleration = new Vector3(0.25f, 0, 0);
        for (int i = 0; i < 60; i++)
        {
            Engine.Frame(FrameTime);
        }
        // The tilt is cleared so the player stays still while the boss acts.
        Input.acceleration = new Vector3(0, 0, 0);
        Console.WriteLine("player tilted to " + player.transform.position);

        // Walls pass every 5 s. Guides and shots are appended to the scene and stay there.
        int reported = Engine.Objects.Count;
        // turned remembers the boss's last y turn, and a change marks the end of a dash. blasts
        // starts as both flags false, so a line is printed only on a change.
        float turned = 0;
        string blasts = "shootL False, shootR False";
        // The loop runs until the boss is removed. Find skips it only once it is gone or inactive.
        for (int frame = 1; GameObject.Find("shootingBoss") != null; frame++)
        {
            // Every 300th frame, that is every five seconds, the wall hits the boss before that
            // frame runs.
            if (frame % 300 == 0)
            {
                Console.WriteLine("wall hits the boss at " + boss.transform.position);
                Engine.Trigger(boss.gameObject, GameObject.Find("wall"));
            }
            Engine.Frame(FrameTime);
            if (boss.transform.eulerAngles.y != turned)
            {
                turned = boss.transform.eulerAngles.y;
                Console.WriteLine("dash ends at " + boss.transform.position);
            }
            // reported is an index into Engine.Objects. Each object appended since the last check
            // is printed once, in the order it was added.
            for (; reported < Engine.Objects.Count; reported++)
            {
                Transform spawned = Engine.Objects[reported].transform;
                Console.WriteLine($"{spawned.gameObject.name} spawned at {spawned.position}, turned {spawned.eulerAngles.z} about z");
            }
            // Animator.GetBool gives false for a flag that was never set.
            string now = $"shootL {boss.leftBlast.GetBool("shootL")}, shootR {boss.rightBlast.GetBool("shootR")}";
            if (now != blasts)
            {
                Console.WriteLine("blasts: " + (blasts = now));
            }
        }
        Console.WriteLine("boss gone; bossShootOn: " + GameObject.Find("generatorHolder").GetComponent<generator>().bossShootOn);

        Console.WriteLine("== Share and rate");
        ShareGame share = new GameObject("share").AddComponent<ShareGame>();
        share.shareText();
        share.Rate();
        // currentActivity is one static object that keeps every recorded call. calls[0] is the
        // first call recorded on it in this run.
        var (method, args) = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").calls[0];
        Console.WriteLine($"activity {method} with {((AndroidJavaObject)args[0]).className}:");
        foreach (var (setter, values) in ((AndroidJavaObject)args[0]).calls)
        {
            Console.WriteLine($"  {setter}({string.Join(", ", values)})");
        }
    }
}
