/*
 * Checks the launch screen: its version text, the intro played on the way to the main game when
 * there is no save, going straight to the main game when a save file exists, and Escape on the
 * start screen asking to quit. No StartGame is called here, so each test begins at the start
 * screen.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SessionTests : Game
{
    [Fact]
    public void LaunchShowsTheVersionPlaysTheIntroOnceWithoutASaveAndEscapeQuits()
    {
        Wait(0.1f);
        Assert.Equal("1.0.0", Show("StartCanvas/textVersion"));

        Click("StartButton", "LoadOnClick.LoadScene", 1);
        // The loading image shows as soon as the start button is pressed, before the intro scene
        // loads.
        Assert.True(GameObject.Find("loadingImage").activeSelf);
        Wait(0.1f);
        Assert.Equal(Scenes.Intro, Engine.LoadedScene);

        Click("IntroButton", "LoadOnClick.LoadScene", 1);
        Wait(0.1f);
        Assert.Equal(Scenes.MainGame, Engine.LoadedScene);

        // The start screen is loaded directly so Escape is pressed there, where it requests quit
        // instead of saving.
        Engine.LoadScene(Scenes.StartScreen);
        Engine.Frame(0.1f, KeyCode.Escape);
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void LaunchWithASaveGoesStraightToTheMainGame()
    {
        Directory.CreateDirectory(Path.Combine(saveFolder, "Saves"));
        // An empty file is enough: the start button goes straight to the main game when the save
        // file exists, whatever it holds.
        File.WriteAllBytes(Path.Combine(saveFolder, "Saves", "save.binary"), new byte[0]);

        Click("StartButton", "LoadOnClick.LoadScene", 1);
        Wait(0.1f);

        Assert.Equal(Scenes.MainGame, Engine.LoadedScene);
    }
}
