// Does the engine's part for the taxi game: builds the scene that Unity would load, wires the
// scripts' fields as the editor would, runs frames and takes the player's clicks and keys as typed
// lines (see README.md).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;

public static class Program
{
    /// <summary>
    /// Seconds per frame. Engine counts a frame as 100 ms, so "wait 4.9" runs 49 frames and lands
    /// exactly 4.9 s later.
    /// </summary>
    public const float Step = 0.1f;

    /// <summary>
    /// One frame runs before any input, so every running script has had Start and one Update. Then
    /// each typed line is handled until input ends.
    /// </summary>
    public static void Main()
    {
        Build();
        Engine.Frame(Step);
        string line;
        while ((line = Console.ReadLine()) != null) {
            Do(line);
        }
    }

    /// <summary>
    /// The position is set before the parent, and assigning a parent keeps the world place. So x, y
    /// and z are world coordinates even for children.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject made = new GameObject(name);
        made.transform.position = new Vector3(x, y, z);
        made.transform.parent = parent?.transform;
        return made;
    }

    /// <summary>
    /// Returns the owner, not the component, so calls can nest; the innermost call adds its
    /// component first.
    /// </summary>
    static GameObject With<T>(GameObject owner) where T : Component, new()
    {
        owner.AddComponent<T>();
        return owner;
    }

    // Prefabs stay out of the scene until the game instantiates them.
    static GameObject Prefab(string name, string tag, float x, float z)
    {
        // The GameObject constructor puts every new object in the scene, so the prefab is taken
        // out again. Instantiate still copies its tag, place and parts into a new scene object.
        GameObject prefab = Make(name, null, x, 0, z);
        prefab.tag = tag;
        Engine.scene.Remove(prefab);
        return prefab;
    }

    static T[] Three<T>(Func<int, T> make)
    {
        return Enumerable.Range(0, 3).Select(make).ToArray();
    }

    // The scene: three levels 100 apart, the taxi, the passenger, the menus and their cameras.
    public static void Build()
    {
        // Clears the objects, pending Invoke calls and game time, so Build can run again, as each
        // test does.
        Engine.NewScene();
        GameObject controller = Make("GameController");
        GameControllerScript gc = controller.AddComponent<GameControllerScript>();
        gc.audiosource = controller.AddComponent<AudioSource>();

        // The parts are added in this order: Rigidbody, ScreamMeterScript, then
        // RCC_CarControllerV3.
        gc.Taxi = With<RCC_CarControllerV3>(With<ScreamMeterScript>(With<Rigidbody>(Make("E36"))));
        gc.Taxi.tag = "Player";
        // The taxi has no Collider of its own. This child's BoxCollider moves with it and is what
        // the drop-off trigger finds.
        With<BoxCollider>(Make("Collider(Clone)", gc.Taxi));
        gc.Taxinside = With<Animator>(Make("Taxinside", gc.Taxi));

        // Level i sits at x 100·i, and its markers are offset from there. For i = 1: carpos x 100,
        // passpos 105, Boardingpointpos (105, 0, 2), Target (105, 0, 4), Destinationpos 150,
        // DestinationTarget 155.
        gc.Levels = Three(i => Make("Level" + (i + 1), null, 100 * i));
        gc.carpos = Three(i => Make("carpos", gc.Levels[i], 100 * i));
        gc.passpos = Three(i => Make("passpos", gc.Levels[i], 100 * i + 5));
        gc.Boardingpointpos = Three(i => Make("Boardingpointpos", gc.Levels[i], 100 * i + 5, 0, 2));
        gc.Target = Three(i => Make("Target", gc.Levels[i], 100 * i + 5, 0, 4));
        gc.Destinationpos = Three(i => Make("Destinationpos", gc.Levels[i], 100 * i + 50));
        gc.DestinationTargets = Three(i => Make("DestinationTarget", gc.Levels[i], 100 * i + 55));
        gc.LevelProps = Three(i => Prefab("Props" + (i + 1), "LevelProps", 100 * i, 10));

        gc.Passenger = With<BoxCollider>(With<FallowScript>(With<NavMeshAgent>(With<AudioSource>(Make("Passenger", null, 5)))));
        // While these are off, the agent does not move the passenger and trigger boxes skip its
        // collider.
        gc.Passenger.GetComponent<BoxCollider>().enabled = false;
        gc.Passenger.GetComponent<NavMeshAgent>().enabled = false;
        FallowScript fallow = gc.Passenger.GetComponent<FallowScript>();
        fallow.enabled = false;
        fallow.Target = gc.Target[0];
        fallow.DestinationTarget = gc.DestinationTargets[0];
        // Model 2 is the woman, whom the game gives the female voice set.
        gc.passengers = Three(i => With<Animator>(Make(new[] { "Man", "OldMan", "Woman" }[i], gc.Passenger, 5)));
        gc.passengersaudio = Three(i => new AudioClip("Voice" + (i + 1)));
        gc.maleenterclips = Three(i => new AudioClip("MaleEnter" + (i + 1)));
        gc.femaleenterclips = Three(i => new AudioClip("FemaleEnter" + (i + 1)));
        gc.Mainmenumusic = new AudioClip("Mainmenumusic");
        gc.levelselection = new AudioClip("levelselection");
        gc.levelcomplete = new AudioClip("levelcomplete");
        // Both showroom cabs are prefabs at (-30, 0, 0) tagged Cardisplay; the shown copy is found
        // by that tag.
        gc.displaycar = new[] { Prefab("Cab1", "Cardisplay", -30, 0), Prefab("Cab2", "Cardisplay", -30, 0) };
        gc.BGM = With<AudioSource>(Make("BGM"));
        gc.MainMenuCamera = With<Camera>(Make("MainMenuCamera"));

        // Panels, cameras and markers: plain objects named as their fields.
        foreach (FieldInfo field in typeof(GameControllerScript).GetFields().Where(f => f.FieldType == typeof(GameObject) && f.GetValue(gc) == null)) {
            field.SetValue(gc, Make(field.Name));
        }

        NewCameraMovement cam = gc.MainMenuCamera.AddComponent<NewCameraMovement>();
        // Made under MainMenu, so it counts as inactive whenever MainMenu is.
        cam.Menu = Make("MenuButtons", gc.MainMenu);
        cam.point1 = Make("point1", null, 0, 10, -40);
        cam.point2 = Make("point2", null, 0, 10, -30);
        cam.point3 = Make("point3", null, 0, 5, 0);
        cam.point4 = Make("point4", null, 20, 5, 0);
        cam.point5 = Make("point5", null, -20, 5, 0);
        cam.driftcar1 = Make("driftcar1", null, -5);
        cam.driftcar2 = Make("driftcar2", null, 5);
        cam.speed = 1;

        GameObject intro = With<AudioSource>(With<Animator>(Make("Intro")));
        MainMenuAnimation animation = intro.AddComponent<MainMenuAnimation>();
        animation.title = Make("title", intro);
        animation.Carsdisp = Make("Carsdisp", intro);
        animation.menu = Make("IntroMenu", intro);
        animation.menu.SetActive(false);
        animation.audiosource = intro.GetComponent<AudioSource>();
        animation.horn = new AudioClip("horn");

        With<HelicopterScript>(With<AudioSource>(Make("Helicopter", null, 0, 50)));

        // The drop-off at level 1's destination: a solid box, then the trigger the taxi drives into.
        GameObject dropOff = With<BoxCollider>(With<LevelFailed>(Make("DropOff", gc.Levels[0], 50)));
        // The solid box is added first, so GetComponents<BoxCollider>()[1] is this trigger. Its
        // 10-wide zone spans x 45 to 55 around the drop-off.
        BoxCollider zone = dropOff.AddComponent<BoxCollider>();
        zone.isTrigger = true;
        zone.size = new Vector3(10, 10, 10);

        for (int i = 0; i < 3; i++) {
            // Button i carries level index i and a lock child that starts hidden.
            Levelno button = Make("LevelButton" + (i + 1), gc.LevelSelection).AddComponent<Levelno>();
            button.no = i;
            button.levellock = Make("Lock" + (i + 1), button.gameObject);
            button.levellock.SetActive(false);
        }

        // MTSReadXML loads StreamingAssets/settings.xml in its Start on the first frame, and
        // XmlDocument.Load throws if the file is missing.
        Make("SettingsReader").AddComponent<MTSReadXML>();
    }

    /// <summary>
    /// Searches the whole scene, inactive objects too, unlike GameObject.Find. Several markers
    /// share a name, and the first one built (level index 0's) wins. Throws ArgumentException when
    /// nothing matches.
    /// </summary>
    public static GameObject Named(string name)
    {
        return Engine.scene.FirstOrDefault(o => o.name == name) ?? throw new ArgumentException("no object named " + name);
    }

    static float Number(string text)
    {
        // Invariant culture, so a dot is the decimal mark whatever the locale.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    // One typed line: Object.method, wait S, press K, move Object x y z, set Key N or show.
    public static void Do(string line)
    {
        // Runs of spaces are dropped. A blank line yields no words and matches no branch, so it is
        // ignored without a message.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try {
            if (words.Length == 2 && words[0] == "wait") {
                // S / Step is rounded to whole frames: wait 1 runs 10 frames, and wait 0.04 runs
                // none.
                for (int frames = (int)Math.Round(Number(words[1]) / Step); frames > 0; frames--) {
                    Engine.Frame(Step);
                }
            } else if (words.Length == 2 && words[0] == "press") {
                // A single frame with K down. Engine clears the keys after Update, so GetKeyDown
                // sees K in that frame only. An unknown key name throws and is reported below.
                Engine.Frame(Step, Enum.Parse<KeyCode>(words[1]));
            } else if (words.Length == 5 && words[0] == "move") {
                Named(words[1]).transform.position = new Vector3(Number(words[2]), Number(words[3]), Number(words[4]));
            } else if (words.Length == 3 && words[0] == "set") {
                PlayerPrefs.SetInt(words[1], int.Parse(words[2]));
            } else if (words.Length == 1 && words[0] == "show") {
                Show();
            } else if (words.Length == 1 && words[0].Contains('.')) {
                // The first MonoBehaviour on the named object that has a public parameterless
                // method of that name is the one called.
                string[] call = words[0].Split('.');
                MonoBehaviour script = Named(call[0]).GetComponents<MonoBehaviour>().FirstOrDefault(s => s.GetType().GetMethod(call[1], Type.EmptyTypes) != null)
                    ?? throw new ArgumentException(call[0] + " has no script with a public " + call[1] + "()");
                script.GetType().GetMethod(call[1], Type.EmptyTypes).Invoke(script, null);
            } else if (words.Length > 0) {
                Console.WriteLine("cannot follow: " + line);
            }
        } catch (Exception e) {
            // Reflection wraps an exception thrown inside the invoked method, so the inner message
            // is printed. The line is skipped and reading goes on.
            Console.WriteLine("cannot follow " + line + ": " + (e.InnerException ?? e).Message);
        }
    }

    /// <summary>
    /// Prints each active object in scene order with its place, its last played clip and play
    /// count, its animation state and whether its body is kinematic. Then it prints every saved
    /// PlayerPrefs value.
    /// </summary>
    static void Show()
    {
        foreach (GameObject shown in Engine.scene.Where(o => o.activeInHierarchy)) {
            string line = shown.name + " at " + shown.transform.position;
            AudioSource audio = shown.GetComponent<AudioSource>();
            if (audio != null) {
                line += string.Format(CultureInfo.InvariantCulture, ", audio {0} (played {1}, {2}) volume {3}",
                    audio.played.LastOrDefault()?.name ?? "none", audio.played.Count, audio.enabled ? "on" : "off", audio.volume);
            }
            Animator animator = shown.GetComponent<Animator>();
            if (animator != null) {
                line += ", animation " + (animator.playing ?? "none") + (animator.enabled ? "" : " (off)");
            }
            Rigidbody body = shown.GetComponent<Rigidbody>();
            if (body != null) {
                line += body.isKinematic ? ", kinematic" : ", free";
            }
            Console.WriteLine(line);
        }
        foreach (var saved in PlayerPrefs.Saved) {
            Console.WriteLine(saved.Key + " = " + saved.Value);
        }
    }
}
