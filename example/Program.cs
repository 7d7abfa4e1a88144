// The host's part that Unity plays for the game: it builds the three scenes the scripts load,
// runs frames and feeds the lines typed on standard input as keys, axes and mouse moves.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Runs the title scene built by Boot, then turns each line of standard input into one step. It
    /// stops when a script calls Application.Quit, which sets Engine.quit, or when input ends and
    /// ReadLine gives null.
    /// </summary>
    public static void Main()
    {
        Boot();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            Run(line);
    }

    public static void Boot()
    {
        // Layer 8 gets the name Terrain, and BuildGame puts the Terrain object on that layer.
        LayerMask.layerNames[8] = "Terrain";
        // Engine.Load looks each scene name up in this table, so a name passed to
        // SceneManager.LoadScene must be registered here or the load throws.
        Engine.RegisterScene("TitleScreen", () => new GameObject("Title").AddComponent<titleScreen>());
        Engine.RegisterScene("Game", BuildGame);
        Engine.RegisterScene("GameOver", BuildGameOver);
        // Boot sets the time to 0, builds the title scene and calls Awake on its scripts. Start
        // and the first Update wait for the first frame that a line runs.
        Engine.Boot("TitleScreen");
    }

    // One typed line: a step of the game.
    public static void Run(string line)
    {
        // Runs of spaces are dropped, so a blank line gives no words. FirstOrDefault then yields
        // null, and the null case does nothing.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Numbers use the invariant culture, so 0.5 reads the same in every locale. A bad number
        // throws FormatException, which prints the usage text.
        float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
        // Key names ignore case, so e and E both give KeyCode.E. An unknown name throws
        // ArgumentException.
        KeyCode Key(string name) => Enum.Parse<KeyCode>(name, true);
        try
        {
            switch (w.FirstOrDefault())
            {
                // Keys pressed on one line share one frame, and Input.EndFrame clears them after
                // it, so GetKeyDown is true for exactly that frame. hold, release and axis run no
                // frame; they act from the next one.
                case "press": foreach (string k in w.Skip(1)) Input.Press(Key(k)); Engine.Frame(); break;
                case "hold": Input.Hold(Key(w[1]), true); break;
                case "release": Input.Hold(Key(w[1]), false); break;
                // An axis keeps its value until it is set again, unlike the mouse deltas.
                case "axis": Input.SetAxis(w[1], F(2)); break;
                // Engine.Frame removes both mouse axes at its end, so each mouse line moves the
                // view for one frame only.
                case "mouse": Input.SetAxis("Mouse X", F(1)); Input.SetAxis("Mouse Y", F(2)); Engine.Frame(); break;
                // Seconds become whole frames of 0.02 s: wait 1 runs 50 frames, while wait 0.005
                // rounds 0.25 to 0 and runs none. The loop also stops early once a script quits.
                case "wait": for (int i = (int)Math.Round(F(1) / Engine.Step); i > 0 && !Engine.quit; i--) Engine.Frame(); break;
                // The path is joined back with single spaces, so names that contain spaces work,
                // as in /Character/Main Camera.
                case "show": Show(string.Join(" ", w.Skip(1))); break;
                case null: break;
                // An unknown word throws FormatException so that it reaches the usage text.
                default: throw new FormatException();
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
        {
            Console.WriteLine("lines: press KEY... | hold KEY | release KEY | axis Horizontal|Vertical VALUE | mouse DX DY | wait SECONDS | show PATH");
            Console.WriteLine("keys: " + string.Join(" ", Enum.GetNames<KeyCode>()));
        }
    }

    static void Show(string path)
    {
        // Find walks the slash path from the root objects and fails at any level whose object is
        // itself inactive, so a hidden object is reported as missing.
        GameObject o = GameObject.Find(path);
        if (o == null) { Console.WriteLine($"{path}: no active object"); return; }
        Console.WriteLine($"{path}: position {o.transform.position} rotation {o.transform.eulerAngles} active {o.activeInHierarchy}");
        // A source with no clip prints an empty name.
        foreach (var a in o.GetComponents<AudioSource>())
            Console.WriteLine($"  sound {a.clip?.name}: playing {a.isPlaying}, volume {a.volume:0.00}, enabled {a.enabled}");
        foreach (var c in o.GetComponents<Collider>()) Console.WriteLine($"  collider enabled {c.enabled}");
        if (o.GetComponent<Light>() is Light l) Console.WriteLine($"  light intensity {l.intensity:0.00}");
        if (o.GetComponent<Image>() is Image i) Console.WriteLine($"  image enabled {i.enabled}");
        // Lens distortion is printed only when the volume's profile holds LensDistortion settings,
        // as the volume built in BuildGame does.
        if (o.GetComponent<PostProcessVolume>() is PostProcessVolume v && v.profile.TryGetSettings(out LensDistortion d))
            Console.WriteLine($"  lens distortion {d.intensity.value:0.00}, override {d.intensity.overrideState}");
    }

    /// <summary>
    /// The GameObject constructor registers the object with the engine and adds it to parent's
    /// children. The position is relative to parent when there is one.
    /// </summary>
    static GameObject Obj(string name, float x, float y, float z, GameObject parent = null, int layer = 0)
    {
        var o = new GameObject(name, parent) { layer = layer };
        o.transform.localPosition = new Vector3(x, y, z);
        return o;
    }

    /// <summary>
    /// The box is centered on the object unless its center is moved afterwards, as the Slenderman
    /// box is.
    /// </summary>
    static BoxCollider Box(GameObject o, float x, float y, float z, bool trigger = false)
    {
        var b = o.AddComponent<BoxCollider>();
        b.size = new Vector3(x, y, z);
        b.isTrigger = trigger;
        return b;
    }

    // A trigger zone on the Ignore Raycast layer, so that aiming passes through it.
    static GameObject Zone(string name, float x, float z) { var o = Obj(name, x, 1, z, null, 2); Box(o, 4, 2, 4, true); return o; }

    /// <summary>
    /// A null clip leaves the source without a clip; the scripts that get such a source are also
    /// given separate clip fields. playOnAwake plays at build time, so a play line is printed
    /// before Awake runs.
    /// </summary>
    static AudioSource Sound(GameObject o, string clip, bool playOnAwake = false)
    {
        var a = o.AddComponent<AudioSource>();
        a.clip = clip == null ? null : new AudioClip(clip);
        if (playOnAwake) a.Play();
        return a;
    }

    /// <summary>
    /// Every reference a script needs is set while the scene is built. Engine.Load calls Awake on
    /// the active scripts only after this method returns.
    /// </summary>
    static void BuildGame()
    {
        // A 10000 by 10 by 10000 box centered at y -5 spans y -10 to 0, so the top of the ground
        // is at y 0.
        Box(Obj("Terrain", 0, -5, 0, null, 8), 10000, 10, 10000);

        var canvas = Obj("Canvas", 0, 0, 0);
        Obj("reddot", 0, 0, 0, Obj("cam ui", 0, 0, 0, canvas)).AddComponent<Image>();
        // Each prompt is a disabled image under the canvas; show reports whether it is enabled.
        Image Prompt(string name) { var i = Obj(name, 0, 0, 0, canvas).AddComponent<Image>(); i.enabled = false; return i; }
        var blackScreen = Obj("black screen", 0, 0, 0, canvas);
        blackScreen.AddComponent<Image>();
        // The black screen starts inactive and is handed to BackToHouse below.
        blackScreen.SetActive(false);

        // The player needs a CharacterController, because Engine.Triggers sends trigger messages
        // only for overlaps between a CharacterController and a trigger collider.
        var player = Obj("Character", 0, 1, 0);
        player.tag = "Player";
        player.AddComponent<CharacterController>();
        var fpc = player.AddComponent<FirstPersonController>();
        fpc.sfx = Sound(player, null);
        fpc.walkSound = new AudioClip("walk");
        fpc.runSound = new AudioClip("run");
        // The camera is a child 0.7 above the player, so it moves with the player. The MainCamera
        // tag makes it Camera.main.
        var cam = Obj("Main Camera", 0, 0.7f, 0, player);
        cam.tag = "MainCamera";
        var camera = cam.AddComponent<Camera>();
        Sound(cam, "chase music");
        // The light and its buzz are children of the camera, and the buzz plays from build time.
        var pointLight = Obj("Point Light", 0, 0, 0, cam);
        var flashlight = pointLight.AddComponent<Light>();
        Sound(pointLight, "flashlight buzz", true);

        var globals = Obj("Globals", 0, 0, 0).AddComponent<Globals>();
        globals.sfx = Sound(globals.gameObject, null);
        globals.sfx_onsenva = new AudioClip("onsenva");

        var volume = Obj("PostProcess Volume", 0, 0, 0).AddComponent<PostProcessVolume>();
        volume.profile.AddSettings<LensDistortion>();

        var keyObject = Obj("key", 0, -10, 0);
        Box(keyObject, 1, 1, 1);
        var theKey = keyObject.AddComponent<key>();
        theKey.keyPromptImage = Prompt("key prompt");
        theKey.keyCollectSound = Sound(keyObject, "key pickup");

        var doorObject = Obj("door", 0, 1.5f, 5);
        Box(doorObject, 2, 3, 0.2f);
        var door = doorObject.AddComponent<Door>();
        door.doorMessage = Prompt("door prompt");
        door.sfx = Sound(doorObject, null);
        door.sfx_ahCaliss = new AudioClip("ahCaliss");
        door.sfx_door = new AudioClip("door creak");
        door.key = keyObject;

        // One cassette prompt image is shared by all four cassettes.
        var cassettePrompt = Prompt("cassette prompt");
        // Cassettes 1 to 4 stand at z -10, -20, -30 and -40. Each has its own cartID and a sound
        // named after it.
        for (int i = 1; i <= 4; i++)
        {
            var c = Obj($"cassette {i}", 0, 1.7f, -10 * i);
            Box(c, 0.5f, 0.5f, 0.5f);
            var cart = c.AddComponent<Cartridge>();
            cart.cartID = i;
            cart.keyPromptImage = cassettePrompt;
            cart.keyCollectSound = Sound(c, $"cassette {i}");
        }

        var phoneObject = Obj("phone", -3, 1.7f, 0);
        Box(phoneObject, 0.5f, 0.5f, 0.5f);
        var phone = phoneObject.AddComponent<Phone>();
        phone.keyPromptImage = Prompt("phone prompt");
        phone.keyCollectSound = Sound(phoneObject, "phone ring");

        // Each zone is a 4 by 2 by 4 trigger, so it gets messages when the player's controller
        // overlaps it.
        Zone("activateSlender", 20, 0).AddComponent<ActivateSlender>();
        Zone("disableSlender", -20, 0).AddComponent<DisableSlender>().postProcessVolume = volume;
        var here = Zone("hereWeGo", 20, 20);
        here.AddComponent<hereWeGo>();
        Sound(here, "here we go");
        var zombie = Zone("Zombie", -20, 20);
        zombie.AddComponent<Zombie>();
        Sound(zombie, "zombie growl");
        var house = Zone("BackToHouse", 0, 8);
        var back = house.AddComponent<BackToHouse>();
        back.audioSource = Sound(house, "home");
        back.audioClip = new AudioClip("ending");
        back.blackScreenSprite = blackScreen;

        // Unlike a Zone, this trigger is 10 by 2 by 10, and the script gets the collider itself as
        // fadeZone. It is also on layer 2.
        var ambientZone = Obj("AmbientFadeZone", 0, 1, -60, null, 2);
        var fade = ambientZone.AddComponent<AmbientFadeZone>();
        fade.fadeZone = Box(ambientZone, 10, 2, 10, true);
        fade.ambientSource = Sound(ambientZone, "wind", true);
        fade.ambientSource2 = Sound(ambientZone, "crickets", true);
        fade.player = player.transform;
        fade.flashlight = flashlight;

        // Slenderman starts far off, at 1000 on each axis. Its 1 by 2 by 1 trigger is raised by
        // its center, so it spans y 0 to 2 above the object's origin.
        var slenderObject = Obj("Slenderman", 1000, 1000, 1000, null, 2);
        Box(slenderObject, 1, 2, 1, true).center = new Vector3(0, 1, 0);
        var slender = slenderObject.AddComponent<SlendermanEnemy>();
        slender.hero = player.transform;
        slender.heroCamera = camera;
        slender.postProcessVolume = volume;
        slender.sfx = Sound(slenderObject, null);
        slender.RAWR = new AudioClip("RAWR");
        slender.ahNonJsuisMort = new AudioClip("ahNonJsuisMort");

        Obj("Mario Pre Posed", 0, -20, 0);
        Obj("windmill", 10, 5, 10).AddComponent<RotateGameObject>().rot_speed_y = 30;
        var fan = Obj("ceiling fan", 2, 3, 9).AddComponent<RotateGameObject>();
        fan.local = true;
        fan.rot_speed_x = 90;
        Obj("cassette player", 2, 1, 9).AddComponent<PlayLastCart>();
    }

    /// <summary>
    /// The game-over scene holds a bare Slenderman object 3 units along z and an object that
    /// carries the GameOver script and the scream sound.
    /// </summary>
    static void BuildGameOver()
    {
        Obj("Slenderman", 0, 0, 3);
        var gameOver = Obj("GameOver", 0, 0, 0);
        gameOver.AddComponent<GameOver>();
        Sound(gameOver, "scream");
    }
}
