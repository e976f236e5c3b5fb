using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the host's scene on a fresh PLAYERPREFS file, as a first run of the program would.</summary>
static class Host
{
    public static void FreshPrefs()
    {
        var path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
        Environment.SetEnvironmentVariable("PLAYERPREFS", path);
        Engine.Reset(typeof(GameController).Assembly);
    }

    /// <summary>A scene whose saved progress has the tutorial done, on the home screen.</summary>
    public static Scene AfterTutorial(int coins = 0)
    {
        FreshPrefs();
        DataPrefab.SaveTutorial(false);
        DataPrefab.SaveTotalCoin(coins);
        DataPrefab.setDateTime(DateTime.Now);
        return new Scene();
    }

    /// <summary>Home, then Play: a normal run, with the daily bonus panel not due.</summary>
    public static Scene Run(int coins = 0)
    {
        var scene = AfterTutorial(coins);
        scene.Click("Play");
        Engine.Run(1.5f);
        return scene;
    }

    /// <summary>Colours a board cell as a placement would, in the game's array and on the board.</summary>
    public static void Fill(Scene s, int cell, int colour) { s.game.setColorIndex(cell, colour); s.gridBg.setColor(cell, colour); }

    public static TrianleController Piece(Scene s, int slot) => s.slots[slot].childCount > 1 ? s.slots[slot].GetChild(1).GetComponent<TrianleController>() : null;

    /// <summary>Whether `show` lists the panel as open.</summary>
    public static bool Open(Scene s, string panel) => s.Show().Split('\n')[0].Split(' ').Contains(panel);

    /// <summary>What the action writes to the game log (standard error).</summary>
    public static string Log(Action a)
    {
        var (old, w) = (Console.Error, new StringWriter());
        Console.SetError(w);
        try { a(); } finally { Console.SetError(old); }
        return w.ToString();
    }

    public static int Label(Scene scene, string field) => int.Parse(Scene.Get<UnityEngine.UI.Text>(scene.ui.inGamePanelUI, field).text);
}
