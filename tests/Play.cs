using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from nothing, with its own save folder, and plays through the example's
/// scenes and commands.</summary>
public abstract class Play : IDisposable
{
    protected Play()
    {
        Engine.reset();
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        UnityEngine.Random.InitState(7);
        typeof(MenuScripts).GetField("playLongIntro", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
        Scenes.editor = false;
        Scenes.register();
    }

    public void Dispose()
    {
        Engine.reset();
        Directory.Delete(Application.persistentDataPath, true);
    }

    protected static void run(params string[] commands)
    {
        foreach (string command in commands)
            Program.run(command);
    }

    protected static GameObject find(string name) { return GameObject.Find(name); }
    protected static T get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
    protected static LevelsManager levels { get { return LevelsManager.instance; } }

    /// <summary>Loads the game scene and closes its first memory.</summary>
    protected static void startGame(bool editor = false)
    {
        Scenes.editor = editor;
        Engine.loadScene("game");
        run("wait 1.2", "click memoryView", "wait 0.1");
    }

    /// <summary>Saves the levels before the given one completed, and in it the first pieces
    /// obtained and the named puzzle warps solved.</summary>
    protected static void saveProgress(int level, int pieces, params int[] solved)
    {
        Engine.loadScene("menu");
        for (int l = 0; l <= level; l++)
        {
            PlayerMemory[] memories = levels.levels[l].memories.memories;
            for (int i = 0; i < (l < level ? 6 : pieces); i++)
                memories[i / 2].pieces[i % 2].obtained = true;
        }
        foreach (int i in solved)
            levels.levels[level].memories.waps[i] = true;
        levels.saveProgress();
    }

    protected static int count(string name)
    {
        return Engine.objects.FindAll(g => g.name == name && g.activeInHierarchy).Count;
    }

    protected static int obtained(PlayerMemoryCollection level)
    {
        int n = 0;
        foreach (PlayerMemory memory in level.memories)
            foreach (PlayerMemoryPiece piece in memory.pieces)
                n += piece.obtained ? 1 : 0;
        return n;
    }

    protected static List<PuzzlePiece> pieces()
    {
        return new List<PuzzlePiece>(find("pieces").GetComponentsInChildren<PuzzlePiece>());
    }

    /// <summary>Drags a piece by its main cell to the grid cell where it was made.</summary>
    protected static void place(PuzzlePiece piece)
    {
        Vector2 target = (Vector2)((List<Vector2>)typeof(PuzzlePiece).GetField("positions", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(piece))[0];
        drag(piece.transform.position, get<PuzzleGameplay>("Puzzle").grid.get((int)target.x, (int)target.y).transform.position);
    }

    protected static void drag(Vector2 from, Vector2 to)
    {
        run(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {2} {3}", from.x, from.y, to.x, to.y));
    }

    /// <summary>Places the pieces from the topmost down, so none lies over the next one.</summary>
    protected static void solvePuzzle()
    {
        List<PuzzlePiece> all = pieces();
        for (int i = all.Count - 1; i >= 0; i--)
            place(all[i]);
    }
}
