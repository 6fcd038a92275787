using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests : Game
{
    [Fact]
    public void ANewGameShowsItsGoldAndSavesWithABackup()
    {
        StartGame();
        Assert.Equal(Scenes.MainGame, Engine.LoadedScene);
        Assert.Equal("200", Show("GoldPanel/textGold"));
        Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
        Assert.False(File.Exists(SavePath("save.binary")));

        Wait(10f);

        Assert.True(File.Exists(SavePath("save.binary")));
        Assert.True(File.Exists(SavePath("backup_save_0.binary")));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void EscapeSavesAndReturnsToTheStartScreenAndTheNextStartLoadsTheSave()
    {
        StartGame();
        PlayerData.GoldPieces = new IdleNumber(4321);

        Engine.Frame(0.1f, KeyCode.Escape);

        Assert.Equal(Scenes.StartScreen, Engine.LoadedScene);
        Assert.True(File.Exists(SavePath("save.binary")));
        StartGame();
        Assert.Equal(Scenes.MainGame, Engine.LoadedScene);
        Assert.Equal(4321, PlayerData.GoldPieces.toDouble());
    }

    [Fact]
    public void ADamagedSaveFallsBackToTheBackups()
    {
        StartGame();
        PlayerData.GoldPieces = new IdleNumber(555);
        Engine.Frame(0.1f, KeyCode.Escape);
        File.WriteAllText(SavePath("save.binary"), "damaged");

        StartGame();

        Assert.Equal(555, PlayerData.GoldPieces.toDouble());
    }
}
