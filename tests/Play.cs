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

    public static string Text(string name)
    {
        return GameScene.Find(name).GetComponent<UnityEngine.UI.Text>().text;
    }
}
