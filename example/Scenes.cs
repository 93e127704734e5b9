// The scenes the game loads, each a builder that makes what the scene holds, with the fields the
// Inspector would set. Prefabs lie under an inactive "assets" object; art and sounds are blank
// placeholders.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builders for the registered scenes. Each one creates its objects with make and wires fields and
/// listeners directly. Engine.loadScene awakes what was made only after the builder returns, so
/// everything is wired before any Awake runs.
/// </summary>
public static class Scenes
{
    /// <summary>The game scene opens the map maker in edit mode.</summary>
    public static bool editor;

    public static void register()
    {
        // Build index 0 is the splash screen. The menu answers both to index 1 and to the name
        // "menu".
        Engine.addScene(0, splash);
        Engine.addScene(1, menu);
        Engine.addScene("menu", menu);
        Engine.addScene("game", game);
    }

    static void splash()
    {
        GameObject logo = make("logo", null, typeof(SpriteRenderer), typeof(Splash));
        // The logo starts fully transparent.
        logo.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
    }

    static void menu()
    {
        // Both scripts sit on one root, so button listeners can point at their methods before
        // either script has awoken.
        GameObject root = make("Menu", null, typeof(MenuScripts), typeof(MelreNiaNavigationManager));
        MenuScripts scripts = root.GetComponent<MenuScripts>();
        MelreNiaNavigationManager navigation = root.GetComponent<MelreNiaNavigationManager>();

        // Only the start screen is shown at first, with startDelay set to 2. The play and loading
        // screens start hidden.
        MelreNiaScreen start = screen("start", root, true);
        start.startDelay = 2;
        // These buttons have no Button component, so the click command reaches them through its
        // OnMouseUpAsButton path.
        button("BtnPlay", start, scripts.OnPlayClick);
        button("BtnGallery", start, scripts.showGallery);
        button("BtnCredits", start, scripts.showCredits);
        button("BtnExit", start, navigation.exitGame);
        MelreNiaScreen play = screen("play", root, false);
        button("BtnContinue", play, scripts.startgame);
        button("BtnNewGame", play, scripts.startNewGame);
        // This listener is a lambda over navigation that goes back to the start screen by name.
        button("BtnBack", play, () => navigation.goTo("start"));
        // The loading screen is made only here, straight into the list.
        navigation.screensList = new[] { start, play, screen("loading", root, false) };
        navigation.current = start;

        scripts.startScreen = start;
        // The long intro starts active and the short intro starts hidden. blockclick is a hidden
        // image.
        scripts.longIntro = make("longIntro", null);
        scripts.shortIntro = inactive(make("shortIntro", null));
        scripts.blockclick = inactive(make("blockclick", null, typeof(Image)));
        // The menu's gallery and credits are roots of their own, and the credits object holds its
        // own close button.
        scripts.gallery = gallery(null, scripts.hideGallery);
        scripts.credits = inactive(make("credits", null));
        uiButton("BtnCloseCredits", scripts.credits, scripts.hideCredits);

        GameObject dendrite = make("dendrite", null, typeof(SpriteRenderer), typeof(DendriteBrights));
        GameObject stars = make("stars", null, typeof(RandomChildsActive));
        // One chance entry with chance 1, childchance 0.5 and childmax 3, over the five star
        // children made below.
        stars.GetComponent<RandomChildsActive>().activeChildChances = new[] { new RandomChildsActive.ChildsChance { chance = 1, childchance = 0.5f, childmax = 3 } };
        // Makes five bright sprites under dendrite and five star sprites under stars.
        for (int i = 0; i < 5; i++)
        {
            make("bright" + i, dendrite, typeof(SpriteRenderer));
            make("star" + i, stars, typeof(SpriteRenderer));
        }
        make("character", null, typeof(Animator), typeof(CharacterIdleSelect));
        // The level data, music and sounds are made last here. Roots awake in the order they were
        // made, so in the menu these awake after the menu objects.
        common();
    }

