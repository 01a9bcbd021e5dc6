/*
 * Builds the two scenes from the game's scripts, then drives them from standard input and prints a
 * state report after each command. Main registers Menu and Game as scene actions, loads scene 0
 * and then loops over input lines. Run parses each line into touch, wait or click. Frames holds
 * touches in Input for N engine frames, and Click calls a public method by reflection, as a UI
 * event would. Report reads the loaded scene and the recorded FMOD events back as text. All of
 * these share the engine's static state, so Register must run before any Engine.Load.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: builds the menu (0) and game (1) scenes from the game's scripts, then
/// runs frames and takes touches and button clicks from standard input, one command a line.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Report formats floats through string interpolation, which follows the current culture;
        // fixing it to invariant keeps a decimal point such as 0.5 on any locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Register();
        Engine.Load(0);
        Console.Write(Report());

        string line;
        // The loop ends at end of input or once Application.Quit has set Engine.quit; each command
        // is echoed after "> " and followed by a fresh report.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Run(line);
            Console.Write(Report());
        }
    }

    public static void Register()
    {
        // Clearing first lets Register run again, as each test does, without adding duplicates;
        // list position is the build index, so Menu is scene 0 and Game is scene 1.
        Engine.scenes.Clear();
        Engine.scenes.Add(Menu);
        Engine.scenes.Add(Game);
    }

    // touch X Y N, wait N or click OBJECT METHOD [ARG ...]
    public static void Run(string line)
    {
        // Runs of spaces give no empty words; a blank line gives no words at all, so words[0]
        // throws IndexOutOfRangeException and the usage line is printed.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            if (words[0] == "touch")
                Frames(int.Parse(words[3]), new Touch { position = new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture)) });
            else if (words[0] == "wait")
                Frames(int.Parse(words[1]));
            else if (words[0] == "click")
                Click(words[1], words[2], words.Skip(3).ToArray());
            else
                throw new FormatException();
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is OverflowException)
        {
            // Only parsing faults land here; an exception thrown inside a game method that Click
            // calls comes wrapped by reflection and is not caught.
            Console.WriteLine("Can't read \"" + line + "\": use touch X Y N, wait N or click OBJECT METHOD [ARG ...]");
        }
    }

    private static void Frames(int count, params Touch[] touches)
    {
        // The touches stay in Input for every frame of the run and are removed afterwards, so a
        // following wait sees no touch.
        Input.touches.AddRange(touches);
        for (int i = 0; i < count && !Engine.quit; i++)
            Engine.Frame();
        Input.touches.Clear();
    }

    // What a UI event does: calls the public method on the object's component that has it.
    private static void Click(string objectName, string methodName, string[] args)
    {
        GameObject go = GameObject.Find(objectName);
        // Only active objects are found, and only MonoBehaviour components are searched; the first
        // one whose type has a public method of this name is used.
        MonoBehaviour target = go == null ? null : go.components.OfType<MonoBehaviour>().FirstOrDefault(c => c.GetType().GetMethod(methodName) != null);
        MethodInfo method = target == null ? null : target.GetType().GetMethod(methodName);
        // A missing object or method, or a wrong count of arguments, becomes a FormatException, so
        // Run prints its usage line.
        if (method == null || method.GetParameters().Length != args.Length)
            throw new FormatException();
        // Each word is converted to its parameter's type, so "click Timer IncrementValue true"
        // passes the bool true, and "0.3" becomes a float.
        method.Invoke(target, method.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
    }

    public static void Menu()
    {
        new GameObject("Main Camera").AddComponent<Camera>();
        GameObject begin = new GameObject("Begin");
        begin.AddComponent<MenuScene>();
        begin.AddComponent<ButtonAudio>().audioEventName = "event:/UI/click";
    }

    public static void Game()
    {
        // The tests expect sounds to be placed at this camera position, (0, 40, -30).
        new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0, 40, -30);
        new GameObject("AudioManager").AddComponent<AudioManager>();

        GameObject plane = new GameObject("Plane");
        Collider ground = plane.AddComponent<Collider>();
        // A size of 50 by 50 centred on the origin puts the ground from -25 to 25 in x and z.
        ground.bounds = new Bounds(Vector3.zero, new Vector3(50, 0, 50));
        GrassGrower grower = plane.AddComponent<GrassGrower>();
        grower.grassPrefab = new GameObject("Grass");
        grower.grassParent = new GameObject("Lawn");

        GameObject mower = new GameObject("Mower");
        mower.AddComponent<Rigidbody>();
        BladeController controller = mower.AddComponent<BladeController>();
        controller.plane = ground;
        controller.spinningBlade = new GameObject("Blade").AddComponent<spin>();
        controller.spinningBlade.grassParticles = new GameObject("GrassParticles").AddComponent<ParticleSystem>();

        new GameObject("NavigationSlider").AddComponent<Slider>();
        GameObject toggle = new GameObject("ToggleBlades");
        toggle.AddComponent<Image>();
        ToggleBladesButtonScript toggleScript = toggle.AddComponent<ToggleBladesButtonScript>();
        toggleScript.bladesOnIcon = new Sprite { name = "blades-on" };
        toggleScript.bladesOffIcon = new Sprite { name = "blades-off" };
        // Timer gets a step of 15, a default of 120 and a minimum of 15, shown as a time; the
        // tests read these back as 2:00 and 0:15.
        Setting("Timer", 15, 120, 15, true);
        Setting("Level", 1, 1, 1, false);

        UI_Manager ui = new GameObject("UI").AddComponent<UI_Manager>();
        // Slide finds its objects by name, so NavigationSlider, ToggleBlades, Timer and Level must
        // already exist; each element moves in y only, ground items from -200 up to 100 and sky
        // items from 2100 down to 1800.
        ui.groundUI = Panel("GroundUI", Slide("NavigationSlider", 540, -200, 100, false), Slide("ToggleBlades", 980, -200, 100, true));
        ui.skyUI = Panel("SkyUI", Slide("Timer", 200, 2100, 1800, false), Slide("Level", 880, 2100, 1800, true));
        new GameObject("RotateCamera").AddComponent<RotateOverheadCameraScript>();
        new GameObject("Pause").AddComponent<ButtonAudio>().audioEventName = "event:/UI/click";
    }

    private static void Setting(string name, int step, int defaultValue, int minimumValue, bool translateToTime)
    {
        GameObject go = new GameObject(name);
        SettingFunction setting = go.AddComponent<SettingFunction>();
        setting.incrementThresholds = new List<Vector2> { new Vector2(0, step) };
        setting.defaultValue = defaultValue;
        setting.minimumValue = minimumValue;
        setting.translateToTime = translateToTime;
        setting.valueDisplay = go.AddComponent<Text>();
    }

    private static UIAnimScript Panel(string name, params UIAnimElement[] elements)
    {
        UIAnimScript panel = new GameObject(name).AddComponent<UIAnimScript>();
        panel.animTime = 0.5f;
        panel.animatedObjects = new List<UIAnimElement>(elements);
        return panel;
    }

    private static UIAnimElement Slide(string name, float x, float startY, float endY, bool togglable)
    {
        RectTransform rect = GameObject.Find(name).AddComponent<RectTransform>();
        return new UIAnimElement { objectToMove = rect, startPosition = new Vector2(x, startY), endPosition = new Vector2(x, endY), togglable = togglable };
    }

    public static string Report()
    {
        StringBuilder r = new StringBuilder();
        r.AppendLine("scene " + Engine.level + (Engine.quit ? ", Application.Quit called" : ""));
        BladeController mower = UnityEngine.Object.FindObjectOfType<BladeController>();
        // The menu scene has no mower, so only the scene line and the FMOD events are printed
        // there.
        if (mower != null)
        {
            spin blade = mower.spinningBlade;
            ParticleSystem particles = blade.grassParticles;
            r.AppendLine($"mower at {mower.transform.position} heading {mower.transform.forward}, cutting {(mower.cuttingEnabled ? "on" : "off")}, NavigationSlider {GameObject.Find("NavigationSlider").GetComponent<Slider>().value:0.##}");
            r.AppendLine($"blade {(blade.rotating ? "spinning" : "not spinning")}, heading {blade.transform.forward}, height {blade.transform.position.y:0.##}; grass particles {(particles.gameObject.activeSelf ? "on" : "off")}, rate {particles.emissionRate}");
            // Grass objects are counted as the objects parented to Lawn; an Image with no sprite
            // prints none.
            r.AppendLine($"grass objects {GameObject.Find("Lawn").transform.childCount}, toggle icon {GameObject.Find("ToggleBlades").GetComponent<Image>().sprite?.name ?? "none"}");
            r.AppendLine($"Timer {GameObject.Find("Timer").GetComponent<Text>().text}, Level {GameObject.Find("Level").GetComponent<Text>().text}");
            foreach (UIAnimScript panel in Engine.objects.Select(g => g.GetComponent<UIAnimScript>()).Where(p => p != null))
                r.AppendLine(panel.gameObject.name + ": " + string.Join(", ", panel.animatedObjects.Select(e => e.objectToMove.gameObject.name + " " + e.objectToMove.anchoredPosition)));
        }
        // Engine.Load does not clear this list, so events from earlier scenes stay listed, stopped
        // ones included.
        foreach (FMOD.Studio.EventInstance e in FMOD_StudioSystem.instance.events)
        {
            r.Append($"FMOD {e.path} {(e.playing ? "playing" : "stopped")} at {e.position}");
            foreach (KeyValuePair<string, FMOD.Studio.ParameterInstance> p in e.parameters)
            {
                float value;
                p.Value.getValue(out value);
                r.Append($" {p.Key}={value:0.##}");
            }
            r.AppendLine();
        }
        return r.ToString();
    }
}
