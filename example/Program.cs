// The start: a console host that does Unity's part for this game and no more. It builds the four
// scenes from the scripts of src/, runs frames and hands on typed input, collisions and triggers.
// Art and sound are blank, named placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    private const string Commands = "commands: wait S | click | drag DX DY | gyro [X Y Z] | send TARGET MESSAGE [OTHER | X Y Z] | show NAME";
    /// <summary>
    /// Each frame advances Time by this step, so 'wait 1' runs Round(1 / FrameTime) = 60 frames.
    /// </summary>
    private const float FrameTime = 1 / 60f;

    /// <summary>
    /// Application.isQuitting is read only between lines, so a command that quits the game still
    /// runs all of its frames.
    /// </summary>
    public static void Main() {
        Boot(0);
        string line;
        while (!Application.isQuitting && (line = Console.ReadLine()) != null) {
            try {
                Run(line);
            }
            catch (Exception e) {
                Console.WriteLine(e.Message);
            }
        }
    }

    public static void Boot(int scene) {
        // Engine.Load calls this delegate, so it must be set first; scene loads that the game
        // requests later use it too.
        Engine.BuildScene = Build;
        Engine.Load(scene);
    }

    public static void Run(string line) {
        // Empty entries are dropped, so a blank line gives no words and hits the null case.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Invariant culture makes '0.5' a half on any machine; a missing word throws, which Main
        // reports.
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);

        switch (words.FirstOrDefault()) {
            case null:
                break;
            case "wait":
                // 'wait 0.5' runs 0.5 * 60 = 30 frames; a time under half a frame, or a negative
                // one, runs none.
                Frames((int)MathF.Round(Number(1) / FrameTime));
                break;
            case "click":
                // The button is down for one frame, so GetMouseButtonDown is true once. The frame
                // after lets Input.EndFrame record the release; without it, a click that follows
                // at once would not count as a new press.
                Input.mouseButton = true;
                Frames(1);
                Input.mouseButton = false;
                Frames(1);
                break;
            case "drag":
                // mousePosition is never reset, so each drag starts where the last one ended.
                var from = Input.mousePosition;
                Input.mouseButton = true;
                // This gives 61 held frames at fractions 0, 1/60, ..., 1 of the offset: 'drag 120
                // 0' moves 2 units a frame and ends 120 to the right.
                for (int i = 0; i <= 60; ++i) {
                    Input.mousePosition = from + new Vector3(Number(1), Number(2), 0) * (i / 60f);
                    Frames(1);
                }
                Input.mouseButton = false;
                Frames(1);
                break;
            case "gyro":
                // With angles, support is set first, so 'gyro 10' marks it supported and then
                // throws on the missing Y, leaving the attitude as it was.
                SystemInfo.supportsGyroscope = words.Length > 1;
                if (words.Length > 1) Input.gyro.attitude = Quaternion.Euler(Number(1), Number(2), Number(3));
                break;
            case "send":
                object argument = null;
                // Six words give a rotation from X Y Z degrees. Four give a Collision for
                // OnCollision messages, and otherwise OTHER's first Collider or null. Any other
                // count sends null.
                if (words.Length == 6) argument = Quaternion.Euler(Number(3), Number(4), Number(5));
                else if (words.Length == 4 && words[2].StartsWith("OnCollision")) argument = new Collision { gameObject = Find(words[3], true) };
                else if (words.Length == 4) argument = Find(words[3], true).GetComponent<Collider>();
                // Every component of the target that has that method is called, and it gets the
                // argument only if the method takes a parameter.
                Find(words[1], true).SendMessage(words[2], argument);
                break;
            case "show":
                // Inactive objects may be shown too, unlike the targets of send.
                Show(Find(words[1], false));
                break;
            default:
                Console.WriteLine(Commands);
                break;
        }
    }

    // The first live object of that name or tag, only an active one when asked.
    public static GameObject Find(string nameOrTag, bool active) {
        // Engine.Objects keeps creation order, so the oldest match wins; prefabs are not in it and
        // are never found.
        return Engine.Objects.FirstOrDefault(o => (o.name == nameOrTag || o.tag == nameOrTag) && (o.activeInHierarchy || !active))
            ?? throw new ArgumentException("no object " + nameOrTag);
    }

    private static void Frames(int count) {
        for (int i = 0; i < count; ++i) {
            Engine.Frame(FrameTime);
        }
    }

    private static void Show(GameObject o) {
        var t = o.transform;
        Console.WriteLine($"{o.name} [{o.tag}] active {o.activeSelf} position {t.position} rotation {t.rotation.eulerAngles} children [{string.Join(", ", t.children.Select(c => c.name))}]");
        // Skip(1) leaves out the Transform, which the GameObject constructor adds first.
        foreach (var c in o.GetComponents<Component>().Skip(1)) {
            Console.WriteLine("  " + c.GetType().Name);
            // Climbs up to, but not into, Component, so inherited fields such as Behaviour.enabled
            // print but Component's own bookkeeping does not; DeclaredOnly stops a field from
            // printing twice.
            for (var type = c.GetType(); type != typeof(Component); type = type.BaseType) {
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    Console.WriteLine($"    {f.Name} = {Format(f.GetValue(c))}");
                }
            }
        }
    }

    /// <summary>
    /// IDictionary also matches ICollection, so it must come first to show its entries; other
    /// collections show only a count, such as '4 items'.
    /// </summary>
    private static string Format(object value) => value switch {
        null => "null",
        UnityEngine.Object o => o.name,
        IDictionary d => "{" + string.Join(", ", d.Keys.Cast<object>().Select(k => $"{k}: {d[k]}")) + "}",
        ICollection list => list.Count + " items",
        string s => '"' + s.Replace("\n", "\\n") + '"',
        _ => value.ToString()
    };

    // The game's scenes, in its build order.
    private static void Build(int index) {
        // An index above 3 builds an empty scene.
        Console.WriteLine("scene " + index);
        if (index == 0) {
            Make("SplashScreen").AddComponent<SplashScreen>();
        }
        else if (index == 1) {
            Make("Menu").AddComponent<MenuScript>();
        }
        else if (index == 2) {
            BuildGame();
        }
        else if (index == 3) {
            var score = Make("Score");
            score.AddComponent<Text>();
            score.AddComponent<ScoreScript>().Message = "Game Over";
            Make("Menu").AddComponent<MenuScript>();
        }
    }

    private static GameObject Make(string name, GameObject parent = null, string tag = "Untagged", bool active = true) {
        var o = new GameObject(name) { tag = tag };
        o.SetActive(active);
        // false keeps the local pose, so Place can then set a position relative to the parent; a
        // null parent leaves the object at the root.
        o.transform.SetParent(parent?.transform, false);
        return o;
    }

    private static GameObject Place(GameObject o, float x, float y, float z) {
        o.transform.localPosition = new Vector3(x, y, z);
        return o;
    }

    /// <summary>
    /// Only fields are wired here; Awake and Start come in the first Engine.Frame after the build.
    /// </summary>
    private static void BuildGame() {
        // Prefabs
        var asteroids = new List<GameObject>();
        for (int i = 1; i <= 3; ++i) {
            var asteroid = Make("Asteroid" + i, tag: "Asteroid");
            // Asteroid1 to Asteroid3 get scales 3, 2 and 1, from 4 - i.
            asteroid.transform.localScale = new Vector3(4 - i, 4 - i, 4 - i);
            asteroid.AddComponent<Collider>();
            asteroid.AddComponent<Rigidbody>().mass = 25;
            asteroid.AddComponent<RotateRandom>();
            // Each asteroid is taken out of the scene, so only its Instantiate clones run; the
            // list keeps the prefabs.
            asteroids.Add(Engine.Prefab(asteroid));
        }
        var rocket = Make("Rocket");
        rocket.AddComponent<Rockets>().ExplosionSounds = new[] { new AudioClip { name = "explosion1" }, new AudioClip { name = "explosion2" } };
        rocket.AddComponent<Rigidbody>();
        rocket.AddComponent<AudioSource>();
        rocket.AddComponent<MeshRenderer>();
        Make("Particles", rocket).AddComponent<ParticleSystem>().isPlaying = true;
        Make("Explosion", rocket).AddComponent<ParticleSystem>();
        Engine.Prefab(rocket);
        var indicator = Make("Indicator");
        indicator.AddComponent<MeshRenderer>();
        Engine.Prefab(indicator);
        var meteor = Engine.Prefab(Make("Meteor"));

        // The player, facing where the camera looks at rest
        var player = Make("Player", tag: "Player");
        // Euler(0, 180, 0) turns forward (0, 0, 1) into (0, 0, -1), towards the spawn points and
        // rings, which all lie at negative z.
        player.transform.localRotation = Quaternion.Euler(0, 180, 0);
        player.AddComponent<Collider>();
        var control = player.AddComponent<CharacterControl>();
        control.RocketPrefab = rocket;
        control.WarningSource = player.AddComponent<AudioSource>();
        control.WarningSource.clip = new AudioClip { name = "warning" };
        var camera = Make("Main Camera", player, "MainCamera");
        camera.AddComponent<Camera>();
        var gyroCam = camera.AddComponent<GyroCam>();
        camera.AddComponent<Cardboard>();
        camera.AddComponent<StereoController>();
        camera.AddComponent<CardboardHead>();
        // These offsets turn with the player: local (-2, -0.5, 1) is world (2, -0.5, -1).
        Place(Make("SpawnLeft", player), -2, -0.5f, 1);
        Place(Make("SpawnRight", player), 2, -0.5f, 1);
        var mesh = Make("mesh", player);
        Make("steer", mesh);
        // The Canvas starts inactive, so WarningText gets no Awake, Start or Update until the
        // Canvas is switched on.
        var warning = Make("WarningText", Make("Canvas", mesh, active: false));
        warning.AddComponent<Text>().text = "Return to the field";
        warning.AddComponent<FlashingText>();
        var hologram = Place(Make("Hologram", player), 0, -0.5f, 1.5f).AddComponent<Hologram>();
        hologram.m_EnemyIndicator = indicator;
        hologram.m_SensorRadius = 100;
        hologram.m_DisplayRadius = 0.5f;

        // The HUD
        control.leftHealthPop = Make("LeftHealthPop").AddComponent<Image>();
        control.rightHealthPop = Make("RightHealthPop").AddComponent<Image>();
        // Both images start disabled, so neither gets Start or Update until it is enabled.
        control.leftHealthPop.enabled = control.rightHealthPop.enabled = false;
        var healthbar = Make("Healthbar");
        healthbar.AddComponent<Button>().image = healthbar.AddComponent<Image>();
        healthbar.AddComponent<Healthbar>();
        var speed = Make("Speed");
        speed.AddComponent<Image>();
        speed.AddComponent<SpeedUI>();
        var cursor = Make("Cursor");
        cursor.AddComponent<Cursor>().anim = cursor.AddComponent<Animator>();
        gyroCam.GyroButtonGO = Make("GyroButton");
        gyroCam.GyroButtonGO.AddComponent<Image>();
        var cardboardButton = Make("CardboardButton");
        var enableCardboard = cardboardButton.AddComponent<EnableCardboard>();
        enableCardboard.CameraGO = camera;
        enableCardboard.CardboardButtonImage = cardboardButton.AddComponent<Image>();
        enableCardboard.CardboardSprites = Enumerable.Range(0, 4).Select(i => new Sprite { name = "cardboard" + i }).ToArray();

        // Scenery
        var planet = Place(Make("Planet", tag: "Planet"), 60, -40, -300);
        planet.AddComponent<RotateRandom>();
        Make("Belt", planet).AddComponent<CreateBelt>().m_Meteors = new[] { meteor };

        // The field, its waves and its rings
        var manager = Make("GameManager");
        var game = manager.AddComponent<GameManager>();
        manager.AddComponent<BoxCollider>();
        manager.AddComponent<BoxCollider>();
        game.FieldWidth = game.FieldHeight = game.FieldDepth = 400;
        game.MinSpawnTime = 5;
        game.MaxSpawnTime = 10;
        game.Asteroids = asteroids;
        game.SpawnPoints = new List<GameObject> { Place(Make("SpawnPoint1"), 0, 0, -80), Place(Make("SpawnPoint2"), 30, 10, -180) };
        game.Rings = new List<GameObject>();
        for (int i = 1; i <= 3; ++i) {
            // Rings start inactive, at x = 20 * (i - 2) and z = -40 * i: Ring1 at (-20, 0, -40) to
            // Ring3 at (20, 0, -120). Send cannot reach them until they are activated.
            var ring = Place(Make("Ring" + i, tag: "Ring", active: false), 20 * (i - 2), 0, -40 * i);
            ring.AddComponent<RingPowerUp>();
            game.Rings.Add(ring);
        }
        game.ActiveRings = 1;
        game._player = control;
    }
}
