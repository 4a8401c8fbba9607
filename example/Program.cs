// The start: plays the engine's part for the game's scripts and no more. It registers the two scenes the
// scripts load, building their objects, components and inspector links in code, loads MainMenu, then reads
// typed commands (one a line) that run frames and feed keys, mouse, text and clicks.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using Unity.Cinemachine;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Makes the current culture invariant, so the vectors and F2 numbers that Show prints use
        // '.' for decimals whatever the machine's locale; Number parses with the invariant culture
        // on its own.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        // Registration comes first so that "MainMenu" here, and "SampleScene" when a script loads
        // it, are known scene names.
        Scenes.Register();
        SceneManager.LoadScene("MainMenu");
        Host.Frame();
        string line;
        // QuitCalled is checked before each read, so no further command is read once a script
        // calls Application.Quit; the end of input or Execute returning false also ends the loop.
        while (!Host.QuitCalled && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with '#' are skipped without echo, so a command
            // script can carry its own comments.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            // Each command is echoed with "> " before it runs, so any output it causes follows its
            // own line.
            Console.WriteLine("> " + line);
            if (!Execute(line)) break;
        }
        if (Host.QuitCalled) Console.WriteLine("Application.Quit() called: the game ends.");
    }

    /// <summary>Runs one typed command; false ends the program.</summary>
    public static bool Execute(string line)
    {
        // Callers pass a trimmed, non-empty line, as Main does, so words[0] always exists; runs of
        // spaces give no empty words.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The remainder keeps its inner spaces, e.g. "type open door" gives rest "open door" for
        // Host.Type.
        string rest = line.Substring(words[0].Length).Trim();
        // Parses argument i with the invariant culture; a missing word or a non-number throws
        // rather than printing a message.
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        switch (words[0])
        {
            case "wait": Host.Run(Number(1)); break;
            case "press": Host.Press(words[1]); break;
            case "release": Host.Release(words[1]); break;
            // tap holds for exactly one frame's time, while "hold e 0.5" holds the key for half a
            // second.
            case "tap": Hold(words[1], Host.FrameTime); break;
            case "hold": Hold(words[1], Number(2)); break;
            case "mouse": Host.MoveMouse(Number(1), Number(2)); break;
            case "type": Host.Type(rest); break;
            case "enter": Host.Enter(); break;
            // Invokes the button's onClick listeners directly, as a click would; only an active
            // object can be found this way (see Use).
            case "click": Use<Button>(words[1], b => b.onClick.Invoke()); break;
            // Sets the slider's value from the third word, e.g. "slide Volume 0.25".
            case "slide": Use<Slider>(words[1], s => s.value = Number(2)); break;
            // Takes the whole remainder, so an object name containing spaces can still be shown.
            case "show": Console.WriteLine(Show(rest)); break;
            // Returning false breaks Main's read loop and ends the program.
            case "quit": return false;
            default: Console.WriteLine($"unknown command '{words[0]}'"); break;
        }
        return true;
    }

    /// <summary>Holds a key for the given time, then lets it go in the frame after.</summary>
    static void Hold(string key, float seconds)
    {
        // Press, run the given time, release, then run one more frame so scripts that read input
        // see the key go up before the next command.
        Host.Press(key);
        Host.Run(seconds);
        Host.Release(key);
        Host.Frame();
    }

    static void Use<T>(string name, Action<T> action) where T : Component
    {
        // GameObject.Find sees active objects only; the ?. gives null when no object has the name,
        // and GetComponent gives null when the object lacks T.
        T control = GameObject.Find(name)?.GetComponent<T>();
        // Unity's bool conversion is false for a null or destroyed component, so both kinds of
        // miss end in the message.
        if (control) action(control);
        else Console.WriteLine($"no active {typeof(T).Name} named '{name}'");
    }

    /// <summary>The object named so, inactive ones included.</summary>
    public static GameObject FindAny(string name) =>
        UnityEngine.Object.FindObjectsByType<Transform>(FindObjectsInactive.Include, FindObjectsSortMode.None)
            .Select(t => t.gameObject).FirstOrDefault(g => g.name == name);

    public static string Show(string name)
    {
        // Uses FindAny so inactive objects can be reported too, with "active False".
        GameObject go = FindAny(name);
        if (!go) return $"no object named '{name}'";
        Transform t = go.transform;
        // activeInHierarchy is also false when only a parent is inactive; position and rotation
        // are world values, scale is local.
        string text = $"{name}: active {go.activeInHierarchy}, position {t.position}, rotation {t.eulerAngles}, scale {t.localScale}";
        // Each part below is appended only when the object has that component, so one line can
        // carry several.
        if (go.TryGetComponent(out TextMeshProUGUI label)) text += $", text \"{label.text}\"";
        if (go.TryGetComponent(out TMP_InputField field)) text += $", input \"{field.text}\"";
        if (go.TryGetComponent(out Slider slider)) text += $", value {slider.value:F2}";
        if (go.TryGetComponent(out Camera camera)) text += $", rect {camera.rect}";
        if (go.TryGetComponent(out CinemachineCamera vcam)) text += $", priority {vcam.Priority}, fov {vcam.Lens.FieldOfView:F1}";
        // The material check skips a renderer that has no material.
        if (go.TryGetComponent(out Renderer renderer) && renderer.material) text += $", material {renderer.material.name}";
        return text;
    }
}

