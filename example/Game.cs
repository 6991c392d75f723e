// The host's part, in place of Unity and the scene files: lays out the scenes, runs frames, reads clicks.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

public static class Game
{
    /// <summary>
    /// Set by LayOut each time scene 1 loads, so after a level restart they name the new objects;
    /// outside scene 1 they hold stale objects or null.
    /// </summary>
    public static GameObject player, guard, door;
    /// <summary>
    /// The intro object's Animator, laid out in scene 0, so PlayIntro needs Begin to have loaded
    /// that scene first.
    /// </summary>
    static Animator intro;

    /// <summary>
    /// Runs before Game is first used, so the scene list and the LayOut handler exist before Begin
    /// loads scene 0; indices 0, 1 and 2 match the checks in LayOut and the exit's scene = 2.
    /// </summary>
    static Game()
    {
        SceneManager.buildScenes = new[] { "Intro", "Level", "Next" };
        SceneManager.sceneLoaded += LayOut;
    }

    public static void Main()
    {
        Begin();
        PlayIntro();
        // Reads commands until input ends, and follows each accepted one with a status line.
        for (string line; (line = Console.ReadLine()) != null;)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Every word is parsed and any non-number becomes NaN, so one sum checks both
            // coordinates: "click 3 x" gives 3 + NaN = NaN and is rejected.
            var numbers = Array.ConvertAll(words, word => float.TryParse(word, CultureInfo.InvariantCulture, out var n) ? n : float.NaN);
            if (words.Length == 3 && words[0] == "click" && !float.IsNaN(numbers[1] + numbers[2]))
                Click(numbers[1], numbers[2]);
            else if (words.Length == 2 && words[0] == "wait" && !float.IsNaN(numbers[1]))
                Engine.Run(numbers[1]);
            else
            {
                Console.WriteLine("? " + line + " (say click X Z, or wait S)");
                // An unknown command prints no status line.
                continue;
            }
            var scene = SceneManager.GetActiveScene();
            // Object details appear only in scene 1, the only scene where LayOut sets player,
            // guard and door.
            Console.WriteLine(FormattableString.Invariant($"t={Engine.time:F2} {scene.name}") + (scene.buildIndex != 1 ? "" :
                $": player {player.transform.position} Walk={player.GetComponent<Animator>().GetBool("Walk")} suspicious="
                + $"{player.GetComponent<PlayerControl>().suspicious}, guard {guard.transform.position}, door {door.transform.position}"));
        }
    }

    public static void Begin()
    {
        // A fixed seed makes every Random.Range sequence repeat from run to run.
        UnityEngine.Random.InitState(1);
        // Loading marks all earlier objects destroyed, then LayOut builds the intro.
        SceneManager.LoadScene(0);
    }

    // The intro clip plays for 2 s, then its animator reaches "end".
    public static void PlayIntro()
    {
        // 2 s is 100 frames of 0.02 s; the state change comes after them, and the one extra frame
        // lets scripts read "end" in their Update.
        Engine.Run(2);
        intro.Play("end");
        Engine.Frame();
    }

    public static void Click(float x, float z)
    {
        // The press lasts one frame, because Frame clears it at its end, so only that frame's
        // scripts see the click; x and z are floor coordinates, as the camera maps screen (x, y)
        // to world (x, z).
        Input.Click(x, z);
        Engine.Frame();
    }

    static void LayOut(Scene scene)
    {
        // Runs on every scene load, reloads of Level included, so each load builds fresh objects.
        if (scene.buildIndex == 0)
        {
            intro = Place("Intro", 0, 0, 0).AddComponent<Animator>();
            intro.Play("Intro");
            intro.gameObject.AddComponent<Fades>();
        }
        // Scene 2 stays empty.
        if (scene.buildIndex != 1)
            return;
        // Centred at y -0.5 and 1 tall, so its top, and any ray hit on it, lies at y 0.
        Box(Place("Floor", 0, -0.5f, 0, "Floor"), 40, 1, 40, false);
        // Its Awake makes it Camera.main, and its height of 20 is where click rays start.
        Place("Camera", 0, 20, 0).AddComponent<Camera>();
        var sound = Place("SoundManager", 0, 0, 0).AddComponent<SoundManager>();
        sound.efxSource = sound.gameObject.AddComponent<AudioSource>();
        sound.musicSource = sound.gameObject.AddComponent<AudioSource>();
        // The order of names fixes each clip's index in the array.
        sound.clips = Clips("Password accepted", "Door opening", "Door locked", "Level exit", "Unused", "Object switched on");
        sound.transmissionSound = Clips("Transmission 0", "Transmission 1");
        Place("SceneControl", 0, 0, 0).AddComponent<SceneControl>().anim = Hidden("Fade");

        // The Rigidbody from Walker lets the player's box raise trigger messages with the trigger
        // boxes below.
        player = Walker(Box(Place("Player", 0, 0, 0, "Player"), 1, 1, 1, false));
        player.AddComponent<SkinnedMeshRenderer>();
        var control = player.AddComponent<PlayerControl>();
        control.particles = Hidden("Particles");
        control.elementos = new[] { Hidden("Element 0"), Hidden("Element 1") };

        var a = Box(Place("Transmission A", -6, 0, -10, "Transmission"), 2, 2, 2, true).AddComponent<Transmission>();
        var b = Box(Place("Transmission B", 8, 0, 8, "Transmission"), 2, 2, 2, true).AddComponent<Transmission>();
        // Both transmissions share the two corners, each in the opposite order; only B sets elem,
        // to 1.
        Transform one = Place("Corner 1", -6, 0, 4).transform, two = Place("Corner 2", 4, 0, 8).transform;
        (a.pairedTransmission, a.corners) = (b.transform, new[] { one, two });
        (b.pairedTransmission, b.corners, b.elem) = (a.transform, new[] { two, one }, 1);

        // The guard's trigger is its view, and its patrol crosses Transmission B.
        guard = Walker(Box(Place("Guard", 14, 0, 8), 4, 1, 4, true));
        // The last patrol point is the guard's starting spot.
        guard.AddComponent<Walk>().points = new[] { Place("Patrol 0", 8, 0, 2).transform, Place("Patrol 1", 8, 0, 14).transform, Place("Patrol 2", 14, 0, 8).transform };
        guard.AddComponent<Vision>().excl = Hidden("Exclamation");

        door = Box(Place("Door", 0, 0, -10), 4, 1, 2, true);
        door.AddComponent<MeshRenderer>();
        var panel = Box(Place("Panel", -8, 0, -4), 2, 1, 2, true);
        panel.AddComponent<MeshRenderer>();
        // The panel's ProvPass is handed the door's PasswordDoor.
        panel.AddComponent<ProvPass>().door = door.AddComponent<PasswordDoor>();
        var activate = Box(Place("Switch", 6, 0, -4), 2, 1, 2, true).AddComponent<ActivateObject>();
        (activate.target, activate.gota) = (Hidden("Target"), Hidden("Gota"));
        // Build index 2 is the "Next" scene.
        Box(Place("Exit", 0, 0, -16), 4, 1, 2, true).AddComponent<NextLevel>().scene = 2;
    }

    /// <summary>
    /// Prints the name and position, so the log shows each object as it is laid out.
    /// </summary>
    static GameObject Place(string name, float x, float y, float z, string tag = "Untagged")
    {
        var placed = new GameObject(name) { tag = tag };
        placed.transform.position = new Vector3(x, y, z);
        Console.WriteLine("  " + name + " " + placed.transform.position);
        return placed;
    }

    /// <summary>
    /// Placed at the origin and deactivated, which prints "hide" and the name; an inactive object
    /// gets no Start, Update or trigger messages.
    /// </summary>
    static GameObject Hidden(string name)
    {
        var hidden = Place(name, 0, 0, 0);
        hidden.SetActive(false);
        return hidden;
    }

    static GameObject Box(GameObject owner, float x, float y, float z, bool trigger)
    {
        // size holds full extents, and the overlap and ray tests use half of it.
        var box = owner.AddComponent<Collider>();
        (box.size, box.isTrigger) = (new Vector3(x, y, z), trigger);
        return owner;
    }

    static GameObject Walker(GameObject walker)
    {
        // The Rigidbody lets the object's trigger pairs count, the agent moves it and the Animator
        // holds its bools.
        walker.AddComponent<Rigidbody>();
        walker.AddComponent<NavMeshAgent>();
        walker.AddComponent<Animator>();
        return walker;
    }

    /// <summary>
    /// One clip per name, in the same order.
    /// </summary>
    static AudioClip[] Clips(params string[] names) => Array.ConvertAll(names, name => new AudioClip(name));
}