    static void game()
    {
        // Made first here, so in the game scene the level data awakes before everything else.
        common();
        // Scripts under this root are not awoken while it stays inactive.
        GameObject assets = inactive(make("assets", null));
        GameObject deleteTool = element("delete", assets);
        TileSet tileSet = make("tileSet", null, typeof(TileSet)).GetComponent<TileSet>();
        // Two groups: map holds ground, convex, concave, warp and puzzle, and tools holds only
        // delete. The puzzle entry climbs from the trigger child back up to its element.
        tileSet.mapElements = new[] {
            new TileSet.MapElementsGroup { id = "map", mapElements = new[] { tile("ground", assets, true, null), tile("convex", assets, true, new Vector2(-0.5f, -0.5f)), tile("concave", assets, false, new Vector2(0.5f, 0.5f)), warp(assets), trigger("puzzle", "puzzleWarp", assets, typeof(PuzzleWarp)).transform.parent.gameObject } },
            new TileSet.MapElementsGroup { id = "tools", mapElements = new[] { deleteTool } } };

        // Program.frames looks for an active object with exactly this name to decide whether the
        // touch stick applies.
        GameObject touchControls = make("InControl", null);
        make("stick", touchControls);
        // The player starts at (1, 2). The camera sits at the same x and y, ten units back, and
        // gets the player as its target.
        GameObject player = at(make("Player", null, typeof(CapsuleCollider2D), typeof(PlayerInput), typeof(Player)), 1, 2);
        player.tag = "Player";
        player.GetComponent<CapsuleCollider2D>().size = new Vector2(0.5f, 0.5f);
        player.GetComponent<Player>().speed = 2;
        make("sprite", player, typeof(SpriteRenderer), typeof(Animator));
        at(make("PuzzleTarget", player), 0, 1);
        Camera camera = at(make("GameCamera", null, typeof(Camera), typeof(GameCamera)), 1, 2, -10).GetComponent<Camera>();
        camera.GetComponent<GameCamera>().target = player.transform;

        // Started before the game manager, which hides the controls behind the first memory.
        EditorKeyActions keys = make("EditorKeys", null, typeof(EditorKeyActions)).GetComponent<EditorKeyActions>();
        GameManager manager = make("GameManager", null, typeof(GameManager)).GetComponent<GameManager>();
        manager.InControl = touchControls;
        manager.gameCamera = camera;
        manager.canvas = make("Canvas", null);
        manager.ingameUi = make("ingameUi", manager.canvas);
        // The pause, next-level and end-game buttons are uiButtons, so the click command invokes
        // their onClick.
        uiButton("BtnPause", manager.ingameUi, manager.pauseGame);
        manager.memoryViewer = memoryView("memoryView", manager.canvas);
        // The memory viewer gets a Button as well, so a click on it calls the viewer's onClick
        // method.
        manager.memoryViewer.gameObject.AddComponent<Button>().onClick.AddListener(manager.memoryViewer.onClick);
        // The pause screen is a hidden screen with three buttons. This scene's gallery closes
        // through the manager's hideGallery.
        manager.pauseScreen = screen("pause", manager.canvas, false);
        button("BtnContinue", manager.pauseScreen, manager.continueGame);
        button("BtnGallery", manager.pauseScreen, manager.showGallery);
        button("BtnExit", manager.pauseScreen, manager.exitToMainMenu);
        manager.gallery = gallery(manager.canvas, manager.hideGallery);
        manager.nextLevelScreen = make("nextLevel", null);
        // menuLoader, endLevel and endGame start hidden, while nextLevel starts active.
        manager.menuLoader = inactive(make("menuLoader", null));
        manager.endLevelScreen = inactive(make("endLevel", null));
        uiButton("BtnNextLevel", manager.endLevelScreen, manager.onEndLevelClick);
        manager.endGameScreen = inactive(make("endGame", null));
        uiButton("BtnEndGame", manager.endGameScreen, manager.onEndGameClick);
        manager.layer = LayerMask.GetMask("EndScreen");
        manager.endGameScreenSpeed = new Vector3(0.01f, 0.01f, 1);
        manager.puzzleGame = puzzle(assets);

        // The maker sits at (9.6, 5.4) with an orthographic size of 5.4, which is a half-height,
        // so its view spans y from 0 to 10.8.
        GameObject makerObject = at(make("Maker", null, typeof(Camera), typeof(MakerMain), typeof(MakerCamera), typeof(WarpsManager), typeof(EditorPopups)), 9.6f, 5.4f, -10);
        makerObject.layer = LayerMask.NameToLayer("Editor");
        makerObject.GetComponent<Camera>().orthographicSize = 5.4f;
        MakerMain maker = makerObject.GetComponent<MakerMain>();
        // Starts in play mode unless the program was started with the "editor" argument.
        maker.startInPlayMode = !editor;
        maker.gameCamera = camera;
        maker.tileSet = tileSet;
        // The cell prefab is put on the maker's Editor layer.
        maker.cellPrefab = mapCell(assets, makerObject.layer);
        maker.cellsParent = make("cells", null);
        maker.UI = make("EditorUI", null);
        maker.mapElementsUI = elementsBar(maker.UI);
        uiButton("BtnNextBar", maker.UI, maker.nextElementsBar);
        uiButton("BtnPrevBar", maker.UI, maker.prevElementsBar);
        uiButton("BtnAddMap", maker.UI, maker.addMap);
        uiButton("BtnMenu", maker.UI, maker.showMenu);
        EditorPopups popups = makerObject.GetComponent<EditorPopups>();
        // The four popups start hidden under EditorUI. Only the menu popup gets buttons here.
        popups.MenuUI = inactive(make("MenuUI", maker.UI));
        uiButton("BtnCloseMenu", popups.MenuUI, maker.hideMenu);
        uiButton("BtnLobby", popups.MenuUI, maker.gotoLobby);
        popups.SaveMenuUI = inactive(make("SaveMenuUI", maker.UI));
        popups.SaveLoaderUI = inactive(make("SaveLoaderUI", maker.UI));
        popups.SavedUI = inactive(make("SavedUI", maker.UI));
        // Both the player and the key actions get the maker. The key actions also get the player,
        // the touch controls, the delete tool and a file-name field.
        player.GetComponent<Player>().editor = maker;

        keys.editor = maker;
        keys.player = player;
        keys.inControl = touchControls;
        keys.deleteTool = deleteTool;
        keys.fileNameInput = make("fileName", maker.UI, typeof(InputField)).GetComponent<InputField>();
    }

