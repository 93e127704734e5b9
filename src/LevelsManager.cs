/*
 * Holds the levels and keeps, for each level, which memory pieces were obtained and its waps
 * flags, as JSON in progress.json under the persistent data path. Awake loads the file into the
 * level data, saveProgress writes the data back level by level, and clearProgress deletes the file
 * and resets every level.
 */
using UnityEngine;
using System.IO;
using Newtonsoft.Json;

public class LevelsManager : MonoBehaviour
{
    [System.Serializable]
    public class Level
    {
        public PlayerMemoryCollection memories;
        public MapTemplate template;

        public bool completed
        {
            get { return memories.completed; }
        }
    }

    class LevelProgress
    {
        public bool[][] obtained;
        public bool[] waps;
    }

    static LevelsManager _instance;
    public static LevelsManager instance
    {
        get
        {
            return _instance;
        }
    }

    public Level[] levels;

    string filePath
    {
        get { return Application.persistentDataPath + "/progress.json"; }
    }

    private void Awake()
    {
        // Loaded here so that current is right when the other scripts start.
        _instance = this;
        loadProgress();
    }

    /// <summary>
    /// The first level not completed; the last one once all are.
    /// </summary>
    public Level current
    {
        // Example: if levels 1 and 2 are completed and level 3 is not, this gives level 3.
        // gameCompleted holds only when every level is completed, because only then does current
        // fall back to the last level.
        get
        {
            foreach (Level level in levels)
                if (!level.completed)
                    return level;
            return levels[levels.Length - 1];
        }
    }

    public bool gameCompleted
    {
        get { return current.completed; }
    }

    public bool loadProgress()
    {
        if (!File.Exists(filePath))
            return false;

        // The saved arrays are read in lockstep with the current level data, by level, memory and
        // piece, so the file must hold at least that many of each. Only the memories array is
        // stored, not the initial or ending memory.
        LevelProgress[] progress = JsonConvert.DeserializeObject<LevelProgress[]>(File.ReadAllText(filePath));
        for (int i = 0; i < levels.Length; i++)
        {
            PlayerMemory[] memories = levels[i].memories.memories;
            for (int j = 0; j < memories.Length; j++)
                for (int k = 0; k < memories[j].pieces.Length; k++)
                    memories[j].pieces[k].obtained = progress[i].obtained[j][k];
            levels[i].memories.waps = progress[i].waps;
        }
        return true;
    }

    public void saveProgress()
    {
        LevelProgress[] progress = new LevelProgress[levels.Length];
        for (int i = 0; i < levels.Length; i++)
        {
            PlayerMemory[] memories = levels[i].memories.memories;
            progress[i] = new LevelProgress { obtained = new bool[memories.Length][], waps = levels[i].memories.waps };
            for (int j = 0; j < memories.Length; j++)
            {
                progress[i].obtained[j] = new bool[memories[j].pieces.Length];
                for (int k = 0; k < memories[j].pieces.Length; k++)
                    progress[i].obtained[j][k] = memories[j].pieces[k].obtained;
            }
        }
        File.WriteAllText(filePath, JsonConvert.SerializeObject(progress));
    }

    public void clearProgress()
    {
        File.Delete(filePath);
        foreach (Level level in levels)
        {
            level.memories.restart();
            // Every waps flag goes back to false, and their count is kept.
            level.memories.waps = new bool[level.memories.waps.Length];
        }
    }
}
