// A plain stand-in for the Unity engine (Unity can't be had here): only what the scripts in src/
// and the example call. There is no rendering, physics or sound; the example plays the engine's
// part (scenes, frames, input) through the members marked "engine side".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static Object Instantiate(Object original) => new GameObject(original.name + "(Clone)");

        public static T FindObjectOfType<T>() where T : Object =>
            GameObject.scene.SelectMany(o => o.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        // Engine side: the loaded scene's objects, emptied when another scene loads.
        public static readonly List<GameObject> scene = new List<GameObject>();
        public readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf;

        public GameObject(string name)
        {
            this.name = name;
            scene.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;

        public Component AddComponent(Type componentType)
        {
            var component = (Component)Activator.CreateInstance(componentType);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    }

    public class Component : Object
    {
        public GameObject gameObject;
    }

    public class Collider : Component { }

    public class MonoBehaviour : Component
    {
        class Timed
        {
            public MonoBehaviour target;
            public string method;
            public double due;
            public float rate;
        }

        static readonly List<Timed> timed = new List<Timed>();
        static double scaledTime;

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            timed.Add(new Timed { target = this, method = methodName, due = scaledTime + time, rate = repeatRate });

        public void CancelInvoke(string methodName) => timed.RemoveAll(t => t.target == this && t.method == methodName);

        public static void print(object message) => Console.WriteLine(message);

        // Engine side: calls one of the script's methods by name, public or private.
        public void SendMessage(string methodName, object value = null)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
        }

        // Engine side: a frame of deltaTime seconds advances the timed calls by deltaTime × Time.timeScale
        // and runs those that fall due; those of objects no longer in the scene are dropped.
        public static void RunTimers(float deltaTime)
        {
            scaledTime += deltaTime * Time.timeScale;
            timed.RemoveAll(t => !GameObject.scene.Contains(t.target.gameObject));
            for (Timed next; (next = timed.Where(t => t.due <= scaledTime).OrderBy(t => t.due).FirstOrDefault()) != null;)
            {
                if (next.rate > 0) next.due += next.rate;
                else timed.Remove(next);
                next.target.SendMessage(next.method);
            }
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
    }

    public static class PlayerPrefs
    {
        const string path = "PlayerPrefs.txt";
        static Dictionary<string, int> prefs;

        static Dictionary<string, int> Prefs => prefs ??= File.Exists(path)
            ? File.ReadAllLines(path).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key) => GetInt(key, 0);

        public static int GetInt(string key, int defaultValue) => Prefs.TryGetValue(key, out var value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            Prefs[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Prefs.Clear();
            Save();
        }

        static void Save() => File.WriteAllLines(path, Prefs.Select(pair => pair.Key + "=" + pair.Value));
    }

    public enum RuntimePlatform { Android, WindowsEditor, LinuxPlayer }

    public static class Application
    {
        // Engine side: the scenes in build order, the scene asked for this frame, and whether the game quit.
        public static string[] levels = new string[0];
        public static string levelToLoad;
        public static bool quit;
        public static int loadedLevel;
        public static RuntimePlatform platform = RuntimePlatform.Android;

        public static void LoadLevel(string name) => levelToLoad = name;

        public static void LoadLevel(int index) => levelToLoad = levels[index];

        public static void OpenURL(string url) => Console.WriteLine("Application.OpenURL: " + url);

        public static void Quit()
        {
            Console.WriteLine("Application.Quit: the game ends");
            quit = true;
        }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        // Engine side: the keys pressed for this frame.
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    public static class Resources
    {
        // The scenery art is not here: a blank placeholder object of that name, kept out of the scene.
        public static Object Load(string path)
        {
            var placeholder = new GameObject(path);
            GameObject.scene.Remove(placeholder);
            return placeholder;
        }
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}
