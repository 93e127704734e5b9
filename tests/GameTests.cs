using UnityEngine;
using Xunit;

public class GameTests : Play
{
    [Fact]
    public void WinningAPiece()
    {
        startGame();
        run("stick 1 0 1.5");
        Assert.True(find("Puzzle") != null);
        solvePuzzle();
        Assert.True(find("Puzzle") == null);
        Assert.True(find("unlockedView") != null);
    }
}
