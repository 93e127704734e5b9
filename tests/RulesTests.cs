/*
 * Starting from the menu scene, checks that adding pieces completes a memory, that the memories
 * complete level 0, and that the levels manager then moves on to level 1 without finishing the
 * game.
 */
using UnityEngine;
using Xunit;

public class RulesTests : Play
{
    [Fact]
    public void MemoriesCompleteWithTheirPiecesAndLevelsWithTheirMemories()
    {
        Engine.loadScene("menu");
        PlayerMemoryCollection level = levels.levels[0].memories;
        Assert.Same(level.memories[0], level.getCurrentMemory());
        // Two calls fill both pieces of memory 0, so a third call gets null back.
        PlayerMemoryPiece first = level.memories[0].addPiece(), second = level.memories[0].addPiece();
        Assert.NotSame(first, second);
        Assert.True(level.memories[0].completed);
        Assert.Null(level.memories[0].addPiece());
        Assert.Same(level.memories[1], level.getCurrentMemory());
        Assert.False(level.getMemories()[4].completed);
        // For i from 2 to 5, i / 2 gives memories 1, 1, 2 and 2, adding their two pieces each.
        for (int i = 2; i < 6; i++)
            level.memories[i / 2].addPiece();
        Assert.True(level.completed);
        Assert.Same(level.endingMemory, level.getCurrentMemory());
        Assert.True(level.getMemories()[4].completed);
        Assert.Same(levels.levels[1], levels.current);
        Assert.False(levels.gameCompleted);
    }
}
