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

    /// <summary>The main game: the HUD canvas, the town I and town II backgrounds and the arena, each building's script on its image.</summary>
    private static void BuildMainGame()
    {
        GameObject canvas = new GameObject("MainGameCanvas");
        Child(canvas, "Chest").AddComponent<ChestScript>();
        Child(canvas, "quickItemButton").AddComponent<quickItemScript>();
        // The active quest lists, found by name (the arena panel has a QuestList/Grid of its own).
        Child(Child(canvas, "QuestList"), "Grid");
        Child(Child(canvas, "QuestList2"), "Grid");
        GameObject sound = new GameObject("SoundEffects");
        sound.AddComponent<AudioSource>();
        sound.AddComponent<SoundEffects>();

        GameObject town = new GameObject("Town");
        GameObject sky = Child(town, "SkyBackground");
        town.AddComponent<ScrollRect>().content = (RectTransform)sky.transform;
        GameObject sky2 = Child(new GameObject("tempSkyPanel2"), "SkyBackground2");
        Child(new GameObject("tempSkyPanel"), "ArenaBackground").AddComponent<ArenaScript>();

        Child(sky, "tavernImage").AddComponent<TavernScript>().TavernNumber = 1;
        Child(sky2, "tavernImage2").AddComponent<TavernScript>().TavernNumber = 2;
        Child(sky, "marketplaceImage").AddComponent<MarketScript>();
        Child(sky, "blacksmithImage").AddComponent<BlacksmithScript>();
        Child(sky, "mineImage").AddComponent<MineScript>();
        Child(sky, "forestImage").AddComponent<ForestScript>();
        Child(sky, "templeImage").AddComponent<TempleScript>();
        Child(sky, "trainingGrounds").AddComponent<DojoScript>();
        Child(sky, "statueImage1").AddComponent<StatueScript>();
        Child(sky2, "statueImage2").AddComponent<StatueScript>();
        Child(sky, "apothecaryImage").AddComponent<ApothecaryScript>();
        Child(sky2, "apothecaryImage2").AddComponent<ApothecaryScript>();
        // The guild hall's first two bedrooms, looked up under it; a hero on its way home waits beside them.
        GameObject guildHall = Child(sky, "guildHallImage");
        Child(guildHall, "bedroomPanel1");
        Child(guildHall, "bedroomPanel2");

        ((GameObject)Resources.Load("HeroPrefab")).GetComponent<HeroObject>().textAnimationPrefab = (GameObject)Resources.Load("TextAnimationPrefab");

        // The gem store carries its IAPScript, whose Start sets up the billing before the first click (GetComponent adds it once).
        ((GameObject)Resources.Load("GemStorePrefab")).GetComponent<IAPScript>();
        // The gem a bird drops falls and is added after its time by its own GemButtonScript, untapped too.
        ((GameObject)Resources.Load("GemPrefab")).GetComponent<GemButtonScript>();

        // The town's width and where the buildings the tutorial scrolls to stand on it.
        ((RectTransform)sky.transform).sizeDelta = new Vector2(3000, 800);
        foreach (var (building, x) in new[] { ("tavernImage", 300f), ("guildHallImage", 900f), ("buildersImage", 1500f) })
        {
            var rt = (RectTransform)sky.transform.Find(building);
            rt.offsetMin = new Vector2(x, 0);
            rt.sizeDelta = new Vector2(400, 400);
        }

        // PlayerData last, so that every building's script is on its object when its Awake runs.
        canvas.AddComponent<PlayerData>();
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
