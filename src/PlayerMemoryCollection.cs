/*
 * Holds the memories in order, between an initial and an ending memory, and answers progress
 * questions over the middle ones. initialize points each piece back at its memory and copies the
 * memory's image, so it has to run before those piece fields are read. getMemories returns
 * initial, middle and ending memories as one array and recomputes the ending memory's unlocked
 * flag each time it is called.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class PlayerMemoryCollection
{
    public PlayerMemory initialMemory;
    public PlayerMemory[] memories;
    public PlayerMemory endingMemory;

    public bool[] waps;

    private List<PlayerMemory> memoriesList;

    public PlayerMemoryCollection()
    {
        
    }

    public bool completed
    {
        get
        {
            foreach (PlayerMemory memory in memories)
                if (memory.completed == false)
                    return false;
            return true;
        }
    }

    /// <summary>
    /// Memories are checked in array order, so the first one still missing a piece is current; once
    /// all are done, the ending memory is returned.
    /// </summary>
    public PlayerMemory getCurrentMemory()
    {
        foreach (PlayerMemory memory in memories)
            if (memory.completed == false)
                return memory;
        return endingMemory;
    }

    /*
	 * Setear referencias
	 */
    public void initialize()
    {
        foreach (PlayerMemory memory in memories)
        {
            foreach (PlayerMemoryPiece piece in memory.pieces)
            {
                piece.image = memory.image;
                piece.memory = memory;
            }
        }
    }

    public PlayerMemory[] getMemories()
    {
        List<PlayerMemory> list = new List<PlayerMemory>();
        list.Add(initialMemory);

        // Starts true and is cleared by any incomplete memory; with an empty memories array the
        // ending memory stays unlocked.
        endingMemory.unlocked = true;
        foreach (PlayerMemory memory in memories)
        {
            list.Add(memory);
            if (!memory.completed)
                endingMemory.unlocked = false;
        }
        endingMemory.isEndingMemory = true;
        list.Add(endingMemory);
        return list.ToArray();
    }

    /// <summary>
    /// Only obtained flags are cleared; the ending memory's unlocked flag keeps its value until
    /// getMemories runs again.
    /// </summary>
    internal void restart()
    {
        foreach (PlayerMemory memory in memories)
        {
            foreach (PlayerMemoryPiece piece in memory.pieces)
            {
                piece.obtained = false;
            }
        }
    }
}