/// <summary>The two scenes the scripts load, built in code as the editor's scene files would hold them.</summary>
public static class Scenes
{
    /// <summary>
    /// Layer numbers; masks are built as 1 &lt;&lt; layer, so Ground 6 gives 64, Interactable 7
    /// gives 128 and Obstacle 8 gives 256.
    /// </summary>
    public const int Ground = 6, Interactable = 7, Obstacle = 8;

    public static void Register()
    {
        Host.RegisterScene("MainMenu", MainMenu);
        // SampleScene also gets an action that sends OnValidate to the Laser object, reaching
        // whichever of its components define that method; Laser must be active for GameObject.Find
        // to see it.
        Host.RegisterScene("SampleScene", SampleScene, () => GameObject.Find("Laser").SendMessage("OnValidate"));
    }

    /// <summary>
    /// The parent is set before the position, so the position given is in world space even for
    /// children, as with MaskLeft and MaskRight.
    /// </summary>
    static GameObject Make(string name, Vector3 position = default, Transform parent = null)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = position;
        return go;
    }

    /// <summary>
    /// The listener is optional: Jugar, Creditos and Salir get none here and are handed to MainManu
    /// as fields instead.
    /// </summary>
    static Button MakeButton(string name, Transform parent, UnityAction onClick = null)
    {
        var button = Make(name, parent: parent).AddComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// The layer defaults to 0 (Default) and is set on the whole GameObject, not only on the
    /// collider.
    /// </summary>
    static BoxCollider MakeBox(GameObject go, Vector3 size, int layer = 0, bool trigger = false)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        go.layer = layer;
        return box;
    }

    /// <summary>
    /// A 0.5 trigger box on the Interactable layer at (x, 1.6, 2.5): the player at z 0 reaches it by strafing to x,
    /// and can walk through it.
    /// </summary>
    static GameObject MakeInteractable(string name, float x)
    {
        GameObject go = Make(name, new Vector3(x, 1.6f, 2.5f));
        MakeBox(go, Vector3.one * 0.5f, Interactable, true);
        return go;
    }

    /// <summary>
    /// Adds a StateReactor on the given state key whose met and lost events call setDoor(true) and
    /// setDoor(false), so the door follows the state both ways.
    /// </summary>
    static void React(GameObject on, string key, Action<bool> setDoor)
    {
        var reactor = on.AddComponent<StateReactor>();
        reactor.stateKeyID = key;
        reactor.onConditionMet.AddListener(() => setDoor(true));
        reactor.onConditionLost.AddListener(() => setDoor(false));
    }

    static void MainMenu()
    {
        Make("GameManager").AddComponent<GameManager>();
        var menuManager = Make("MenuManager").AddComponent<MenuManager>();

        GameObject main = Make("MainScreen");
        // MainScreen carries two menu scripts: MainMenu, whose Play, Settings and Exit buttons
        // call its methods, and MainManu below with its own three buttons.
        var mainMenu = main.AddComponent<MainMenu>();
        mainMenu.menuType = MenuType.Main;
        // Set fills the named serialized field as the inspector would and returns the component,
        // so calls can chain, as in the AudioManager setup below.
        mainMenu.Set("uiAnimations", new[] { main.AddComponent<MenuAnimationComponent>() });
        MakeButton("Play", main.transform, mainMenu.StartGame);
        MakeButton("Settings", main.transform, mainMenu.SettingsButton);
        MakeButton("Exit", main.transform, mainMenu.ExitGame);
        var manu = main.AddComponent<MainManu>();
        manu.playButton = MakeButton("Jugar", main.transform);
        manu.credits = MakeButton("Creditos", main.transform);
        manu.quitButton = MakeButton("Salir", main.transform);

        GameObject settings = Make("SettingsScreen");
        var settingsMenu = settings.AddComponent<Menu>();
        settingsMenu.menuType = MenuType.Settings;
        settingsMenu.Set("uiAnimations", new[] { settings.AddComponent<MenuAnimationComponent>() });
        var audio = settings.AddComponent<AudioManager>();
        var volume = Make("Volume", parent: settings.transform).AddComponent<Slider>();
        // Moving the Volume slider calls AudioManager.ChangeVolume with the new value.
        volume.onValueChanged.AddListener(audio.ChangeVolume);
        // The mixer exposes three named parameters; the chained Set also gives AudioManager the
        // slider itself.
        audio.Set("masterMixer", new AudioMixer("MasterVolume", "MusicVolume", "SFXVolume")).Set("masterVolumeSlider", volume);
        // Back leaves the current screen through MenuManager, not through the settings Menu.
        MakeButton("Back", settings.transform, menuManager.ExitCurrentScreen);
    }

    static void SampleScene()
    {
        // The floor is centred at x 20, 60 by 60 and 1 high: it spans x -10 to 50 and z -30 to 30,
        // with its top at y 0 under the course.
        GameObject floor = Make("Floor", new Vector3(20, -0.5f, 0));
        MakeBox(floor, new Vector3(60, 1, 60), Ground);

        // Mask is the interactable at x 0, straight ahead of player 1's start; both players share
        // it.
        var mask = MakeInteractable("Mask", 0).AddComponent<MaskInteract>();
        // Player 1 starts at the origin tagged "Player"; player 2 starts at (-3, 1, -3) tagged
        // "Player2".
        var profile1 = MakePlayer(1, new Vector3(0, 1, 0), "Player", mask);
        var profile2 = MakePlayer(2, new Vector3(-3, 1, -3), "Player2", mask);
        // Dash goes to player 1 with the mask and player 1's virtual camera; Scale goes to player
        // 2 with obstacle mask 256, the Pipe's layer.
        var dash = profile1.movement.gameObject.AddComponent<DashAbility>().Set("_maskInteract", mask).Set("virtualCamera", profile1.camera);
        var scale = profile2.movement.gameObject.AddComponent<ScaleAbility>().Set("obstacleLayer", (LayerMask)(1 << Obstacle));
        profile1.ability = dash;
        profile2.ability = scale;
        // Only player 1's InputHandler is handed to the switcher.
        InputHandler input1 = profile1.movement.GetComponent<InputHandler>();

        // The mask effect sits at y 20, above the course, with its two halves 0.25 to either side
        // along x.
        GameObject maskObject = Make("MaskEffect", new Vector3(0, 20, 3));
        var maskEffect = maskObject.AddComponent<MaskEffect>();
        maskEffect.childLeft = Make("MaskLeft", new Vector3(0.25f, 20, 3), maskObject.transform).transform;
        maskEffect.childRight = Make("MaskRight", new Vector3(-0.25f, 20, 3), maskObject.transform).transform;
        // Turned to face OverlayCamera, which puts MaskLeft (on the mask's +X side) on the camera's left.
        maskObject.transform.rotation = Quaternion.Euler(0, 180, 0);
        // OverlayCamera is 3 units along -z from the mask, at the same height.
        maskEffect.overlayCam = Make("OverlayCamera", new Vector3(0, 20, 0)).transform;

        GameObject ui = Make("AbilityUI");
        GameObject switchIcon = Make("SwitchIcon", parent: ui.transform);
        // The switch icon starts hidden, while the dash and scale icons start active.
        switchIcon.SetActive(false);
        var abilityUI = ui.AddComponent<AbilityUI>().Set("switchIcon", switchIcon)
            .Set("dashIcon", Make("DashIcon", parent: ui.transform)).Set("scaleIcon", Make("ScaleIcon", parent: ui.transform));

        var switcher = Make("PlayerSwitcher").AddComponent<PlayerSwitcher>();
        switcher.inputHandler = input1;
        switcher.maskEffect = maskEffect;
        switcher.abilityUI = abilityUI;
        switcher.player1 = profile1;
        switcher.player2 = profile2;
        // Mask and switcher reference each other, so the link is set here once both exist.
        mask.playerSwitcher = switcher;

        // Interactables lie on a line at z 2.5, one every 2 units along x: Mask 0, Unlock 2,
        // Diamond 4, DoorButton 6, Terminal 8, battery source 10, slot 12, PuzzleView 14, buttons
        // 16 to 24, dials 26 and 28.
        MakeInteractable("Unlock", 2).AddComponent<UnlockPlayer2>().Set("playerSwitcher", switcher);
        MakeInteractable("Diamond", 4).AddComponent<Diamong>();

        GameObject doorButton = MakeInteractable("DoorButton", 6);
        // The named material lets Show report which material the button carries.
        doorButton.AddComponent<Renderer>().material = new Material { name = "DoorButton" };
        var doorButtonScript = doorButton.AddComponent<DoorButton>();
        // The button sets state "PuertaBoton" and requires "TieneMascara"; the StateReactor below
        // opens DoorB when PuertaBoton is met and closes it when lost.
        doorButtonScript.doorStateID = "PuertaBoton";
        doorButtonScript.requiredStateID = "TieneMascara";
        var doorB = Make("DoorB", new Vector3(6, 1, 6)).AddComponent<TriggerPuerta2>();
        React(doorButton, "PuertaBoton", doorB.SetPuerta);

        MakeTerminal();
        // The source starts with both batteries shown and the slot with none; the terminal needs
        // 2.
        MakeCompartment("BatterySource", 10, true);
        MakeCompartment("BatterySlot", 12, false);

        var puzzle = MakeInteractable("PuzzleView", 14).AddComponent<PuzzleInteract>().Set("playerSwitcher", switcher);
        // The puzzle camera stands at x 20, the middle of the nine buttons at x 16 to 24.
        puzzle.puzzleCamera = Make("PuzzleCamera", new Vector3(20, 3, -2)).AddComponent<CinemachineCamera>();
        puzzle.player1Camera = profile1.camera;
        puzzle.player2Camera = profile2.camera;

        MakeButtons();
        MakeDials();

        GameObject pipe = Make("Pipe", new Vector3(-3, 1.25f, 4));
        // The pipe box is 2 wide and 0.5 high, centred at y 1.25, so it spans y 1.0 to 1.5 on the
        // Obstacle layer that ScaleAbility tests against.
        MakeBox(pipe, new Vector3(2, 0.5f, 2), Obstacle);

        // DeathZone is a trigger on layer 0 at z -6, behind both starting points.
        GameObject death = Make("DeathZone", new Vector3(0, 0.5f, -6));
        MakeBox(death, new Vector3(2, 1, 1), trigger: true);
        death.AddComponent<DeathTrigger>();

        GameObject laser = Make("Laser");
        // The laser runs 4 units along z, from (-6, 1, -2) to (-6, 1, 2); both laser components
        // get the same two end points.
        Transform laserStart = Make("LaserStart", new Vector3(-6, 1, -2)).transform;
        Transform laserEnd = Make("LaserEnd", new Vector3(-6, 1, 2)).transform;
        var laserSetup = laser.AddComponent<LaserColliderSetup>();
        laserSetup.startPoint = laserStart;
        laserSetup.endPoint = laserEnd;
        laser.AddComponent<LaserDetector>().Set("startPoint", laserStart).Set("endPoint", laserEnd);

        GameObject securityCamera = Make("SecurityCamera", new Vector3(40, 1.6f, 0));
        // Yaw 270 turns the camera's forward to -x, back along the course toward the start at x 0;
        // it is given player 1 only.
        securityCamera.transform.rotation = Quaternion.Euler(0, 270, 0);
        securityCamera.AddComponent<CameraDetector>().player = profile1.movement.transform;

        var checkpoints = Make("CheckpointManager").AddComponent<CheckpointManager>()
            .Set("player1", profile1.movement.gameObject).Set("player2", profile2.movement.gameObject);
        checkpoints.checkpointsP1.Add(Make("CheckpointStart", new Vector3(0, 1, 0)).AddComponent<CheckpointPlayer1>());
        checkpoints.checkpointsP1.Add(Make("CheckpointDials", new Vector3(30, 1, 0)).AddComponent<CheckpointPlayer1>());
        checkpoints.checkpointsP2.Add(Make("CheckpointPlayer2", new Vector3(-3, 1, -3)).AddComponent<CheckpointPlayer2>());

        Make("StateManager").AddComponent<StateManager>();

        GameObject reveal = Make("RevealCamera");
        // camB is a Camera on the same RevealCamera object.
        reveal.AddComponent<CameraSlitReveal>().Set("camB", reveal.AddComponent<Camera>());

        var magnet = Make("MagnetA", new Vector3(-1, 5, 10)).AddComponent<UIMagnet>();
        // objectA is the magnet's own transform, and objectB lies 2 units away along x.
        magnet.objectA = magnet.transform;
        magnet.objectB = Make("MagnetB", new Vector3(1, 5, 10)).transform;
    }

    static PlayerSwitcher.PlayerProfile MakePlayer(int n, Vector3 position, string tag, MaskInteract mask)
    {
        // Objects are named Player1 and Player2 while the tags are "Player" and "Player2", so name
        // and tag differ for player 1.
        GameObject player = Make("Player" + n, position);
        player.tag = tag;
        player.AddComponent<CharacterController>();
        var input = player.AddComponent<InputHandler>();
        // The camera is a child 0.6 above the body: 1 + 0.6 = 1.6, the height of every
        // interactable, so a level look meets them.
        GameObject camera = Make("Camera" + n, position + Vector3.up * 0.6f, player.transform);
        camera.AddComponent<Camera>();
        // _isPlayer1Selected is true only for n 1.
        var movement = player.AddComponent<Movement>().Set("_isPlayer1Selected", n == 1);
        // Ground mask 64 matches the floor's layer.
        movement.groundMask = 1 << Ground;
        movement._maskInteract = mask;
        movement.cameraPivot = camera.transform;
        // The profile bundles a CinemachineBrain on the real camera, a CinemachineCamera on its
        // own child at the same spot, and CameraInteraction with mask 128, the camera transform
        // and this player's InputHandler.
        return new PlayerSwitcher.PlayerProfile
        {
            movement = movement,
            brain = camera.AddComponent<CinemachineBrain>(),
            camera = Make("VCam" + n, position + Vector3.up * 0.6f, player.transform).AddComponent<CinemachineCamera>(),
            interaction = player.AddComponent<CameraInteraction>().Set("interactableLayer", (LayerMask)(1 << Interactable))
                .Set("cameraTransform", camera.transform).Set("inputHandler", input),
        };
    }

    static void MakeTerminal()
    {
        GameObject terminal = MakeInteractable("Terminal", 8);
        // The input field, output text and scroll rect are children of the terminal.
        var field = Make("TerminalInput", parent: terminal.transform).AddComponent<TMP_InputField>();
        terminal.AddComponent<OpenConsole>().Set("_inputField", field);
        var console = terminal.AddComponent<ConsoleController>();
        // batteryNeeded 2 matches the two batteries the source compartment holds.
        console.batteryNeeded = 2;
        console.inputField = field;
        console.outputText = Make("TerminalOutput", parent: terminal.transform).AddComponent<TextMeshProUGUI>();
        console.scrollRect = Make("TerminalScroll", parent: terminal.transform).AddComponent<ScrollRect>();
        // The submitted string is dropped; OnSubmit is called with no arguments.
        field.onSubmit.AddListener(_ => console.OnSubmit());

        GameObject doorFinal = Make("DoorFinal", new Vector3(8, 1, 6));
        var door = doorFinal.AddComponent<TriggerPuerta1>();
        // DoorFinal can be driven two ways: the console holds its TriggerPuerta1 directly, and a
        // StateReactor on it follows state "PuzzleDoorFinal".
        console.Set("triggerPuerta1", door);
        React(doorFinal, "PuzzleDoorFinal", door.SetPuerta);
    }

    /// <summary>A battery compartment with two batteries, shown in the source and hidden in the slot, and its own small door.</summary>
    static void MakeCompartment(string name, float x, bool source)
    {
        GameObject compartment = MakeInteractable(name, x);
        // Each part is a child placed at the compartment's own position and turned by yaw around
        // y.
        Transform Child(string part, float yaw)
        {
            Transform t = Make(name + part, compartment.transform.position, compartment.transform).transform;
            t.rotation = Quaternion.Euler(0, yaw, 0);
            return t;
        }
        // Two batteries, active only in the source, so the slot starts showing none.
        var batteries = new[] { Child("Battery1", 0).gameObject, Child("Battery2", 0).gameObject }.ToList();
        batteries.ForEach(b => b.SetActive(source));
        // The source gets onlyIn true and 2 available, the slot false and 0; the door starts at
        // yaw 0, like Closed, while Open is turned 90.
        compartment.AddComponent<BatteryCompartment>().Set("onlyIn", source).Set("batteryAvailable", source ? 2 : 0)
            .Set("batteryPrefabs", batteries).Set("door", Child("Door", 0))
            .Set("closedRot", Child("Closed", 0)).Set("openRot", Child("Open", 90));
    }

    static void MakeButtons()
    {
        // ButtonPuzzle sits at x 20, the middle of buttons 16 to 24.
        var manager = Make("ButtonPuzzle", new Vector3(20, 0, 2.5f)).AddComponent<ButtonPuzzleManager>();
        // Nine buttons, id 0 to 8, at x 16 + id; manager.buttons must have room for index 8.
        for (int n = 0; n < 9; n++)
        {
            GameObject go = MakeInteractable("Button" + n, 16 + n);
            // Each button gets a Renderer with no material set here; the three materials go to its
            // controller instead.
            go.AddComponent<Renderer>();
            var button = go.AddComponent<ButtonController>();
            button.id = n;
            button.numMaterial = new Material { name = "Number" };
            button.greenMaterial = new Material { name = "Green" };
            button.redMaterial = new Material { name = "Red" };
            button.puzzleManager = manager;
            manager.buttons[n] = button;
        }
        GameObject doorButtons = Make("DoorButtons", new Vector3(20, 1, 6));
        // DoorButtons follows state "PuzzleButton" through its own TriggerPuerta2.
        React(doorButtons, "PuzzleButton", doorButtons.AddComponent<TriggerPuerta2>().SetPuerta);
    }

    static void MakeDials()
    {
        var dialA = MakeInteractable("DialA", 26).AddComponent<Perillas>();
        var dialB = MakeInteractable("DialB", 28).AddComponent<Perillas>();
        // DialB's green range is set to 180 to 240 degrees; DialA keeps its default.
        dialB.anguloVerdeMin = 180f;
        dialB.anguloVerdeMax = 240f;
        Make("Dials").AddComponent<PerillasManager>().perillas = new[] { dialA, dialB };

        GameObject zone = Make("DoorZone", new Vector3(30, 1, 0));
        // The DoorZone trigger is a cube 2 on a side centred at (30, 1, 0), spanning x 29 to 31;
        // its TriggerPuerta3 gets DoorDials, 3 units further along z, as puerta.
        MakeBox(zone, new Vector3(2, 2, 2), trigger: true);
        zone.AddComponent<TriggerPuerta3>().puerta = Make("DoorDials", new Vector3(30, 1, 3)).transform;
    }
}
