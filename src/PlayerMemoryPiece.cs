/*
 * Serializable piece of a memory with an obtained flag; its memory and image are filled in by
 * PlayerMemoryCollection.initialize.
 */
using UnityEngine;
using System;

[Serializable]
public class PlayerMemoryPiece
{
    [HideInInspector]
    public Sprite image;
    [HideInInspector]
    public PlayerMemory memory;
    public bool obtained;

    public PlayerMemoryPiece()
    {
        
    }
}