    /// <summary>The level data: five levels of an initial memory, three memories of two pieces,
    /// an ending memory, and the shipped map with its six puzzle warps, read once for all five.</summary>
    static void common()
    {
        // Both scenes run this, so every scene load builds the level objects anew from the same
        // level.map in the program's folder.
        LevelsManager levels = make("LevelsManager", null, typeof(LevelsManager)).GetComponent<LevelsManager>();
        levels.levels = new LevelsManager.Level[5];
        MapInfo map = new MapInfo();
        map.createFromCSVFile(Path.Combine(AppContext.BaseDirectory, "level.map"));
        for (int i = 0; i < levels.levels.Length; i++)
        {
            MapTemplate template = make("level" + (i + 1), null, typeof(MapTemplate)).GetComponent<MapTemplate>();
            template.mapInfo = map;
            // Each level has six waps flags and its own memories, named after the level, for
            // example "level 2: memory 3".
            PlayerMemoryCollection memories = new PlayerMemoryCollection { waps = new bool[6] };
            memories.initialMemory = memory("level " + (i + 1) + ": the beginning", 0);
            memories.memories = new[] { memory("level " + (i + 1) + ": memory 1", 2), memory("level " + (i + 1) + ": memory 2", 2), memory("level " + (i + 1) + ": memory 3", 2) };
            memories.endingMemory = memory("level " + (i + 1) + ": the ending", 0);
            levels.levels[i] = new LevelsManager.Level { memories = memories, template = template };
        }
        BackgroundMusic music = make("BackgroundMusic", null, typeof(BackgroundMusic)).GetComponent<BackgroundMusic>();
        // The clips are empty objects that carry only a name.
        music.menuBG = new AudioClip { name = "menuBG" };
        music.gameBG = new AudioClip { name = "gameBG" };
        music.puzzleBG = new AudioClip { name = "puzzleBG" };
        GameSFX sfx = make("GameSFX", null, typeof(GameSFX)).GetComponent<GameSFX>();
        sfx.levantaPieza = new AudioClip { name = "levantaPieza" };
        sfx.dejaPieza = new AudioClip { name = "dejaPieza" };
        sfx.tocaPuzzle = new AudioClip { name = "tocaPuzzle" };
        sfx.teleport = new AudioClip { name = "teleport" };
    }

