/*
 * Serializable record of one memory: a sprite, a message and the pieces it is built from, each
 * tracked by its obtained flag. An ending memory counts as completed when its unlocked flag is
 * set; any other memory counts as completed when all its pieces are obtained.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class PlayerMemory
{
    public Sprite image;
    public string message;
    public PlayerMemoryPiece[] pieces;

    [HideInInspector]
    public bool isEndingMemory;
    [HideInInspector]
    public bool unlocked;

    public PlayerMemory()
    {

    }

    public bool completed
    {
        get
        {
            if (isEndingMemory)
                return unlocked;
            else
            {
                // With an empty pieces array nothing is missing, so the memory counts as
                // completed.
                foreach (PlayerMemoryPiece piece in pieces)
                    if (piece.obtained == false)
                        return false;
                return true;
            }
        }
    }

    public bool hasPiece
    {
        get
        {
            foreach (PlayerMemoryPiece piece in pieces)
                if (piece.obtained == true)
                    return true;
            return false;
        }
    }
    /*
	 * Agregar pieza ganada 
	 */ 
	public PlayerMemoryPiece addPiece()
    {
        // A completed memory yields null; otherwise one not-yet-obtained piece is chosen at
        // random, marked obtained and returned.
        if (completed)
            return null;

        List<PlayerMemoryPiece> tempPieces = new List<PlayerMemoryPiece>();
        foreach (PlayerMemoryPiece piece in pieces)
        {
            if (piece.obtained == false)
                tempPieces.Add(piece);
        }

        // The integer Random.Range excludes its upper bound, so the index stays inside the list.
        PlayerMemoryPiece newPiece = tempPieces[UnityEngine.Random.Range(0, tempPieces.Count)];
        newPiece.obtained = true;
        return newPiece;
    }

    internal int unlockedPiecesCount()
    {
        int count = 0;
        foreach (PlayerMemoryPiece piece in pieces)
        {
            if (piece.obtained == true)
                count++;
        }
        return count;
    }
}
