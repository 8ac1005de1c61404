// The game's start: plays the Unity engine's part for the scripts in src/. It builds each scene as
// its scene file would, runs Awake, Start, Update and the timed calls on scaled time, and turns
// typed lines into clicks, the back key and trigger hits.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Engine
{
    const float frameTime = 0.02f;
    static readonly Dictionary<string, int> arraySizes = new Dictionary<string, int> {
        { "buttons", 4 }, { "vehicles", 6 }, { "BusLocks", 5 }, { "locks", 13 }, { "Buttons", 4 } };
    static readonly string[] hidden = { "RateDialogue", "ExitDialogue", "privacypolicy", "Lock", "Loading",
        "CompleteDialogue", "FailedDialogue", "CompleteImag", "FailedImg", "PleaseWait", "PauseDialogue" };

    static Engine() => Application.levels = new[] { "MainMenu", "VehicleSelection", "LevelSelection" }
        .Concat(Enumerable.Range(1, 13).Select(n => "Level" + n)).ToArray();

    public static void Main()
    {
        Load("MainMenu");
        Console.WriteLine(Describe());
        for (string line; !Application.quit && (line = Console.ReadLine()) != null;)
        {
            try { Do(line); }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
            Console.WriteLine(Describe());
        }
    }

    // The old scene's objects and timed calls go; the scene's objects are made, named after the
    // fields that hold them, then each script's Awake runs, then each Start.
    public static void Load(string name)
    {
        GameObject.scene.Clear();
        Application.loadedLevel = Array.IndexOf(Application.levels, name);
        var types = name switch {
            "MainMenu" => new[] { typeof(MainMenueHandler) },
            "VehicleSelection" => new[] { typeof(VehicleSelectionHandler) },
            "LevelSelection" => new[] { typeof(LevelSelectionHandler) },
            _ => new[] { typeof(GamePlayScript), typeof(PauseDialogueHandler), typeof(GameFailScript), typeof(FinalPositionScript) },
        };
        var scripts = types.Select(type => (MonoBehaviour)new GameObject(type.Name).AddComponent(type)).ToList();
        var made = new Dictionary<string, object>();
        foreach (var script in scripts)
            foreach (var field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                if (!made.TryGetValue(field.Name, out var value)) value = made[field.Name] = Make(field);
                if (value != null) field.SetValue(script, value);
            }
        scripts.ForEach(script => script.SendMessage("Awake"));
        scripts.ForEach(script => script.SendMessage("Start"));
    }

    static object Make(FieldInfo field)
    {
        if (field.FieldType == typeof(GameObject[]))
            return Enumerable.Range(1, arraySizes[field.Name]).Select(n => MakeObject(field.Name + n)).ToArray();
        if (field.FieldType == typeof(GameObject)) return MakeObject(field.Name);
        if (field.FieldType.IsSubclassOf(typeof(Component))) return new GameObject(field.Name).AddComponent(field.FieldType);
        if (field.Name == "Timer") return 120f;
        if (field.Name.EndsWith("Price")) return (field.Name[3] - '1') * 1000;
        return null;
    }

    static GameObject MakeObject(string name)
    {
        var made = new GameObject(name);
        made.SetActive(!hidden.Contains(name));
        return made;
    }

    // One frame: each script's Update, the timed calls that fall due, then the scene asked for loads
    // and runs its first frame.
    public static void Frame()
    {
        foreach (var script in GameObject.scene.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList())
            script.SendMessage("Update");
        Input.keysDown.Clear();
        MonoBehaviour.RunTimers(frameTime);
        if (Application.levelToLoad == null) return;
        Load(Application.levelToLoad);
        Application.levelToLoad = null;
        Frame();
    }

    // A typed line: "wait SECONDS", "key Escape", "enter Type TAG" or a click, "Type.Method [arg]".
    public static void Do(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        if (words[0] == "wait")
        {
            for (var n = Math.Round(double.Parse(words[1]) / frameTime); n > 0; n--) Frame();
            return;
        }
        if (words[0] == "key") Input.keysDown.Add(Enum.Parse<KeyCode>(words[1]));
        else if (words[0] == "enter") Script(words[1]).SendMessage("OnTriggerEnter", new GameObject(words[2]) { tag = words[2] }.AddComponent<Collider>());
        else
        {
            var names = words[0].Split('.');
            var script = Script(names[0]);
            var method = script.GetType().GetMethod(names.Last()) ?? throw new ArgumentException("no method " + words[0]);
            method.Invoke(script, BindingFlags.DoNotWrapExceptions, null,
                method.GetParameters().Select(p => Convert.ChangeType(words[1], p.ParameterType)).ToArray(), null);
        }
        Frame();
    }

    static MonoBehaviour Script(string type) =>
        GameObject.scene.SelectMany(o => o.components).OfType<MonoBehaviour>().FirstOrDefault(c => c.GetType().Name == type)
            ?? throw new ArgumentException("no " + type + " in this scene");

    // The loaded scene, its active objects, each Text's value and the sounds playing.
    public static string Describe() =>
        "[" + Application.levels[Application.loadedLevel] + "] " + string.Join(" ", GameObject.scene.Where(o => o.activeSelf)
            .Select(o => o.name + string.Concat(o.components.Select(c =>
                c is Text text ? "=\"" + text.text + "\"" : c is AudioSource audio && audio.isPlaying ? "(playing)" : ""))));
}