    static PlayerMemory memory(string message, int pieces)
    {
        // The image is a sprite named after the message. Every piece slot gets its own object, so
        // no slot is null, and memory(x, 0) has an empty piece array.
        PlayerMemory memory = new PlayerMemory { image = new Sprite { name = message }, message = message, pieces = new PlayerMemoryPiece[pieces] };
        for (int i = 0; i < pieces; i++)
            memory.pieces[i] = new PlayerMemoryPiece();
        return memory;
    }

    static PuzzleGame puzzle(GameObject assets)
    {
        // Six colour sprites, shared by the grid cells and the piece cells.
        Sprite[] colors = new Sprite[6];
        for (int i = 0; i < colors.Length; i++)
            colors[i] = new Sprite { name = "color" + i };
        // Placed first, then deactivated, so its scripts stay unawoken while it is hidden.
        GameObject puzzle = inactive(at(make("Puzzle", null, typeof(PuzzleGame), typeof(PuzzleGameplay), typeof(PuzzleUI)), 960, 540));
        PuzzleGameplay gameplay = puzzle.GetComponent<PuzzleGameplay>();
        gameplay.grid = make("grid", puzzle, typeof(PuzzleGrid)).GetComponent<PuzzleGrid>();
        gameplay.grid.cellPrefab = puzzleCell("gridCell", assets, "PuzzleCells", colors);
        gameplay.PiecePrefab = make("piece", assets, typeof(PuzzlePiece));
        gameplay.PiecePrefab.GetComponent<PuzzlePiece>().mainCell = puzzleCell("cell", gameplay.PiecePrefab, "PuzzlePieces", colors).GetComponent<PuzzleCell>();
        gameplay.piecesParent = make("pieces", puzzle).transform;
        gameplay.scatteresPositions = make("scatter", puzzle).transform;
        // Six scatter spots: three on the left at x -660 and three on the right at x 660, each
        // column at y -200, 0 and 200. For example, i = 4 gives (660, 0).
        for (int i = 0; i < 6; i++)
            at(make("spot" + i, gameplay.scatteresPositions.gameObject), i < 3 ? -660 : 660, 200 * (i % 3) - 200);
        puzzle.GetComponent<PuzzleUI>().timerLabel = make("timer", puzzle, typeof(Text)).GetComponent<Text>();

        PuzzleGame game = puzzle.GetComponent<PuzzleGame>();
        game.unlockedMemoryCanvas = inactive(make("unlockedCanvas", null));
        game.unlockedMemoryImage = make("unlockedImage", game.unlockedMemoryCanvas, typeof(Image)).GetComponent<Image>();
        memoryView("unlockedView", game.unlockedMemoryImage.gameObject);
        uiButton("BtnClosePuzzle", game.unlockedMemoryCanvas, game.close);
        game.unlockedMemoryWorld = inactive(make("unlockedWorld", null));
        return game;
    }

