// The host: loads the start screen and plays the player's part from typed commands, one a line
// (click OBJECT COMPONENT.METHOD [ARG], wait SECONDS, key KEYCODE, show OBJECT, focus true|false).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>Game time of one frame.</summary>
    public const float FrameSeconds = 0.1f;

    public static int Main()
    {
        Scenes.Register();
        Engine.SceneLoaded += index => Console.WriteLine("Scene " + index + " loaded");
        Engine.LoadScene(Scenes.StartScreen);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            try { Run(line, Console.Out); }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is MissingMethodException)
            {
                Console.WriteLine("? " + e.Message);
            }
        }
        if (Engine.QuitRequested) Console.WriteLine("Application quit");
        return 0;
    }

    /// <summary>Carries out one command.</summary>
    public static void Run(string line, TextWriter output)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        switch (words[0])
        {
            case "click":
                Click(words[1], words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
                break;
            case "wait":
                Wait(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "key":
                Engine.Frame(FrameSeconds, Enum.Parse<KeyCode>(words[1]));
                break;
            case "show":
                output.WriteLine(Show(line.Trim().Substring(4).Trim()));
                break;
            case "focus":
                Engine.Focus(bool.Parse(words[1]));
                break;
            default:
                throw new ArgumentException("unknown command " + words[0]);
        }
    }

    /// <summary>Runs frames of FrameSeconds for that long, stopping early if the game quits.</summary>
    public static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / FrameSeconds) && !Engine.QuitRequested; i++) Engine.Frame(FrameSeconds);
    }

    /// <summary>What a Button's On Click does: calls the public method of the object's component.</summary>
    public static void Click(string objectPath, string componentMethod, string arg)
    {
        GameObject target = Find(objectPath) ?? throw new ArgumentException("no active object " + objectPath);
        string[] parts = componentMethod.Split('.');
        Type type = typeof(GameStartScript).Assembly.GetType(parts[0]) ?? typeof(GameObject).Assembly.GetTypes().FirstOrDefault(t => t.Name == parts[0])
            ?? throw new ArgumentException("no component type " + parts[0]);
        Component component = target.GetComponent(type);
        if (component is Button button && parts[1] == "onClick") { Engine.Guard(() => button.onClick.Invoke()); return; }
        MethodInfo method = type.GetMethods().FirstOrDefault(m => m.Name == parts[1] && m.GetParameters().Length == (arg == null ? 0 : 1))
            ?? throw new MissingMethodException(parts[0], parts[1]);
        object[] args = arg == null ? null : new[] { Convert.ChangeType(arg, method.GetParameters()[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture) };
        Engine.Guard(() => method.Invoke(method.IsStatic ? null : component, args));
    }

    /// <summary>The text of the Text on the object, or on its first child that has one.</summary>
    public static string Show(string objectPath)
    {
        GameObject target = Find(objectPath);
        Text text = target == null ? null : target.GetComponentsInChildren<Text>(true).FirstOrDefault();
        return text == null ? "(no text at " + objectPath + ")" : text.text;
    }

    /// <summary>A name (GameObject.Find) or a path NAME/CHILD/... (then Transform.Find); a step NAME#N takes the N-th child of that name.</summary>
    public static GameObject Find(string path)
    {
        string[] names = path.Split('/');
        GameObject found = GameObject.Find(names[0]);
        foreach (string name in names.Skip(1))
        {
            if (found == null) return null;
            string[] nth = name.Split('#');
            Transform child = nth.Length == 1 ? found.transform.Find(name)
                : found.transform.Cast<Transform>().Where(t => t.name == nth[0]).ElementAtOrDefault(int.Parse(nth[1]) - 1);
            found = child == null ? null : child.gameObject;
        }
        return found;
    }
}
