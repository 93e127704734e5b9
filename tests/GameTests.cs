/*
 * Plays the game scene end to end through the Play helpers. Each test sets saved progress and
 * loads or starts the level, then drives it with scripted steps passed to run: waits, keys, stick
 * tilts and clicks. It then checks objects found by name, component state, one-shot sounds and
 * music. Times are seconds of the scripted run, so asserts that land mid-fade or mid-turn use
 * ranges or rounding. The player and music properties are looked up on every access, so they
 * follow the objects of whichever scene is loaded at that moment.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : Play
{
    static Transform player { get { return find("Player").transform; } }
    static BackgroundMusic music { get { return BackgroundMusic.instance; } }

    [Fact]
    public void LevelStartBuildsTheMapWithoutSolvedWarpsAndFadesInTheFirstMemory()
    {
        saveProgress(0, 1, 0);
        Engine.loadScene("game");
        // At 0.5 s the fullView fade is only partway, hence the 0.2 to 0.8 range; by 1.2 s it must
        // be fully opaque.
        run("wait 0.5");
        Assert.InRange(get<Image>("fullView").color.a, 0.2f, 0.8f);
        run("wait 0.7");
        Assert.Equal(1, get<Image>("fullView").color.a);
        Assert.Equal("level 1: the beginning", get<Text>("text").text);
        Assert.True(find("InControl") == null);
        Assert.Equal(5, count("puzzleWarp"));
        // The three clone names are summed because tiles of all three shapes count toward the 18.
        Assert.Equal(18, count("ground(Clone)") + count("convex(Clone)") + count("concave(Clone)"));
        Assert.Equal(1, obtained(levels.current.memories));
        Assert.Equal(music.gameBG, music.current);
    }

    [Fact]
    public void PlayerWalksOnFlatTilesRunsWithShiftAndStopsWhereTheTerrainEnds()
    {
        startGame();
        get<PlayerInput>("Player").mobile = false;
        run("key LeftArrow 0.1");
        float x = player.position.x;
        // walked is the distance of this 0.2 s leg only; the first 0.1 s is left out of the
        // measure.
        run("key LeftArrow 0.2");
        float walked = x - player.position.x;
        x = player.position.x;
        // Holding shift over the same 0.2 s must cover three times walked, compared to three
        // decimals.
        run("key LeftShift+LeftArrow 0.2");
        Assert.Equal(3 * walked, x - player.position.x, 3);
        Vector3 camera = find("GameCamera").transform.position;
        // The camera must lie left of x 1 but right of the player, trailing it, with z kept at
        // -10.
        Assert.True(camera.x < 1 && camera.x > player.position.x && camera.z == -10);
        Assert.Equal(2, player.position.y);
        // Two more seconds reach the end of the terrain; a further second then leaves x unchanged,
        // and that end lies left of 0.
        run("key LeftArrow 2");
        x = player.position.x;
        run("key LeftArrow 1");
        Assert.Equal(x, player.position.x);
        Assert.True(x < 0);
    }

    [Fact]
    public void StickInputIgnoresSmallTiltsAndTurnsThePlayer()
    {
        startGame();
        // A tilt of (0.1, 0.1) has a length of about 0.14 and must leave the player at x 1 for a
        // whole second.
        run("stick 0.1 0.1 1");
        Assert.Equal(1, player.position.x);
        run("stick 0.5 0 0.5");
        Assert.True(player.position.x > 1);
        // Moving right flips the sprite to a localScale.x of -1; moving left sets it back to 1.
        Assert.Equal(-1, get<Transform>("sprite").localScale.x);
        run("stick -0.5 0 0.5");
        Assert.Equal(1, get<Transform>("sprite").localScale.x);
    }

    [Fact]
    public void PlayerTurnsAroundTheCentresOfCurvedTiles()
    {
        saveProgress(0, 0, 0, 1, 2, 3, 4, 5);
        startGame();
        player.position = new Vector3(12, 0, 0);
        // From (12, 0), 1.5 s to the left puts the player partway round the concave tile: 0.5 from
        // its centre, turned between 271 and 359 degrees.
        run("stick -1 0 1.5");
        Vector3 centre = find("concave(Clone)").transform.FindChild("center").position;
        Assert.Equal(0.5f, (player.position - centre).magnitude, 2);
        Assert.InRange(player.eulerAngles.z, 271, 359);
        // Another 1.5 s completes the turn at 270 degrees, at x 10.
        run("stick -1 0 1.5");
        Assert.Equal(270, player.eulerAngles.z);
        Assert.Equal(10, player.position.x, 2);
        // Pushing up carries the player round the convex tile at the same 0.5 radius; 2.5 s more
        // bring it upright at y 2, with no parent and left of 9.5.
        run("stick 0 1 2");
        centre = find("convex(Clone)").transform.FindChild("center").position;
        Assert.Equal(0.5f, (player.position - centre).magnitude, 2);
        run("stick 0 1 2.5");
        Assert.Equal(0, player.eulerAngles.z);
        Assert.Equal(2, player.position.y, 2);
        Assert.True(player.parent == null && player.position.x < 9.5f);
    }

    [Fact]
    public void WarpSendsThePlayerToItsExitWhichIgnoresItForTwoSeconds()
    {
        saveProgress(0, 0, 0, 1, 2, 3, 4, 5);
        startGame();
        // 1.9 s to the right ends near x 13 at y 0, checked to whole units.
        run("stick 1 0 1.9");
        Assert.Equal(13, player.position.x, 0);
        Assert.Equal(0, player.position.y);
        // Walking back and forth over the exit within two seconds must not warp the player again:
        // y stays 0 and only one teleport sound plays.
        run("stick 1 0 0.4", "stick -1 0 0.9");
        Assert.Equal(0, player.position.y);
        Assert.Equal(new[] { "teleport" }, get<AudioSource>("GameSFX").oneShots.ConvertAll(c => c.name));
        // Once the two seconds have passed, the same short walk warps the player, who ends at y 2.
        run("wait 2", "stick 1 0 0.5");
        Assert.Equal(2, player.position.y);
    }

    [Fact]
    public void PuzzleWarpOpensThePuzzleUnlessSolved()
    {
        startGame();
        GameObject warp = find("puzzleWarp");
        // _win is set directly on the warp to mark it solved, so walking onto it opens no puzzle.
        warp.GetComponent<PuzzleWarp>()._win = true;
        run("stick 1 0 1.2");
        Assert.True(find("Puzzle") == null);
        warp.GetComponent<PuzzleWarp>()._win = false;
        // Stepping off, waiting 2 s and walking back lets the same warp trigger again, now
        // unsolved.
        run("stick -1 0 0.4", "wait 2", "stick 1 0 0.5");
        Assert.True(find("Puzzle") != null && find("ingameUi") == null && find("InControl") == null);
        Assert.Equal(music.puzzleBG, music.current);
        Assert.Equal("tocaPuzzle", get<AudioSource>("GameSFX").oneShots[0].name);
    }

    [Fact]
    public void WithoutAPuzzleGameThePieceIsAwardedAtOnce()
    {
        startGame();
        // Clearing puzzleGame on the GameManager leaves the warp no puzzle to open.
        GameManager.instance.puzzleGame = null;
        run("stick 1 0 1.5", "wait 2");
        Assert.Equal(1, obtained(levels.current.memories));
        Assert.Equal(5, count("puzzleWarp"));
    }

    [Fact]
    public void PuzzlePiecesFillTheGridAndSnapWhereDroppedOrGoBack()
    {
        startGame();
        run("stick 1 0 1.5");
        List<PuzzlePiece> all = pieces();
        Assert.Equal(6, all.Count);
        int cells = 0;
        // Six pieces carry 40 cells between them, the same as the grid's 40 children.
        foreach (PuzzlePiece piece in all)
            cells += piece.GetComponentsInChildren<PuzzleCell>().Length;
        Assert.Equal(40, cells);
        Assert.Equal(40, find("grid").transform.childCount);
        Assert.Equal("59", get<Text>("timer").text);
        place(all[5]);
        Assert.True(all[5].isPlaced);
        Vector3 spot = all[4].transform.position;
        // Piece 4 is dropped onto the spot piece 5 already holds; after 2 s it is back at its own
        // x and not placed.
        drag(spot, all[5].transform.position);
        run("wait 2");
        Assert.False(all[4].isPlaced);
        Assert.Equal(spot.x, all[4].transform.position.x, 0);
        // Each pickup and drop plays its own sound, after the sound of opening the puzzle.
        Assert.Equal(new[] { "tocaPuzzle", "levantaPieza", "dejaPieza", "levantaPieza", "dejaPieza" }, get<AudioSource>("GameSFX").oneShots.ConvertAll(c => c.name));
        // The timer read 59 on opening and 57 after the 2 s wait.
        Assert.Equal("57", get<Text>("timer").text);
    }

    [Fact]
    public void PuzzleTimeOutRaisesOnTimeOverAndCloses()
    {
        startGame();
        bool timeOver = false;
        // onTimeOver takes one argument, which this handler ignores.
        GameManager.instance.puzzleGame.onTimeOver += view => timeOver = true;
        // 61 s outlasts the countdown that showed 59 on opening.
        run("stick 1 0 1.5", "wait 61");
        Assert.True(timeOver);
        Assert.True(find("Puzzle") == null && find("ingameUi") != null && find("InControl") != null);
        Assert.Equal(music.gameBG, music.current);
        Assert.Equal(0, obtained(levels.current.memories));
    }

    [Fact]
    public void WinningAPieceShowsItThenTheMemoryAndTheWarpFliesToThePlayer()
    {
        startGame();
        run("stick 1 0 1.5");
        solvePuzzle();
        Assert.True(find("Puzzle") == null && find("unlockedView") != null && find("piecesBg") == null);
        Assert.Equal(1, obtained(levels.current.memories));
        Assert.Equal(music.gameBG, music.current);
        // Closing the puzzle view and clicking through shows the memory; exactly one of piece1 and
        // piece2 exists, hence the exclusive or.
        run("click BtnClosePuzzle", "wait 0.1", "click memoryView", "wait 1.1");
        Assert.True(find("memoryView") != null && (find("piece1") != null ^ find("piece2") != null));
        run("click memoryView", "wait 0.5");
        // Half a second after the memory closes, the warp is in flight, left of x 3 and above y 2;
        // after 1.5 s more there are still five puzzle warps.
        Vector3 warp = find("puzzleWarp").transform.position;
        Assert.True(warp.x < 3 && warp.y > 2);
        run("wait 1.5");
        Assert.Equal(5, count("puzzleWarp"));
        // After leaving for the menu, level 1 still has its first warp flag set and one memory
        // obtained.
        Engine.loadScene("menu");
        Assert.True(levels.levels[0].memories.waps[0]);
        Assert.Equal(1, obtained(levels.levels[0].memories));
    }

    [Fact]
    public void CompletingALevelShowsItsEndingThenLoadsTheNextLevel()
    {
        saveProgress(0, 5, 1, 2, 3, 4, 5);
        startGame();
        run("stick 1 0 1.5", "key F12", "click BtnClosePuzzle", "wait 1.2", "click memoryView", "wait 1.2");
        Assert.Equal("level 1: the ending", get<Text>("text").text);
        run("click memoryView");
        Assert.True(find("endLevel") != null && find("endGame") == null && find("Canvas") == null);
        Vector3 camera = find("GameCamera").transform.position;
        run("wait 0.5");
        // The camera is expected to move while the end-of-level screen shows.
        Assert.NotEqual(camera, find("GameCamera").transform.position);
        run("click BtnNextLevel", "wait 1.2");
        Assert.Equal("level 2: the beginning", get<Text>("text").text);
        // levels.current must be the second level object itself, not an equal copy.
        Assert.Same(levels.levels[1], levels.current);
    }

    [Fact]
    public void CompletingTheLastLevelShowsTheEndGameScreenAndGoesToTheMenu()
    {
        saveProgress(4, 5, 1, 2, 3, 4, 5);
        startGame();
        run("stick 1 0 1.5", "key F12", "click BtnClosePuzzle", "wait 1.2", "click memoryView", "wait 1.2", "click memoryView");
        Assert.True(find("endGame") != null && find("endLevel") == null);
        run("click BtnEndGame");
        Assert.True(find("Menu") != null);
        Assert.True(levels.gameCompleted);
    }

    [Fact]
    public void PauseHidesTheGameAndExitSavesAndLoadsTheMenu()
    {
        startGame();
        run("click BtnPause");
        Assert.True(find("pause") != null && find("ingameUi") == null && find("InControl") == null);
        run("wait 1.5", "click BtnGallery");
        Assert.True(find("gallery") != null && find("pause") == null);
        run("click BtnCloseGallery");
        Assert.True(find("pause") != null && find("gallery") == null);
        run("click BtnContinue");
        Assert.True(find("pause") == null && find("ingameUi") != null && find("InControl") != null);
        run("click BtnPause", "click BtnExit");
        Assert.True(find("Menu") != null);
        // Exiting through the pause menu saves, so loadProgress then finds progress and returns
        // true.
        Assert.True(levels.loadProgress());
    }

    [Fact]
    public void MusicFollowsTheScenesAndLastsAcrossLoads()
    {
        Engine.loadScene("menu");
        run("wait 0.1");
        BackgroundMusic menuMusic = music;
        SceneManagement();
        // The instance from the menu must be the very same object after the game scene loads.
        Assert.Same(menuMusic, music);
        Assert.Equal(music.gameBG, music.current);
        run("stick 1 0 1.5", "wait 2.5");
        AudioSource[] sources = music.gameObject.GetComponents<AudioSource>();
        // Which of the two sources holds the puzzle clip is not fixed, so it is picked by clip.
        AudioSource puzzle = sources[0].clip == music.puzzleBG ? sources[0] : sources[1];
        Assert.True(puzzle.isPlaying);
        // Mid-fade its volume lies between 0.3 and 0.7; 3 s later it is at full volume.
        Assert.InRange(puzzle.volume, 0.3f, 0.7f);
        run("wait 3");
        Assert.Equal(1, puzzle.volume);
    }

    /// <summary>
    /// Loads the game through SceneManager, which only records the pending scene; the run steps
    /// that follow let it load and then click away the opening memory.
    /// </summary>
    static void SceneManagement()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("game");
        run("wait 1.2", "click memoryView");
    }
}