    static GameObject puzzleCell(string name, GameObject parent, string layer, Sprite[] colors)
    {
        // The RectTransform in the type list becomes the object's transform itself, which the next
        // line casts to set a 50 by 50 size that matches the collider.
        GameObject cell = make(name, parent, typeof(RectTransform), typeof(Image), typeof(BoxCollider2D), typeof(PuzzleCell));
        cell.layer = LayerMask.NameToLayer(layer);
        ((RectTransform)cell.transform).sizeDelta = new Vector2(50, 50);
        cell.GetComponent<BoxCollider2D>().size = new Vector2(50, 50);
        cell.GetComponent<PuzzleCell>().sprites = colors;
        return cell;
    }

    static GameObject mapCell(GameObject assets, int layer)
    {
        // Tagged "cell", with a thin 1 by 1 box and two sprite children for the available and
        // unavailable looks.
        GameObject cell = make("cell", assets, typeof(BoxCollider), typeof(MapCell));
        cell.tag = "cell";
        cell.layer = layer;
        cell.GetComponent<BoxCollider>().size = new Vector3(1, 1, 0.1f);
        cell.GetComponent<MapCell>().availableCell = make("available", cell, typeof(SpriteRenderer));
        cell.GetComponent<MapCell>().unavailableCell = make("unavailable", cell, typeof(SpriteRenderer));
        return cell;
    }

    static GameObject element(string id, GameObject assets, params Type[] types)
    {
        GameObject go = make(id, assets, types);
        // The element's id is the same as the object's name.
        go.AddComponent<MapElement>().id = id;
        return go;
    }

    static GameObject tile(string id, GameObject assets, bool convex, Vector2? center)
    {
        MapTile tile = element(id, assets, typeof(SpriteRenderer), typeof(MapTile)).GetComponent<MapTile>();
        tile.convex = convex;
        // Only tiles given a center get a center child at that offset: convex at (-0.5, -0.5),
        // concave at (0.5, 0.5), and ground none.
        if (center != null)
            tile.center = at(make("center", tile.gameObject), center.Value.x, center.Value.y).transform;
        return tile.gameObject;
    }

    /// <summary>An element that keeps its rotation, with a child the player walks into.</summary>
    static GameObject trigger(string id, string name, GameObject assets, Type script)
    {
        GameObject go = element(id, assets);
        go.GetComponent<MapElement>().rotates = false;
        // The child carries the 0.5 by 0.5 trigger box and the script. Callers reach the element
        // above it through transform.parent.
        GameObject child = make(name, go, typeof(SpriteRenderer), typeof(BoxCollider2D), script);
        child.GetComponent<BoxCollider2D>().isTrigger = true;
        child.GetComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        return child;
    }

    static GameObject warp(GameObject assets)
    {
        GameObject portal = trigger("warp", "portal", assets, typeof(Warp));
        // The label hangs under the portal with its own box and two TextMesh lines, one for each
        // id.
        WarpUI ui = make("warpLabel", portal, typeof(BoxCollider), typeof(WarpUI)).GetComponent<WarpUI>();
        ui.idText = make("id", ui.gameObject, typeof(TextMesh)).GetComponent<TextMesh>();
        ui.exitIdText = make("exit", ui.gameObject, typeof(TextMesh)).GetComponent<TextMesh>();
        portal.GetComponent<Warp>().ui = ui;
        return portal.transform.parent.gameObject;
    }

    static MapElementsBarUI elementsBar(GameObject parent)
    {
        MapElementsBarUI bar = make("elementsBar", parent, typeof(MapElementsBarUI)).GetComponent<MapElementsBarUI>();
        // Five slots, each made clickable through selects.
        bar.elementsUI = new MapElementUI[5];
        for (int i = 0; i < bar.elementsUI.Length; i++)
        {
            MapElementUI item = make("item" + (i + 1), bar.gameObject, typeof(BoxCollider), typeof(SimpleButton), typeof(MapElementUI)).GetComponent<MapElementUI>();
            item.sprite = make("icon", item.gameObject, typeof(SpriteRenderer));
            item.selected = make("selected", item.gameObject);
            selects(bar, item);
            bar.elementsUI[i] = item;
        }
        return bar;
    }

