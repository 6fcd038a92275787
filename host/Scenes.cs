// The scenes, as the host builds them in place of Unity's scene files: each script that must run from
// the first frame on the object the code names for it, with the values Unity's Inspector would give.
// Everything else is made on demand by the stand-in (shared DESIGN.md, "The stand-in's scene").
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public const int StartScreen = 0, MainGame = 1, Intro = 2;

    /// <summary>Registers the three scenes under the build indexes the code loads them by.</summary>
    public static void Register()
    {
        Engine.RegisterScene(StartScreen, BuildStartScreen);
        Engine.RegisterScene(MainGame, BuildMainGame);
        Engine.RegisterScene(Intro, BuildIntro);
    }

    private static void BuildStartScreen()
    {
        GameObject canvas = new GameObject("StartCanvas");
        canvas.AddComponent<GameStartScript>();
        Child(canvas, "textVersion").AddComponent<Text>();
        StartButton(canvas, "StartButton");
    }

    private static void BuildIntro()
    {
        GameObject canvas = new GameObject("IntroCanvas");
        StartButton(canvas, "IntroButton");
    }

    private static void BuildMainGame()
    {
    }

    /// <summary>A button whose On Click is LoadOnClick.LoadScene, with its loading image (hidden until clicked).</summary>
    private static void StartButton(GameObject canvas, string name)
    {
        GameObject button = Child(canvas, name);
        button.AddComponent<Button>();
        GameObject loading = Child(canvas, "loadingImage");
        loading.AddComponent<Image>();
        loading.SetActive(false);
        button.AddComponent<LoadOnClick>().loadingImage = loading;
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }
}
