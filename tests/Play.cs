using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the start joins it, through the scene builder, with the game's static state
/// fresh for each test and a save folder of its own.
/// </summary>
public static class Play
{
    public static readonly List<string> Messages = new List<string>();

    public static string NewSaveFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "card-battle-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    public static GameScene Start(string saveFolder = null, int seed = 1, string firstWindow = "StartWindow", string formUrl = null)
    {
        ResetStatics();
        Messages.Clear();
        var settings = new GameSettings { Seed = seed, SaveFolder = saveFolder ?? NewSaveFolder(), FirstWindow = firstWindow };
        if (formUrl != null) settings.FormUrl = formUrl;
        GameScene game = GameScene.Build(settings);
        game.OnMessage = Messages.Add;
        game.Start();
        game.Wait(1);
        return game;
    }

    private static void ResetStatics()
    {
        foreach (Type type in typeof(Data).Assembly.GetTypes())
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!field.IsLiteral && !field.IsInitOnly && !type.ContainsGenericParameters) field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
        Data.TutorialIndex = new bool[9];
        Data.TutorialPassed = new bool[4];
        Array.Clear(Data.ClickedCard);
    }

    public static GenericWindow[] OpenWindows(GameScene game)
    {
        return game.Manager.windows.Where(w => w.gameObject.activeSelf).ToArray();
    }

    public static T Find<T>(string name)
    {
        return GameScene.Find(name).GetComponent<T>();
    }

    public static string Text(string name)
    {
        return GameScene.Find(name).GetComponent<UnityEngine.UI.Text>().text;
    }
}

public static class Run
{
    /// <summary>
    /// New Game, the card and level tutorials walked with Next, and the first and third event
    /// cards swapped, as the tutorial's pointer asks.
    /// </summary>
    public static GameScene Tutorial(string saveFolder = null, int seed = 1)
    {
        GameScene game = Play.Start(saveFolder, seed);
        game.Click("New Game");
        game.Wait(3);
        for (int i = 0; i < 8; i++) game.Click("NextButton");
        game.Click("Hand[0]");
        game.Click("Hand[2]");
        game.Wait(0.5f);
        return game;
    }

    /// <summary>
    /// Plays as a user would until the condition holds: Next on any tutorial, the heroes' action
    /// buttons in a battle, the free bed at the inn, the chest of a mystery.
    /// </summary>
    public static bool Until(GameScene game, Func<bool> done, float seconds = 600)
    {
        for (float t = 0; t < seconds; t += 0.5f)
        {
            foreach (string button in new[] { "NextButton", "Action_0", "Action_1", "Action_2", "Straw", "Chest" })
            {
                if (done()) return true;
                if (game.Click(button)) break;
            }
            game.Wait(0.5f);
        }
        return done();
    }

    private static byte[] _finishedTutorial;

    /// <summary>
    /// The menu after a restart, with the save of a run whose tutorial level is finished.
    /// </summary>
    public static GameScene Menu(out string saveFolder, string formUrl = null)
    {
        saveFolder = Play.NewSaveFolder();
        string file = Path.Combine(saveFolder, "savedGames.gd");
        if (_finishedTutorial == null)
        {
            GameScene game = Tutorial(saveFolder);
            game.Click("Launch");
            Assert.True(Until(game, () => Data.Level == 2));
            _finishedTutorial = File.ReadAllBytes(file);
        }
        File.WriteAllBytes(file, _finishedTutorial);
        return Play.Start(saveFolder, formUrl: formUrl);
    }

    // Walks a tutorial that is showing, or about to show, to its end, and runs the frame after it.
    public static void Next(GameScene game)
    {
        game.Wait(0.5f);
        while (game.Click("NextButton")) { }
        game.Step();
    }

    public static bool Open(GameScene game, Windows window)
    {
        return game.Manager.windows[(int)window - 1].gameObject.activeSelf;
    }
}
