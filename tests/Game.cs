using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh process as the player starts it: the host's scenes, an empty save folder, scene 0 loaded.</summary>
public abstract class Game : IDisposable
{
    protected readonly string saveFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected Game()
    {
        Engine.Reset();
        Application.persistentDataPath = saveFolder;
        // A new process: every script's statics back to their initial values.
        foreach (Type type in typeof(PlayerData).Assembly.GetTypes())
        {
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            if (type.TypeInitializer != null) RunStaticInitializer(type.TypeInitializer);
        }
        Scenes.Register();
        Engine.LoadScene(Scenes.StartScreen);
    }

    /// <summary>Runs a type's static initializer again (reflection's Invoke would not).</summary>
    private static void RunStaticInitializer(ConstructorInfo cctor)
    {
        var method = new System.Reflection.Emit.DynamicMethod("cctor", null, Type.EmptyTypes, cctor.DeclaringType.Module, true);
        System.Reflection.Emit.ILGenerator il = method.GetILGenerator();
        il.Emit(System.Reflection.Emit.OpCodes.Call, cctor);
        il.Emit(System.Reflection.Emit.OpCodes.Ret);
        method.Invoke(null, null);
    }

    protected string SavePath(string file) { return Path.Combine(saveFolder, "Saves", file); }

    /// <summary>The start button, and the intro's button when the intro shows; then the main game's first frames (the load).</summary>
    protected static void StartGame()
    {
        Click("StartButton", "LoadOnClick.LoadScene", 1);
        Wait(0.1f);
        if (Engine.LoadedScene == Scenes.Intro)
        {
            Click("IntroButton", "LoadOnClick.LoadScene", 1);
            Wait(0.1f);
        }
        Wait(0.2f);
    }

    /// <summary>The text of the newest short message (MessageScript.ShowMessage) on the canvas.</summary>
    protected static string LastMessage()
    {
        return GameObject.Find("MainGameCanvas").transform.Cast<Transform>().Last(t => t.name == "PopupMessage(Clone)").GetComponentInChildren<Text>().text;
    }

    /// <summary>Taps the hero in that tavern panel and hires it.</summary>
    protected static void HireFrom(string heroPanel)
    {
        Click(heroPanel + "/HeroPrefab(Clone)", "HeroObject.Click");
        Click("MainGameCanvas/HeroPopupPrefab(Clone)", "HeroPopupScript.Hire");
        Wait(0.1f);
    }

    protected static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    /// <summary>A date server on this machine, at IDLETIME_URL, whose Date header is what <paramref name="date"/> gives; it stops when disposed.</summary>
    protected static HttpListener ServeDate(Func<DateTime> date)
    {
        int port = FreePort();
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Task.Run(() =>
        {
            while (listener.IsListening)
            {
                try
                {
                    HttpListenerContext c = listener.GetContext();
                    c.Response.Headers["Date"] = date().ToString("r");
                    c.Response.Close();
                }
                catch (Exception) { return; }
            }
        });
        Environment.SetEnvironmentVariable("IDLETIME_URL", "http://127.0.0.1:" + port + "/");
        return listener;
    }

    protected static void Click(string path, string method, object arg = null) { Program.Click(path, method, arg?.ToString()); }
    protected static void Wait(float seconds) { Program.Wait(seconds); }
    protected static string Show(string path) { return Program.Show(path); }

    public void Dispose()
    {
        Engine.Reset();
        Environment.SetEnvironmentVariable("IDLETIME_URL", null);
        if (Directory.Exists(saveFolder)) Directory.Delete(saveFolder, true);
    }
}
