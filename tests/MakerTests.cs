/*
 * Exercises the map maker in the edit mode of the game scene, both through scripted mouse and key
 * steps and through direct calls on MakerMain. xUnit builds a new instance for each test, so the
 * constructor starts the game in edit mode before every test. It stores the MakerMain found on
 * Maker in the static maker field that the helpers read. Results are checked through cells from
 * getCell, warp id and exit labels, scene objects and map files under persistentDataPath.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The map maker, in the game scene in edit mode. Cell (x, y) lies under the mouse at
/// (100x, 100y).</summary>
public class MakerTests : Play
{
    static MakerMain maker;

    public MakerTests()
    {
        startGame(true);
        maker = get<MakerMain>("Maker");
    }

    /// <summary>
    /// Returns the warp of the last element in the cell; an empty cell gives an index of -1 and
    /// throws.
    /// </summary>
    static Warp warpAt(int x, int y)
    {
        MapElement[] elements = maker.getCell(x, y).getElements();
        return elements[elements.Length - 1].getWarp();
    }

    /// <summary>
    /// Joins the warp's own id and its exit id, as in "0 1", or "4 --" for a warp without an exit.
    /// </summary>
    static string label(Warp warp) { return warp.ui.idText.text + " " + warp.ui.exitIdText.text; }

    [Fact]
    public void ChosenElementFollowsTheMouseAndAClickPlacesRotatesOrDeletesIt()
    {
        // Keypad2 picks the convex tile, whose preview is the newest convex clone and follows the
        // mouse to cell (3, 4).
        run("key Keypad2", "mouse 300 400");
        GameObject chosen = Engine.objects.FindLast(g => g.name == "convex(Clone)");
        Assert.Equal(new Vector3(3, 4, 0), chosen.transform.position);
        // Q before this click and Mouse1 before the next each turn the element a further -90
        // degrees: 0 to 270, then to 180.
        run("key Q", "key Mouse0");
        Assert.Equal("convex", maker.getCell(3, 4).getTerrain().GetComponent<MapElement>().id);
        Assert.Equal(270, maker.getCell(3, 4).getTerrain().transform.eulerAngles.z);
        run("key Mouse1", "mouse 400 400", "key Mouse0");
        Assert.Equal(180, maker.getCell(4, 4).getTerrain().transform.eulerAngles.z);
        // Keypad0 then clears the tile clicked at (3, 4) but not its neighbour.
        run("key Keypad0", "mouse 300 400", "key Mouse0");
        Assert.Null(maker.getCell(3, 4).getTerrain());
        Assert.NotNull(maker.getCell(4, 4).getTerrain());
    }

    [Fact]
    public void ElementsCoverTheirSizeAndEachCellHoldsOneTerrainAndOneElement()
    {
        GameObject prefab = maker.tileSet.mapElements[0].mapElements[4];
        // The 2 by 1 size is set on the prefab before each copy is made from it.
        prefab.GetComponent<MapElement>().blocksSize = new Vector2(2, 1);
        // At (3, 4) the element covers (3, 4) and (4, 4), which share one object; another at (4,
        // 4) overlaps and is refused with null.
        Assert.NotNull(maker.placeMapElement(Object.Instantiate(prefab), 3, 4, 0));
        Assert.Same(maker.getCell(3, 4).getElements()[0], maker.getCell(4, 4).getElements()[0]);
        Assert.Null(maker.placeMapElement(Object.Instantiate(prefab), 4, 4, 0));
        Assert.Null(maker.placeMapElement(Object.Instantiate(prefab), 15, 3, 0));
        // Turned 180 degrees at (1, 2), it covers (1, 2) and (0, 2), which then holds two
        // elements, so element 0 of the set is refused there.
        Assert.NotNull(maker.placeMapElement(Object.Instantiate(prefab), 1, 2, 180));
        Assert.Equal(2, maker.getCell(0, 2).getElements().Length);
        Assert.Null(maker.placeMapElement(Object.Instantiate(maker.tileSet.mapElements[0].mapElements[0]), 0, 2, 0));
    }

    [Fact]
    public void BarItemsAreSimpleButtonsThatSelectTheirElementAndTheBarsSwitch()
    {
        // Clicking bar item 4 marks only that item as selected; the click at (3, 4) then places a
        // warp there.
        run("click item4");
        Assert.True(find("item4").transform.FindChild("selected").gameObject.activeSelf);
        Assert.False(find("item1").transform.FindChild("selected").gameObject.activeSelf);
        run("mouse 300 400", "key Mouse0");
        Assert.NotNull(warpAt(3, 4));
        // BtnNextBar swaps a cloned bar in for the original; its item 1 clears the cell just
        // filled.
        run("click BtnNextBar");
        Assert.True(find("elementsBar") == null && find("elementsBar(Clone)") != null);
        run("click item1", "key Mouse0");
        Assert.Empty(maker.getCell(3, 4).getElements());
        run("click BtnPrevBar");
        Assert.True(find("elementsBar") != null && find("elementsBar(Clone)") == null);
        // BtnAddMap widens the map to 26; column 20 then has terrain in row 0 but none in row 1.
        run("click BtnAddMap");
        Assert.Equal(26, maker.getWidth());
        Assert.NotNull(maker.getCell(20, 0).getTerrain());
        Assert.Null(maker.getCell(20, 1).getTerrain());
    }

    [Fact]
    public void ArrowsPanTheCameraWithinBoundsAndTheMenuLeadsToTheLobby()
    {
        Transform camera = find("Maker").transform;
        // One second each way moves the camera to x 14.6 and y 5.4; one second left with shift
        // then lands on exactly 0, its bound.
        run("key RightArrow 1", "key UpArrow 1");
        Assert.Equal(14.6f, camera.position.x, 3);
        Assert.Equal(5.4f, camera.position.y);
        run("key LeftShift+LeftArrow 1");
        Assert.Equal(0, camera.position.x);
        // The menu disables the maker while open and enables it again on close.
        run("click BtnMenu");
        Assert.True(find("MenuUI") != null && !maker.enabled);
        run("click BtnCloseMenu");
        Assert.True(find("MenuUI") == null && maker.enabled);
        run("click BtnMenu", "click BtnLobby");
        Assert.True(find("logo") != null);
    }

    [Fact]
    public void PlacedWarpsPairUpTheirLabelsCycleExitsAndRemovalRenumbers()
    {
        Warp first = warpAt(5, 2);
        Assert.Equal("0 1", label(first));
        // Keypad4 places warps at (3, 4), (5, 4) and (7, 4); they get ids 2, 3 and 4, the first
        // two paired with each other and the third left without an exit.
        run("key Keypad4", "mouse 300 400", "key Mouse0", "mouse 500 400", "key Mouse0", "mouse 700 400", "key Mouse0");
        Warp second = warpAt(5, 4), third = warpAt(7, 4);
        Assert.Equal("2 3", label(warpAt(3, 4)));
        Assert.Equal("3 2", label(second));
        Assert.Equal("4 --", label(third));
        // Each click on warpLabel moves the first warp's exit to the next id: 1, 2, 3, 4, then
        // back to 1, four clicks for a full turn.
        run("click warpLabel");
        Assert.Equal("0 2", label(first));
        run("click warpLabel", "click warpLabel", "click warpLabel");
        Assert.Equal("0 1", label(first));
        // Two more clicks leave its exit at 3, the second new warp.
        run("click warpLabel", "click warpLabel");
        // Deleting warp 2 at (3, 4) shifts higher ids down by one: the first warp's exit 3 becomes
        // 2, warp 3 becomes 2 and loses its partner, warp 4 becomes 3.
        run("key Keypad0", "mouse 300 400", "key Mouse0");
        Assert.Equal("0 2", label(first));
        Assert.Equal("2 --", label(second));
        Assert.Equal("3 --", label(third));
    }

    [Fact]
    public void F2PlaysTheMapAndComesBackToTheSameMapWithThePlayerReset()
    {
        Assert.False(get<CapsuleCollider2D>("Player").enabled);
        run("key Keypad1", "mouse 300 400", "key Mouse0", "key Keypad4", "mouse 200 200", "key Mouse0", "key F2");
        Assert.True(maker.isPlaying() && find("Maker") == null && find("warpLabel") == null);
        Assert.True(get<CapsuleCollider2D>("Player").enabled && find("InControl") != null);
        // Standard error is captured while the map plays and must stay empty; the writer is
        // restored before asserting, so later output still reaches the console.
        TextWriter stderr = System.Console.Error;
        StringWriter errors = new StringWriter();
        System.Console.SetError(errors);
        run("stick 1 0 0.5");
        System.Console.SetError(stderr);
        Assert.Equal("", errors.ToString());
        Assert.True(find("Player").transform.position.x > 1.5f);
        // F2 again returns to editing with the player reset and the edits kept: ground at (3, 4)
        // and three warp labels.
        run("key F2");
        Assert.False(maker.isPlaying());
        Assert.Equal(new Vector3(1, 2, 0), find("Player").transform.position);
        Assert.False(get<CapsuleCollider2D>("Player").enabled || find("InControl") != null);
        Assert.Equal("ground", maker.getCell(3, 4).getTerrain().GetComponent<MapElement>().id);
        Assert.Equal(3, count("warpLabel"));
    }

    [Fact]
    public void F5SavesTheMapUnderTheTrimmedNameAndF6OpensItWithItsWarpLinks()
    {
        // Surrounding spaces are trimmed, both in the field and in the file name mine.map.
        get<InputField>("fileName").text = "  mine ";
        run("key F5");
        Assert.Equal("mine", get<InputField>("fileName").text);
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "mine.map")));
        // Edits after saving, ground at (3, 4) and the warp at (5, 2) deleted, are undone by F6,
        // which also restores both directions of the warp link.
        run("key Keypad1", "mouse 300 400", "key Mouse0", "key Keypad0", "mouse 500 200", "key Mouse0");
        Assert.Empty(maker.getCell(5, 2).getElements());
        run("key F6");
        Assert.Null(maker.getCell(3, 4).getTerrain());
        Assert.Same(warpAt(13, 0), warpAt(5, 2).exit);
        Assert.Same(warpAt(5, 2), warpAt(13, 0).exit);
        Assert.Equal(6, count("puzzleWarp"));
    }

    [Fact]
    public void SavingNeedsANameFallsBackToTestWithoutAFieldAndOpeningSkipsUnknownElements()
    {
        get<InputField>("fileName").text = "   ";
        // A name made only of spaces saves no map file.
        run("key F5");
        Assert.Empty(Directory.GetFiles(Application.persistentDataPath, "*.map"));
        // Without an input field the name falls back to test, so the hand-written test.map is what
        // F6 opens.
        get<EditorKeyActions>("EditorKeys").fileNameInput = null;
        string file = Path.Combine(Application.persistentDataPath, "test.map");
        // The rock line names an element the maker does not know; opening skips it, and saving
        // again writes the file without that line.
        File.WriteAllText(file, "3;2;0\nrock;0;0;0;0;0\nground;1;0;0;0;0\n");
        run("key F6");
        // The first header field gives the width of 3.
        Assert.Equal(3, maker.getWidth());
        Assert.Null(maker.getCell(0, 0).getTerrain());
        Assert.NotNull(maker.getCell(1, 0).getTerrain());
        run("key F5");
        Assert.Equal("3;2;0\nground;1;0;0;0;0\n", File.ReadAllText(file));
    }

    [Fact]
    public void MapSurvivesTheJsonRoundTrip()
    {
        // The current map's JSON, loaded into a fresh MapInfo and back into the maker, must come
        // out identical and keep the warp pair linked.
        string json = maker.getMapInfo().getJson();
        MapInfo copy = new MapInfo();
        copy.createFromJson(json);
        Assert.Equal(26, copy.data.Count);
        maker.loadMap(copy);
        Assert.Equal(json, maker.getMapInfo().getJson());
        Assert.Same(warpAt(13, 0), warpAt(5, 2).exit);
    }
}
