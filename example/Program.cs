// The example does the engine's part that Unity would do: it builds the scene in code, as the scene
// file would hold it, runs its frames and takes typed commands from standard input, one a line.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Example
{
    /// <summary>
    /// Seconds per simulated frame; wait uses it, so 1 s runs 30 frames.
    /// </summary>
    public const float FrameTime = 1f / 30f;

    public static void Main()
    {
        // Invariant culture lets float.Parse read 0.5 with a dot and makes floats print with dots,
        // whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Load();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Any exception a command throws, for example from Find on a bad path or from a
            // missing word, becomes one error line and reading goes on; changes made before the
            // throw stay.
            try
            {
                Run(line, Console.Out);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
    }

    // Loads the scene afresh and runs its first frame.
    public static void Load()
    {
        Engine.Load(BuildScene);
        // The first frame runs Awake and Start of active components; objects built inactive, such
        // as VehicleSelectionCamera, stay unawoken.
        Engine.Frame(FrameTime);
    }

    public static void Run(string line, TextWriter output)
    {
        // Repeated spaces give no empty words; a blank line returns without output.
        var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        switch (words[0])
        {
            case "send":
                var pressed = Find(words[1]);
                var button = pressed.GetComponent<UIButton>();
                // Objects without a UIButton always get the message; a disabled button gets
                // nothing, like a click on it.
                if (button != null && !button.isEnabled)
                {
                    output.WriteLine(words[1] + " is disabled: nothing sent");
                    return;
                }
                // The message runs at once, outside any frame, and "sent" is printed even when no
                // component has that method.
                Engine.Send(pressed, words[2], null);
                output.WriteLine("sent " + words[2] + " to " + words[1]);
                break;
            case "open":
                // Stacks and hides the panels showing now, then shows the named object's panel; no
                // frame runs.
                ALRORIOSingleton<GuiManager>.I.FadeOutAll();
                ALRORIOSingleton<GuiManager>.I.FadeInAShitTone(Find(words[1]).GetComponent<UIPanel>());
                output.WriteLine("opened " + words[1]);
                break;
            case "set":
                var widget = Find(words[1]);
                var slider = widget.GetComponent<UISlider>();
                // The slider setter clamps to 0..1, snaps to steps and runs onChange on a change:
                // set MainMenu/Camera/P_Options/Quality 0.33 stores 0.4 with its six steps.
                if (slider != null) slider.value = float.Parse(words[2]);
                else widget.GetComponent<UIPopupList>().value = words[2];
                output.WriteLine(words[1] + " set to " + words[2]);
                break;
            case "key":
                // Frame clears keysDown at its end, so GetKeyDown holds for exactly this one
                // frame.
                Input.keysDown.Add(Enum.Parse<KeyCode>(words[1]));
                Engine.Frame(FrameTime);
                output.WriteLine(words[1] + " pressed for a frame");
                break;
            case "move":
                var moved = Find(words[1]).transform;
                // move Car 20 0 40 0 0 1 places the car at (20, 0, 40) facing +z; with six or
                // seven words the position moves before the direction read throws.
                moved.position = Vector(words, 2);
                if (words.Length > 5) moved.rotation = Quaternion.LookRotation(Vector(words, 5));
                Show(moved.gameObject, output);
                break;
            case "wait":
                // Seconds over FrameTime, rounded: wait 2 runs 60 frames, and wait 0.01 rounds to
                // 0 and runs none.
                for (int i = Mathf.RoundToInt(float.Parse(words[1]) / FrameTime); i > 0; i--) Engine.Frame(FrameTime);
                output.WriteLine("waited " + words[1] + " s");
                break;
            case "show":
                if (words.Length > 1) Show(Find(words[1]), output);
                else output.WriteLine("screen {0}x{1} full screen {2}, volume {3}, quality {4}, time scale {5}", Screen.width,
                    Screen.height, Screen.fullScreen, AudioListener.volume, QualitySettings.GetQualityLevel(), Time.timeScale);
                break;
            case "reload":
                // Static settings such as Screen, QualitySettings, AudioListener.volume and
                // Time.timeScale survive the reload.
                Load();
                output.WriteLine("scene loaded afresh");
                break;
            default:
                output.WriteLine("commands: send, open, set, key, move, wait, show, reload");
                break;
        }
    }

    // Finds the object at a path such as MainMenu/Camera/P_HUD, active or not.
    public static GameObject Find(string path)
    {
        // Matches full paths from the root over every object, active or not, unlike
        // GameObject.Find; the first same-path object wins, and no match throws.
        return Engine.objects.FirstOrDefault(o => PathOf(o.transform) == path) ?? throw new ArgumentException("nothing at " + path);
    }

    private static string PathOf(Transform t)
    {
        // The timer label of Person1 gives Crowd/Person1/Label.
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    private static Vector3 Vector(string[] words, int first)
    {
        return new Vector3(float.Parse(words[first]), float.Parse(words[first + 1]), float.Parse(words[first + 2]));
    }

    private static void Show(GameObject target, TextWriter output)
    {
        output.WriteLine("{0} active {1} at {2} facing {3}", PathOf(target.transform), target.activeSelf, target.transform.position, target.transform.forward);
        foreach (var c in target.components.Where(c => !(c is Transform)))
        {
            var type = c.GetType();
            var fields = type.GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => f.Name + "=" + Format(() => f.GetValue(c)));
            // Members declared on Component and Object are dropped so each line shows the
            // component's own state; inherited public fields such as enabled remain.
            var properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.DeclaringType != typeof(Component) && p.DeclaringType != typeof(UnityEngine.Object))
                .Select(p => p.Name + "=" + Format(() => p.GetValue(c)));
            output.WriteLine("  {0}: {1}", type.Name, string.Join(", ", fields.Concat(properties)));
        }
    }

    private static string Format(Func<object> read)
    {
        try
        {
            var value = read();
            // Checked before IEnumerable, since a string is a sequence and would otherwise print
            // as characters.
            if (value is string) return "\"" + value + "\"";
            if (value is IEnumerable list) return "[" + string.Join(", ", list.Cast<object>().Select(v => Format(() => v))) + "]";
            return value == null ? "null" : value is float f ? f.ToString("0.###") : value.ToString();
        }
        catch (Exception e)
        {
            // GetBaseException unwraps reflection's TargetInvocationException, so a failing getter
            // prints for example (NullReferenceException) and the rest of show goes on.
            return "(" + e.GetBaseException().GetType().Name + ")";
        }
    }

    private static GameObject Make(string name, GameObject parent = null, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        if (parent != null) go.transform.parent = parent.transform;
        return go;
    }

    // Adds a component and sets its fields, private ones too, as Unity's scene loader does.
    private static T Add<T>(GameObject go, params object[] fields) where T : Component, new()
    {
        var component = go.AddComponent<T>();
        // Fields come as name, value pairs such as "radius", 2f; they are set before the first
        // frame's Awake, so Awake and Start see them.
        for (int i = 0; i < fields.Length; i += 2)
            typeof(T).GetField((string)fields[i], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(component, fields[i + 1]);
        return component;
    }

    private static T Widget<T>(string name, GameObject parent, params object[] fields) where T : Component, new()
    {
        return Add<T>(Make(name, parent), fields);
    }

    private static void Panel<T>(GameObject panel, float alpha, params object[] fields) where T : Component, new()
    {
        // The UIPanel goes on first so PT finds it; alpha 1 starts a screen shown and 0 hidden,
        // and only P_Levels starts shown.
        Add<UIPanel>(panel, "alpha", alpha);
        Add<T>(panel, fields);
    }

    private static Quaternion Facing(float x, float z)
    {
        return Quaternion.LookRotation(new Vector3(x, 0f, z));
    }

    private static ImlLevelEditorData.LevelData Map(float spotX, float spotZ, float spotFacingZ, params float[] passengerXZ)
    {
        // The car starts at the origin facing +z. passengerXZ holds the two people's x, z pairs,
        // so Map(20, 40, 1, 0, 20, 20, 20) puts them at (0, 0, 20) and (20, 0, 20).
        return new ImlLevelEditorData.LevelData
        {
            startingPosition = Vector3.zero, startingRotation = Facing(0f, 1f),
            targetSpotPosition = new Vector3(spotX, 0f, spotZ), targetSpotRotation = Facing(0f, spotFacingZ),
            passengerPositions = new[] { new Vector3(passengerXZ[0], 0f, passengerXZ[1]), new Vector3(passengerXZ[2], 0f, passengerXZ[3]) }
        };
    }

    private static GameObject Person(string name, GameObject crowd)
    {
        var go = Make(name, crowd, "Passenger");
        // Radius 2 plus the car's 1: OnTriggerStay reaches this person whenever the car is within
        // 3 units.
        Add<Collider>(go, "radius", 2f, "isTrigger", true);
        Add<person>(go, "pickUpTime", 2f, "timerLbl", Widget<UILabel>("Label", go));
        return go;
    }

    public static void BuildScene()
    {
        // Screens hang under MainMenu/Camera, so their paths read MainMenu/Camera/P_HUD and so on.
        var camera = Make("Camera", Make("MainMenu"));
        var car = Make("Car", null, "Player");
        Add<Player>(car);
        Add<PlayerHealth>(car);
        Add<CarControl>(car);
        Add<Rigidbody>(car);
        Add<Collider>(car, "radius", 1f);
        var mainCamera = Make("MainCamera", null, "MainCamera");
        Add<Camera>(mainCamera);
        Add<CamSmoothFollow>(mainCamera, "height", 3f, "distance", 6f);
        var vehicleCamera = Make("VehicleSelectionCamera");
        Add<Camera>(vehicleCamera);
        vehicleCamera.SetActive(false);
        Add<LookAtTargetSpot>(Make("Arrow"));
        // LoadLevel finds the spot by this exact name; radius 1.5 plus the car's 1 triggers it
        // within 2.5 units.
        var spot = Make("TargetSpot[S]");
        Add<Collider>(spot, "radius", 1.5f, "isTrigger", true);
        Add<ParkingChecker>(spot);
        var crowd = Make("Crowd");
        var people = new[] { Person("Person1", crowd), Person("Person2", crowd) };
        var start = Make("StartingPosition");

        // Levels: number, time to complete, 2 and 3 star times (time left), parking type.
        var levelsPanel = Make("P_Levels", camera);
        var table = Make("Table", levelsPanel);
        // By ParkingChecker's thresholds, level 1 finished with 25 s left earns 2 stars, and with
        // 45 s earns 3.
        foreach (var (num, time, star2, star3, parking) in new[] {
            (1, 60f, 20f, 40f, ParkingChecker.TypeOfParking.Forward),
            (2, 90f, 30f, 60f, ParkingChecker.TypeOfParking.Reverse),
            (3, 120f, 40f, 80f, ParkingChecker.TypeOfParking.Forward) })
        {
            var level = Make(num.ToString(), table);
            Add<UIButton>(level);
            Add<LevelButtonMessage>(level);
            Widget<UILabel>("Label", level);
            Add<LevelGui>(level, "TimeToComplete", time, "Star2Time", star2, "Star3Time", star3, "ParkingType", parking,
                "_star1", Widget<UISprite>("Star1", level), "_star2", Widget<UISprite>("Star2", level), "_star3", Widget<UISprite>("Star3", level));
        }
        // One LevelData per level button, in the same order, since LoadLevel(n) reads levels[n -
        // 1].
        var mapData = new ImlLevelEditorData { levels = new[] { Map(20f, 40f, 1f, 0f, 20f, 20f, 20f), Map(0f, 60f, 1f, -20f, 20f, -20f, 40f), Map(0f, 80f, -1f, 20f, 30f, -20f, 30f) } };
        Panel<P_Levels>(levelsPanel, 1f, "_levelTableParent", table.transform, "_mapData", mapData, "startingPosition", start.transform,
            "mainCamera", mainCamera, "vehicleSelectionCamera", vehicleCamera);

        var hud = Make("P_HUD", camera);
        Widget<UILabel>("Label", Make("Top", hud));
        var gazPedal = Make("GazPedal", hud);
        Add<UIButton>(gazPedal);
        Panel<P_HUD>(hud, 0f, "_healthBar", Widget<UISlider>("HealthBar", hud), "steeringWheel", Widget<TouchWheel>("SteeringWheel", hud),
            "camPositions", new[] { CamAt(3, 6), CamAt(5, 9), CamAt(8, 12) });

        var options = Make("P_Options", camera);
        // Six steps put the quality slider on 0, 0.2, 0.4, 0.6, 0.8 or 1.
        Panel<P_Options>(options, 0f, "_volumeLabel", Widget<UILabel>("VolumeLabel", options, "text", "Volume"),
            "_volumeSlider", Widget<UISlider>("Volume", options), "_volumeSliderLabel", Widget<UILabel>("VolumeValue", options),
            "_qualityLabel", Widget<UILabel>("QualityLabel", options, "text", "Quality"),
            "_qualitySlider", Widget<UISlider>("Quality", options, "numberOfSteps", 6), "_qualitySliderLabel", Widget<UILabel>("QualityValue", options));

        var scores = Make("P_HighScores", camera);
        Panel<P_HighScores>(scores, 0f, "hsUser", Widget<UILabel>("Players", scores), "hsScoreLabel", Widget<UILabel>("Scores", scores),
            "hsLevelNum", Widget<UILabel>("Level", scores), "_statusLabel", Widget<UILabel>("Status", scores), "levels", Widget<UIPopupList>("Levels", scores));

        Panel<P_Difficulty>(Make("P_Difficulty", camera), 0f);
        Panel<P_VehicleSelection>(Make("P_VehicleSelection", camera), 0f);
        Panel<P_YouLostScreen>(Make("P_YouLostScreen", camera), 0f);
        Panel<P_GameCompletedScreen>(Make("P_GameCompletedScreen", camera), 0f);
        Panel<P_RateUsScreen>(Make("P_RateUsScreen", camera), 0f);

        var managers = Make("Managers");
        // The managers share one object and are reached by singleton lookup, which returns the
        // first instance found.
        Add<GuiManager>(managers);
        Add<GameManager>(managers);
        Add<ReferenceManager>(managers);
        Add<MinuteCounter>(managers);
        Add<crowdController>(managers, "activeCrowd", people);
        // ReferenceManager.Start reads this on the first frame, so it must be set at build time.
        Add<VehicleSelection>(managers, "SelectedVehicle", car);
        Add<BratalinAPI>(managers);
        Add<PlatformDependantManager>(managers, "objectsToToggle", new[] { gazPedal });
    }

    private static P_HUD.CamPostions CamAt(int height, int distance)
    {
        return new P_HUD.CamPostions { camHeight = height, camDistance = distance };
    }
}
