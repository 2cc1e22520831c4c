// The start: it does the host's part. It builds the game scene in code (what the .unity scene holds),
// registers and loads it, then reads typed commands, runs half a second of frames after each and
// prints one line of what the screen shows.
using System;
using System.Collections.Generic;
using System.Linq;
using EazyTools.SoundManager;
using Lean.Touch;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// Used both to register the builder and to load it, so loading this name again rebuilds the
    /// scene from Build.
    /// </summary>
    public const string Scene = "Game";
    const string Commands = "commands: menu, tap X (the screen is 1080 wide), swipe DX DY, music, leaderboard, noads, restart, key A, wait S";

    // Assets live outside the scene, as in a project.
    static readonly AudioClip[] themes = { new AudioClip { name = "Theme1", length = 8 }, new AudioClip { name = "Theme2", length = 6 } };
    static readonly AudioClip coin = new AudioClip { name = "Coin", length = 1 };
    static readonly Sprite musicOn = new Sprite { name = "MusicOn" }, musicOff = new Sprite { name = "MusicOff" };
    /// <summary>
    /// Created once for the process, outside Build, so a scene reload hands the same material to
    /// the new RandomMaterialGenerator.
    /// </summary>
    public static readonly Material level = new Material { name = "Level" };

    public static void Main()
    {
        Start();
        Console.WriteLine(Commands);
        Console.WriteLine(ScreenLine());
        // Reads until input ends, when ReadLine gives null; an unknown command prints the command
        // list instead of the screen.
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine(Do(line) ? ScreenLine() : Commands);
        }
    }

    /// <summary>Registers and loads the scene, then lets half a second pass.</summary>
    public static void Start()
    {
        // The builder must be registered before LoadScene, which looks it up by name. Run(0.5f)
        // then steps round(0.5 × 60) = 30 frames, and the first of these sends Start to every
        // running script.
        Engine.AddScene(Scene, Build);
        SceneManager.LoadScene(Scene);
        Engine.Run(0.5f);
    }

    /// <summary>Carries out one typed command; false when it is not one.</summary>
    public static bool Do(string line)
    {
        // Extra spaces are dropped, so an empty line has no words and falls through to default.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case "menu": Click("Menu"); break;
                // The death screen is itself the restart button; while it is inactive, Click
                // reports that it is not on the screen.
                case "restart": Click("DeathScreen"); break;
                case "music": Click("MusicToggle"); break;
                case "leaderboard": Click("Leaderboard"); break;
                case "noads": Click("NoAds"); break;
                case "tap":
                    LeanTouch.OnFingerTap?.Invoke(new LeanFinger { LastScreenPosition = new Vector2(float.Parse(words[1]), 960) });
                    break;
                case "swipe":
                    LeanTouch.OnFingerSwipe?.Invoke(new LeanFinger { Swipe = true, SwipeScaledDelta = new Vector2(float.Parse(words[1]), float.Parse(words[2])) });
                    break;
                case "key":
                    // The key is held for exactly one frame, so Input.GetKey sees it only in that
                    // frame's Update.
                    Engine.keysHeld.Add(Enum.Parse<KeyCode>(words[1]));
                    Engine.Frame();
                    Engine.keysHeld.Clear();
                    break;
                // For example, "wait 2" runs 120 frames here, plus the usual 30 after the switch.
                case "wait": Engine.Run(float.Parse(words[1])); break;
                default: return false;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            // A missing argument, a number that does not parse or an unknown key name such as B
            // counts as no command; exceptions from game scripts are not caught.
            return false;
        }
        // Every accepted command is followed by 30 frames, so the printed line shows the state
        // half a second later.
        Engine.Run(0.5f);
        return true;
    }

    // A click reaches only what is on the screen.
    static void Click(string name)
    {
        // Find skips inactive objects, which keeps hidden screens out of reach. A Toggle is
        // flipped rather than clicked, which raises its onValueChanged.
        var target = GameObject.Find(name);
        if (target == null) Console.WriteLine(name + " is not on the screen");
        else if (target.GetComponent<Toggle>() is Toggle toggle) toggle.isOn = !toggle.isOn;
        else target.GetComponent<Button>().onClick.Invoke();
    }

    /// <summary>
    /// Joins the parts with " | ", leaving out the optional ones that are null. It needs objects
    /// tagged Player and Score and an active MusicToggle. A disabled player renderer reads as
    /// "player gone". A player at (0, 0, 2) turned to y 90 reads "player (0, 0, 2) facing 90".
    /// </summary>
    public static string ScreenLine()
    {
        var player = GameObject.FindWithTag("Player").transform;
        var parts = new List<string>
        {
            GameObject.Find("Menu") != null ? "menu" : null,
            GameObject.FindWithTag("Score").GetComponent<Text>().text,
            player.GetComponent<Renderer>().enabled ? "player " + player.position + $" facing {player.rotation.eulerAngles.y:0.#}" : "player gone",
            "camera " + Camera.main.transform.position,
            GameObject.Find("DeathScreen") is GameObject death ? "death screen " + death.GetComponent<Text>().text : null,
            GameObject.Find("AdScreen") != null ? "ad notice" : null,
            Advertisement.isShowing ? "ad playing" : null,
            "sound: " + string.Join(" ", SoundManager.Playing.Select(a => a.clip.name).DefaultIfEmpty("none")),
            "toggle " + GameObject.Find("MusicToggle").GetComponent<Image>().sprite.name,
            GameObject.Find("NoAds") != null ? "no-ads button" : null,
        };
        return string.Join(" | ", parts.Where(p => p != null));
    }

    static GameObject Make(string name, string tag, float x, float z, float size = 1)
    {
        var made = new GameObject(name) { tag = tag };
        made.transform.position = new Vector3(x, 0, z);
        made.transform.localScale = new Vector3(size, 1, size);
        return made;
    }

    /// <summary>
    /// The collider goes on first, then the component the caller gets back to configure.
    /// </summary>
    static T Box<T>(GameObject target, bool isTrigger = false) where T : Component, new()
    {
        target.AddComponent<BoxCollider>().isTrigger = isTrigger;
        return target.AddComponent<T>();
    }

    static Button MakeButton(string name) => new GameObject(name).AddComponent<Button>();

    /// <summary>The game scene: objects, tags, components, inspector values and listeners.</summary>
    static void Build()
    {
        // Load wakes scripts in creation order, so the Awake of these managers runs before that of
        // every script added later in Build.
        new GameObject("SaveManager").AddComponent<SaveManager>();
        new GameObject("Purchaser").AddComponent<Purchaser>();
        new GameObject("APIManager").AddComponent<APIManager>();
        var music = new GameObject("MusicManager").AddComponent<MusicManager>();
        // Values set here are in place before any Awake, since Load wakes scripts only after Build
        // returns.
        music.musicThemes = themes;
        music.coinSound = coin;

        var player = Make("Player", "Player", 0, 0);
        var body = Box<Rigidbody>(player);
        // FreezeAll covers every position bit and stops rotation, so physics steps never move the
        // player; only scripts change its position.
        body.constraints = RigidbodyConstraints.FreezeAll;
        player.AddComponent<Renderer>();
        player.AddComponent<PlayerMovement>();

        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        var follow = camera.AddComponent<CameraMovement>();
        follow.offset = new Vector3(0, 6, -6);
        follow.followX = follow.followZ = true;
        camera.transform.position = follow.offset;

        new GameObject("Score") { tag = "Score" }.AddComponent<Text>().text = "Score:0";
        var menu = MakeButton("Menu");
        var deathScreen = MakeButton("DeathScreen");
        // The Text holds the death message read by ScreenLine. The object starts inactive, so Find
        // and Click miss it until something activates it.
        deathScreen.gameObject.AddComponent<Text>();
        deathScreen.gameObject.SetActive(false);
        var adScreen = new GameObject("AdScreen");
        adScreen.SetActive(false);
        var noAds = MakeButton("NoAds");
        var leaderboard = MakeButton("Leaderboard");

        var toggleObject = new GameObject("MusicToggle");
        var toggle = toggleObject.AddComponent<Toggle>();
        toggleObject.AddComponent<Image>();
        var sprite = toggleObject.AddComponent<MusicToggleSprite>();
        sprite.musicOnSprite = musicOn;
        sprite.musicOffSprite = musicOff;

        var buttons = new GameObject("ButtonManager").AddComponent<ButtonManager>();
        buttons.noadsButton = noAds.gameObject;
        menu.onClick.AddListener(buttons.OnMenuButtonPress);
        deathScreen.onClick.AddListener(buttons.OnRestartButton);
        noAds.onClick.AddListener(buttons.BuyNoAds);
        leaderboard.onClick.AddListener(buttons.ShowLeaderboard);
        // Listeners run in the order they were added, so the sprite script hears a change before
        // ButtonManager does.
        toggle.onValueChanged.AddListener(sprite.OnToggleChange);
        toggle.onValueChanged.AddListener(buttons.MusicToggle);

        new GameObject("InputManager").AddComponent<InputManager>();
        new GameObject("RandomMaterialGenerator").AddComponent<RandomMaterialGenerator>().material = level;
        var game = new GameObject("GameManager").AddComponent<GameManager>();
        // Both fields point to the same object, the death-screen button that also carries the
        // Text.
        game.adScreen = adScreen;
        game.DeathScreen = deathScreen.gameObject;
        game.deathText = deathScreen.gameObject;

        // The level: platforms 2 units apart along z, a side platform left and right of the second.
        foreach (var (x, z) in new[] { (0, 0), (0, 2), (-2, 2), (2, 2), (0, 4), (0, 10) })
        {
            Box<Rigidbody>(Make("Platform", "Platform", x, z, 1.9f)).isKinematic = true;
        }
        // Trigger colliders: touching the crystal or the enemy sends OnTriggerEnter rather than
        // OnCollisionEnter.
        Box<Renderer>(Make("Crystal", "Crystal", 0, 4, 0.5f), true);
        Box<Renderer>(Make("Enemy", "Enemy", 2, 2), true);

        var falling = Make("FallingPlatform", "Platform", 0, 6, 1.9f);
        Box<Rigidbody>(falling).isKinematic = true;
        // Kinematic with gravity off, so it stays where it is until a script changes these
        // settings.
        falling.GetComponent<Rigidbody>().useGravity = false;
        falling.AddComponent<FallingPlatformScript>().willFall = true;

        var moving = Make("MovingPlatform", "Platform", 0, 8, 1.9f);
        Box<Rigidbody>(moving).isKinematic = true;
        var motion = moving.AddComponent<CustomRotationAndMovement>();
        motion.rotation.isEnabled = motion.rotation.isRandomDirection = true;
        motion.rotation.customRotationVector = new Vector3(0, 90, 0);
        motion.movement.isEnabled = motion.movement.isEnabledOffset = motion.movement.isRandomOffset = true;
        motion.movement.randomStartOffset = new[] { 0f, 6.28f };
        motion.movement.customMovementVector = new Vector3(1, 0, 0);
        motion.movement.movementSpeed = 1;
    }
}