    /// <summary>
    /// Replaces clicked with a fresh event whose single listener selects this item in the bar.
    /// </summary>
    static void selects(MapElementsBarUI bar, MapElementUI item)
    {
        item.GetComponent<SimpleButton>().clicked = new UnityEvent();
        item.GetComponent<SimpleButton>().clicked.AddListener(() => bar.setSelectedItem(item));
    }

    static MemoryPieceView memoryView(string name, GameObject parent)
    {
        MemoryPieceView view = make(name, parent, typeof(MemoryPieceView)).GetComponent<MemoryPieceView>();
        view.PiecesBg = make("piecesBg", view.gameObject, typeof(Image)).GetComponent<Image>();
        view.fullView = make("fullView", view.gameObject, typeof(Image)).GetComponent<Image>();
        // Two piece images, matching the two pieces that each memory(…, 2) holds.
        view.piecesView = new[] { make("piece1", view.gameObject, typeof(Image)).GetComponent<Image>(), make("piece2", view.gameObject, typeof(Image)).GetComponent<Image>() };
        view.text = make("text", make("textBg", view.gameObject, typeof(Image)), typeof(Text)).GetComponent<Text>();
        // Hidden only after its children are made, so the whole view starts hidden.
        inactive(view.gameObject);
        return view;
    }

    static GameObject gallery(GameObject parent, UnityAction close)
    {
        // The gallery starts hidden. Its next and prev Buttons are kept on the script.
        Gallery gallery = inactive(make("gallery", parent, typeof(Gallery))).GetComponent<Gallery>();
        gallery.memoryView = memoryView("galleryView", gallery.gameObject);
        gallery.next = uiButton("BtnNext", gallery.gameObject, gallery.nextMemory);
        gallery.prev = uiButton("BtnPrev", gallery.gameObject, gallery.prevMemory);
        gallery.unknown = make("unknown", gallery.gameObject, typeof(Image)).GetComponent<Image>();
        uiButton("BtnCloseGallery", gallery.gameObject, close);
        return gallery.gameObject;
    }

    static MelreNiaScreen screen(string name, GameObject parent, bool visible)
    {
        MelreNiaScreen screen = make(name, parent, typeof(MelreNiaScreen)).GetComponent<MelreNiaScreen>();
        screen.startsVisible = visible;
        // The active state follows visible, so screens marked hidden start inactive.
        screen.gameObject.SetActive(visible);
        return screen;
    }

    static void button(string name, MelreNiaScreen screen, UnityAction click)
    {
        GameObject go = make(name, screen.gameObject, typeof(BoxCollider), typeof(SpriteRenderer), typeof(Animator), typeof(MelreNiaButton));
        // The label text is the button's name, which the show command prints.
        make("label", go, typeof(TextMesh)).GetComponent<TextMesh>().text = name;
        go.GetComponent<MelreNiaButton>().clicked = new UnityEvent();
        go.GetComponent<MelreNiaButton>().clicked.AddListener(click);
    }

    static Button uiButton(string name, GameObject parent, UnityAction click)
    {
        Button button = make(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
        button.onClick.AddListener(click);
        return button;
    }

    static GameObject make(string name, GameObject parent, params Type[] types)
    {
        // The constructor adds the components in the order given. SetParent with false keeps the
        // local position at zero, so a new child sits at its parent's origin.
        GameObject go = new GameObject(name, types);
        if (parent != null)
            go.transform.SetParent(parent.transform, false);
        return go;
    }

    static GameObject at(GameObject go, float x, float y, float z = 0)
    {
        // Sets the position relative to the parent and returns the object, so calls can be
        // chained.
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static GameObject inactive(GameObject go)
    {
        go.SetActive(false);
        return go;
    }
}
