// The start: the host's part. Loads scene 0, feeds the Input stand-in from standard input, runs frames
// and prints the screen's stand-in (`state`).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Object = UnityEngine.Object;
using TMPro;
using UnityEngine;
using UnityEngine.Animations;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    static int s_scene;
    static bool s_quit;

    static Program()
    {
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            s_scene = scene.buildIndex;
            SceneBuilder.Build(scene.buildIndex);
            Console.WriteLine($"scene {scene.buildIndex} loaded");
        };
        Application.quitting += () =>
        {
            s_quit = true;
            Console.WriteLine("quit");
        };
    }

    public static void Main()
    {
        Start();
        string line;
        while (!s_quit && (line = Console.ReadLine()) != null)
            Do(line);
    }

    /// <summary>Loads scene 0.</summary>
    public static void Start()
    {
        s_quit = false;
        SceneManager.LoadScene(Scenes.MainMenu);
        EngineLoop.Frame();
    }

    /// <summary>Plays one line of input; a line it cannot read is named.</summary>
    public static void Do(string line)
    {
        if (line.Trim().Length > 0 && !line.StartsWith("#") && !Command(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries)))
            Console.WriteLine("cannot read: " + line);
    }

    static bool Command(string[] words)
    {
        string name = words.Length > 1 ? words[1] : null;
        MenuButton button = GameObject.Find(name ?? "")?.GetComponent<MenuButton>();
        switch (words[0])
        {
            case "frames" when words.Length == 2 && int.TryParse(name, out int count):
                for (int i = 0; i < count && !s_quit; i++)
                    EngineLoop.Frame();
                return true;
            case "axis" when words.Length == 3 && Number(words[2], out float value):
                Input.SetAxis(name, value);
                return true;
            case "press" when name != null:
                Input.Press(name);
                return true;
            case "release" when name != null:
                Input.Release(name);
                return true;
            case "mouse" when words.Length == 3 && Number(words[1], out float x) && Number(words[2], out float y):
                Input.mousePosition = new Vector3(x, y, 0);
                return true;
            case "joystick":
                Input.SetJoystickNames(words.Skip(1).ToArray());
                return true;
            case "click" when GameObject.Find(name ?? "") != null:
                MethodInfo handler = typeof(MenuButtonsActions).GetMethod("On" + name + "ButtonClicked");
                handler?.Invoke(Object.FindObjectOfType(typeof(MenuButtonsActions)), null);
                return handler != null;
            case "hover" when button != null:
                button.OnPointerEnter(new PointerEventData());
                return true;
            case "leave" when button != null:
                button.OnPointerExit(new PointerEventData());
                return true;
            case "state" when words.Length == 1:
                State();
                return true;
        }
        return false;
    }

    static bool Number(string word, out float value) => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    #region The screen's stand-in

    static string F(float value) => (Math.Round(value, 2) + 0.0).ToString("0.##", CultureInfo.InvariantCulture);
    static string F(Vector3 v) => $"({F(v.x)},{F(v.y)},{F(v.z)})";
    static string F(Color c) => $"{F(c.r)},{F(c.g)},{F(c.b)}";
    static string On(bool on) => on ? "on" : "off";
    static object Field(object target, string name) => target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

    static void State()
    {
        Console.WriteLine($"scene {s_scene} t={F(Time.time)}");
        if (s_scene == Scenes.MainScene)
            Console.WriteLine($"intro={On(((GameObject)Field(GameManager.Instance, "m_intro")).activeSelf)} level={On(((GameObject)Field(GameManager.Instance, "m_level")).activeSelf)}" +
                $" light={F(((Light[])Field(GameManager.Instance, "m_mainLights"))[0].intensity)}");
        foreach (Text text in Object.FindObjectsOfType<Text>())
            Console.WriteLine($"text {text.name}: {text.text} color={F(text.color)}");
        foreach (TextMeshPro text in Object.FindObjectsOfType<TextMeshPro>())
            Console.WriteLine($"text {text.name}: {text.text} color={F(text.color)}");
        foreach (Player player in Player.Instances)
        {
            Transform t = player.transform;
            Console.WriteLine($"player {player.name} pos={F(t.position)} yaw={F(t.rotation.eulerAngles.y)} hp={player.GetComponent<PlayerHealth>().HealthPoints}" +
                $" score={player.GetComponent<Score>().ScorePoints} carrying={player.GetComponent<PlayerLanternInteractions>().IsCarryingLantern}" +
                $" busy={player.GetComponent<Animator>().GetBool("IsBusy")} active={player.gameObject.activeSelf}" +
                $" speed={F((float)Field(player.GetComponent<PlayerMovementController>(), "m_movementSpeed"))}" +
                $" indicator={F(t.Find("Indicator").GetComponent<MeshRenderer>().material.color)}");
        }
        if (Lantern.Instance)
        {
            Lantern lantern = Lantern.Instance;
            Light spot = lantern.transform.Find("SpotLight0").GetComponent<Light>();
            Bounds area = lantern.GetComponentsInChildren<MeshFilter>(true)[0].mesh.bounds;
            Console.WriteLine($"lantern pos={F(lantern.transform.position)} hp={lantern.GetComponent<Health>().HealthPoints} carried={lantern.IsBeingCarried}" +
                $" lights={On(spot.enabled)} range={F(spot.range)} area={F(area.size.x)}x{F(area.size.y)}");
        }
        foreach (Dreamer dreamer in Object.FindObjectsOfType<Dreamer>(true))
            Console.WriteLine($"dreamer {dreamer.name} active={dreamer.gameObject.activeSelf} spot={F(dreamer.GetComponentsInChildren<Light>(true)[0].spotAngle)}");
        foreach (Nightmare nightmare in Object.FindObjectsOfType<Nightmare>())
            Console.WriteLine($"nightmare {nightmare.name} pos=({F(nightmare.transform.position.x)},{F(nightmare.transform.position.z)})" +
                $" hp={nightmare.GetComponent<Health>().HealthPoints} vulnerable={nightmare.GetComponent<Health>().IsVulnerable}");
        foreach (Collectible collectible in Object.FindObjectsOfType<Collectible>())
            Console.WriteLine($"collectible {collectible.name} pos=({F(collectible.transform.position.x)},{F(collectible.transform.position.z)})");
        foreach (BoxCollider wall in Object.FindObjectsOfType<BoxCollider>().Where(b => b.CompareTag("Obstacles")))
            Console.WriteLine($"wall {wall.name} collider={On(wall.enabled)}");
        if (UnityEngine.Camera.main)
            Console.WriteLine($"camera pos={F(UnityEngine.Camera.main.transform.position)} axes={UnityEngine.Camera.main.GetComponent<PositionConstraint>().translationAxis}");
        foreach (AudioSource source in Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying))
            Console.WriteLine($"audio {source.name}: {source.clip.name}");
        if (s_scene == Scenes.MainScene)
            Console.WriteLine($"projectiles {Object.FindObjectsOfType<Projectile>().Length}");
    }

    #endregion
}
