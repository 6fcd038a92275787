/*
 * Checks saving and loading: the first save and its backup, saving on Escape, falling back to the
 * backup when the save file is damaged, and returning to the start screen when focus comes back
 * too long after the last save. Save files are looked up with SavePath, and ServeDate supplies the
 * date the game checks against.
 */
using System;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class SaveTests : Game
{
    [Fact]
    public void ANewGameShowsItsGoldAndSavesWithABackup()
    {
        StartGame();
        Assert.Equal(Scenes.MainGame, Engine.LoadedScene);
        // A new game starts with 200 gold, and no save file exists until about 10 s of play.
        Assert.Equal("200", Show("GoldPanel/textGold"));
        Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
        Assert.False(File.Exists(SavePath("save.binary")));

        Wait(10f);

        Assert.True(File.Exists(SavePath("save.binary")));
        // The first save also writes backup_save_0.binary, which the damaged-save test relies on.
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
        // Overwriting the save with plain text makes it unreadable, so the 555 gold on the next
        // start can only come from the backup.
        File.WriteAllText(SavePath("save.binary"), "damaged");

        StartGame();

        Assert.Equal(555, PlayerData.GoldPieces.toDouble());
        Wait(10f);
        // After the next save, save.binary deserializes again as IAGSaveData, so the damaged file
        // has been replaced.
        using (FileStream f = File.OpenRead(SavePath("save.binary"))) Assert.IsType<IAGSaveData>(new BinaryFormatter().Deserialize(f));
        Engine.Frame(0.1f, KeyCode.Escape);
        Assert.Equal(Scenes.StartScreen, Engine.LoadedScene);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void RegainingFocusMoreThanTwoMinutesAfterTheLastSaveReturnsToTheStartScreen()
    {
        // The served date is read through a closure, so changing the local variable later changes
        // what the server answers.
        DateTime served = DateTime.UtcNow;
        using HttpListener server = ServeDate(() => served);
        StartGame();
        Wait(10f);

        // Losing and regaining focus right after a save stays in the main game.
        Program.Run("focus false", TextWriter.Null);
        Program.Run("focus true", TextWriter.Null);
        Wait(0.1f);
        Assert.Equal(Scenes.MainGame, Engine.LoadedScene);

        // Moving the served date three minutes on puts the last save more than two minutes back,
        // so regaining focus now leaves for the start screen.
        served = served.AddMinutes(3);
        Program.Run("focus true", TextWriter.Null);
        Wait(0.1f);
        Assert.Equal(Scenes.StartScreen, Engine.LoadedScene);
        Assert.Empty(Engine.Errors);
    }
}
