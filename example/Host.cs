// The start: a console host doing Unity's part for the scripts in src/. It builds the scenes that
// src/ loads, as the scene files would hold them, runs frames and takes a player's clicks as lines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using BeltezaGames;
using EndlessManager;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
    /// <summary>One frame: 1/32 s, exact in binary, so waits add up exactly.</summary>
    public const float Step = 1f / 32;

    private static readonly Dictionary<string, GameObject> objects = new(StringComparer.OrdinalIgnoreCase);
    private static readonly List<(MonoBehaviour behaviour, bool wireAll)> built = new();

    static Host() => SceneManager.sceneLoaded += Build;

    public static void Main()
    {
        Open("Main");
        Status();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Run(line);
            Status();
        }
    }

    public static void Open(string scene)
    {
        SceneManager.LoadScene(scene);
        Frame();
    }

    /// <summary>One frame, and one more after each frame that loaded a scene, so the new scene has started.</summary>
    public static void Frame(KeyCode key = KeyCode.None)
    {
        while (Engine.Frame(Step, key)) key = KeyCode.None;
    }

    /// <summary>Does what the line says, then runs a frame.</summary>
    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var key = KeyCode.None;
        try
        {
            if (words.Length < 2) Console.WriteLine("lines: OBJECT MEMBER [ARGS] | wait SECONDS | key K");
            else if (words[0] == "wait")
                for (var n = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Step); n > 0; n--) Frame();
            else if (words[0] == "key") key = Enum.Parse<KeyCode>(words[1], true);
            else Call(words[0], words[1], words[2..]);
        }
        catch (Exception e)
        {
            Console.WriteLine("error: " + e.Message);
        }
        Frame(key);
    }

    /// <summary>The public method or property setter of that name on a component of the active object.</summary>
    private static void Call(string objectName, string member, string[] args)
    {
        if (member.StartsWith("Get")) throw new InvalidOperationException(member + " is the device's answer: it comes from the activity");
        var target = GameObject.Find(objectName) ?? throw new ArgumentException("no active object " + objectName);
        foreach (var component in target.GetComponents<Component>())
        {
            var method = component.GetType().GetMethods().FirstOrDefault(m =>
                (m.Name == member || m.Name == "set_" + member) && m.GetParameters().Length == args.Length);
            if (method == null) continue;
            var values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
            method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, values, null);
            return;
        }
        throw new ArgumentException($"{objectName} has no {member} taking {args.Length} values");
    }

    private static object Convert(string arg, Type type)
    {
        if (type.IsEnum) return Enum.Parse(type, arg, true);
        if (type == typeof(Color)) return Activator.CreateInstance(type, arg.Split(',').Select(v => (object)float.Parse(v, CultureInfo.InvariantCulture)).ToArray());
        return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }

    /// <summary>The scene, and each active object with its Text, fill amount, colour or Animator state.</summary>
    public static void Status()
    {
        Console.WriteLine($"[{SceneManager.GetActiveScene().name}]");
        foreach (var go in Engine.Objects.Where(o => o.transform.parent == null)) Print(go.transform, "  ");
    }

    private static void Print(Transform transform, string indent)
    {
        var go = transform.gameObject;
        if (!go.activeSelf) return;
        var line = indent + go.name;
        if (go.GetComponent<Text>() is { } text) line += $" \"{text.text}\"";
        if (go.GetComponent<Image>() is { } image) line += $" fill {image.fillAmount:0.###}" + (image.color == Color.white ? "" : $" {image.color}");
        if (go.GetComponent<Animator>()?.state is { } state) line += " " + state;
        Console.WriteLine(line);
        for (var i = 0; i < transform.childCount; i++) Print(transform.GetChild(i), indent + "  ");
    }

    /// <summary>
    /// Builds the scene: objects and components first, then serialized fields wired to the objects
    /// named after them, then all set active, as Unity's loader does.
    /// </summary>
    private static void Build(Scene scene)
    {
        objects.Clear();
        built.Clear();
        Add<Service>("Service", false);
        switch (scene.name)
        {
            case "Main":
                Obj("Lock");
                Add<MainManager>("MainManager");
                Obj("Canvas/Information").SetActive(false);
                Obj("Canvas/MainMenuBackground/Shop/MainMenuShop(Clone)/Commodity1/Buy1");
                break;
            case "tuse":
                foreach (var path in new[] { "endGameUI/playBtn", "endGameUI/winPanel", "endGameUI/losePanel", "endGameUI/BackBtnIn",
                             "endGameUI/RotatorObj", "gameplayUI/ringCountTxt", "gameplayUI/pauseBtn", "gameplayUI/unPauseBtn",
                             "gameplayUI/timeBarImg", "reviveUI/reviveCoverImg" })
                    Obj("PUIManager/" + path);
                for (var i = 1; i <= 5; i++) Obj("PUIManager/gameplayUI/paintedBallUI/Ball" + i).AddComponent<Image>();
                objects["startButton"] = Obj("playBtn");
                Add<PUIManager>("PUIManager");
                Add<PGameManager>("PGameManager").CurrentRingMaterial = new Material { name = "Ring", color = new Color(1, 0.5f, 0, 1) };
                if (GameObject.Find("SoundManager") == null) Add<PSoundManager>("SoundManager");
                break;
            case "JumpDown":
                Add<Game_Controller>("JumpDownGameController");
                break;
            case "JoyJump":
                Add<CharacterScroller>("JoyJumpCharacterScroller");
                break;
            case "Ball":
                Obj("MainMenuGUI");
                Obj("GUIs/GameOverGUI");
                Add<OneMoreChanceGUI>("GUIs/OneMoreChanceGUI");
                Add<ScoreHandler>("ScoreHandler");
                Obj("Lock");
                break;
            case "Menu":
                Add<ScoreHandler>("ScoreHandler");
                break;
        }
        foreach (var (behaviour, wireAll) in built) Wire(behaviour, wireAll);
        foreach (var (behaviour, _) in built) behaviour.gameObject.SetActive(true);
    }

    /// <summary>The object at the path, made where missing; each name stands for one object of the scene.</summary>
    private static GameObject Obj(string path)
    {
        GameObject parent = null;
        foreach (var name in path.Split('/'))
        {
            if (!objects.TryGetValue(name, out var go)) objects[name] = go = new GameObject(name);
            if (parent != null) go.transform.parent = parent.transform;
            parent = go;
        }
        return parent;
    }

    private static T Add<T>(string path, bool wireAll = true) where T : MonoBehaviour
    {
        var go = Obj(path);
        go.SetActive(false);
        var behaviour = go.AddComponent<T>();
        built.Add((behaviour, wireAll));
        return behaviour;
    }

    /// <summary>
    /// Each empty serialized field gets the scene's object of its name, made as a child where missing
    /// (only when wireAll), with the component the field asks for; an asset field gets an asset of its name.
    /// </summary>
    private static void Wire(MonoBehaviour behaviour, bool wireAll)
    {
        foreach (var field in behaviour.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            var type = field.FieldType;
            if (!typeof(Object).IsAssignableFrom(type) || field.GetValue(behaviour) != null
                || !field.IsPublic && !field.IsDefined(typeof(SerializeField)) || !wireAll && !objects.ContainsKey(field.Name)) continue;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var go = objects.GetValueOrDefault(field.Name) ?? Obj(behaviour.gameObject.name + "/" + field.Name);
                field.SetValue(behaviour, type == typeof(GameObject) ? go : go.GetComponent(type) ?? go.AddComponent(type));
            }
            else
            {
                var asset = (Object)Activator.CreateInstance(type);
                asset.name = field.Name;
                field.SetValue(behaviour, asset);
            }
        }
    }
}
