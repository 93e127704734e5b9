/*
 * Runs a grid-based level editor over a 2D array of MapCell objects. A preview copy of the chosen
 * prefab follows the mouse, and a click places it through placeMapElement, which checks every
 * covered cell and registers the element for game start and warp tracking. Start builds the
 * palette bars, then loads a saved file, the current level's template, or an empty grid of
 * startMapSize. playLevel fires gameStartEvent, hides the editor objects and keeps a snapshot that
 * editLevel rebuilds from. loadMap rebuilds a map from a MapInfo, then links warps and removes
 * solved puzzles, and files go through MapInfo CSV methods.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System;
using System.Collections.Generic;

public class MakerMain : MonoBehaviour
{
    public static bool editable = true;

    public bool startInPlayMode = false;
    public bool loadFile = false;

    public Camera gameCamera;
    private string filePath;
    private EditorPopups popups;

    public delegate void SimpleDelegate();

    /// <summary>
    /// placeMapElement adds each placed element's onGameStart here, and deleteElement and clearMap
    /// remove it, so playLevel reaches the elements currently registered.
    /// </summary>
    public SimpleDelegate gameStartEvent;
    public delegate void MapResizedDelegate(int w, int h);
    /// <summary>
    /// Called at the end of every resizeMap with the final width and height.
    /// </summary>
    public MapResizedDelegate mapResized;

    public MapTemplate mapTemplate
    {
        get { return LevelsManager.instance.current.template; }
    }

    public Vector2 cellSize = new Vector2(1, 1);
    public Vector2 startMapSize = new Vector2(10, 10);
    public TileSet tileSet;
    public GameObject cellPrefab;
    public MapElementsBarUI mapElementsUI;
    public GameObject cellsParent;
    public GameObject UI;
    public GameObject mapRightUI;
    public GameObject mapLeftUI;
    private Camera _camera;
    private Camera _cameraAux;
    private MapInfo playingMapInfo;

    /// <summary>
    /// clearMap destroys every entry except the first, which it keeps.
    /// </summary>
    private ArrayList baseMapPieces;
    /// <summary>
    /// Indexed [x, y]: dimension 0 is the width and dimension 1 is the height, both counted in
    /// cells.
    /// </summary>
    private MapCell[,] cells;

    /// <summary>
    /// Preview rotation in degrees, one of 0, 90, 180 or 270. rotate steps it, and
    /// setSelectedPrefab resets it to 0 for prefabs that do not rotate.
    /// </summary>
    private int rotation = 0;
    public bool isMobile = true;
    private int selectedElementIndex;
    private int selectedElementType;
    private MapCell currentCell;

    /// <summary>
    /// selectedPrefab is the palette choice, and selectedInstance is the live preview copy. That
    /// copy becomes the placed element when placement succeeds.
    /// </summary>
    private GameObject selectedPrefab;
    private GameObject selectedInstance;

    private bool playing;
    public GameObject defaultTerrain;
    /// <summary>
    /// Separator used by getFileName; Start switches it to a backslash on Windows.
    /// </summary>
    private char pathChar = '/';

    void Start()
    {
        popups = GetComponent<EditorPopups>();
        // Replaces any inspector value with the detected platform.
        isMobile = Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android;
        baseMapPieces = new ArrayList();

        _camera = GetComponent<Camera>();

        if (transform.FindChild("EditorCameraAux") != null)
            _cameraAux = transform.FindChild("EditorCameraAux").GetComponent<Camera>();

        if (cellsParent == null)
            cellsParent = GameObject.Find("cells");

        if (defaultTerrain == null)
            defaultTerrain = tileSet.mapElements[0].mapElements[0];

        selectedPrefab = defaultTerrain;
        // The preview exists before any cell is hovered; Update positions it once the raycast
        // finds a cell.
        selectedInstance = Instantiate(selectedPrefab);

        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
            pathChar = '\\';

        startUI();

        string filename = "demo";

        // A path is built only when loadFile is set, always for demo.map. If that file exists it
        // takes priority over the template.
        if (loadFile)
            filePath = Application.persistentDataPath  + "/" + filename + ".map";

        if (loadFile && filePath != null && System.IO.File.Exists(filePath))
        {
            OpenFile(filePath);
        }
        else
        {
            // Clearing first means a template or the default size is always applied to an empty
            // grid.
            this.clearMap();

            // A template whose width or height is not positive falls back to startMapSize.
            if (mapTemplate != null && mapTemplate.mapInfo.width > 0 && mapTemplate.mapInfo.height > 0)
            {
                this.loadMap(mapTemplate.mapInfo);
            }
            else
            {
                resizeMap((int)startMapSize.x, (int)startMapSize.y);
            }

        }

        // Play mode starts only after the map is built, so gameStartEvent already holds the placed
        // elements.
        if (startInPlayMode)
            playLevel();

    }

    private List<GameObject> mapElementBars;
    private int currentBarIndex;

    /// <summary>
    /// Builds one palette bar per tile set group, all hidden except the first. Does nothing when no
    /// bar template is assigned, which leaves mapElementBars null.
    /// </summary>
    private void startUI()
    {
        if (mapElementsUI == null)
            return;

        mapElementBars = new List<GameObject>();

        foreach (TileSet.MapElementsGroup mapElementGroup in tileSet.mapElements)
        {
            MapElementsBarUI bar = mapElementsUI;

            // The first group reuses the scene's existing bar, so clones are made only from the
            // second group onward.
            if (mapElementBars.Count > 0)
            {
                GameObject go = Instantiate(mapElementsUI.gameObject);
                bar = go.GetComponent<MapElementsBarUI>();
            }

            mapElementBars.Add(bar.gameObject);
            bar.setElements(mapElementGroup.mapElements);
            bar.makerMain = this;

            // Passing false keeps each clone's local layout the same as the template's under the
            // shared parent.
            bar.transform.SetParent(mapElementsUI.transform.parent, false);
            bar.gameObject.SetActive(false);
        }

        currentBarIndex = 0;
        mapElementBars[currentBarIndex].SetActive(true);

    }

    public void nextElementsBar()
    {
        // Wraps around: with 3 bars, moving next from index 2 returns to 0.
        int newIndex = currentBarIndex + 1;

        if (newIndex >= mapElementBars.Count)
            newIndex = 0;

        mapElementBars[currentBarIndex].SetActive(false);
        mapElementBars[newIndex].SetActive(true);
        currentBarIndex = newIndex;
    }

    public void prevElementsBar()
    {
        // Wraps around: with 3 bars, moving back from index 0 goes to 2.
        int newIndex = currentBarIndex - 1;

        if (newIndex < 0)
            newIndex = mapElementBars.Count - 1;

        mapElementBars[currentBarIndex].SetActive(false);
        mapElementBars[newIndex].SetActive(true);
        currentBarIndex = newIndex;
    }

    void Update()
    {
        RaycastHit hit;
        Ray ray = _camera.ScreenPointToRay(Input.mousePosition);

        if (selectedInstance != null)
        {
            // Only colliders on the editor's own layer are hit, so objects on other layers never
            // come between the cursor and the cells.
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << gameObject.layer))
            {
                if (hit.transform.tag == "cell")
                {
                    // On desktop the preview is always visible over a cell; on mobile it shows
                    // only while touching.
                    selectedInstance.SetActive(!isMobile || Input.GetMouseButton(0));
                    
                    currentCell = hit.transform.gameObject.GetComponent<MapCell>();

                    Vector2 centerPos = selectedInstance.GetComponent<MapElement>().centerPosition;

                    // centerPosition offsets a multi-cell element's visual from its anchor cell.
                    // The offset is rotated the same way placeMapElement does it, so (1, 0) at 90
                    // degrees becomes (0, -1).
                    if (centerPos != new Vector2(0, 0))
                    {                        
                        if (rotation == 90)
                        {
                            centerPos = new Vector2(-centerPos.y, -centerPos.x);
                        }
                        else if (rotation == 180)
                        {
                            centerPos = new Vector2(-centerPos.x, -centerPos.y);
                        }
                        else if (rotation == 270)
                        {
                            centerPos = new Vector2(centerPos.y, centerPos.x);
                        }
                    }

                    selectedInstance.transform.position = currentCell.transform.position + new Vector3(centerPos.x, centerPos.y, 0);

                    // Holding the button tries to place on every frame while dragging. On success
                    // the preview reference is dropped, so the placed object stays in the map, and
                    // a fresh preview is made. A failed placement, or the delete tool, keeps the
                    // same preview.
                    if (Input.GetMouseButton(0) && currentCell != null)
                    {
                        if (placeMapElement(selectedInstance, currentCell.x, currentCell.y, rotation))
                        {
                            selectedInstance = null;
                            setSelectedPrefab(selectedPrefab); // Recargamos el elemento elegido
                        }
                    }
                }
                else
                    selectedInstance.SetActive(false);
            }
            else
                selectedInstance.SetActive(false);
        }

        // Q or the right mouse button rotates the preview.
        if (Input.GetKeyDown(KeyCode.Q) || Input.GetMouseButtonDown(1))
        {
            rotate();
        }
    }
    
    /// <summary>
    /// A null prefab changes nothing. Otherwise the old preview is destroyed and replaced by a new
    /// instance. If a cell was hovered earlier, the preview snaps there using the unrotated offset
    /// until Update next repositions it.
    /// </summary>
    public void setSelectedPrefab(GameObject prefab)
    {
        if (prefab == null)
        {
            return;
        }

        //Borando element que estaba ahí antes
        if (selectedInstance != null) GameObject.Destroy(selectedInstance);

        if (!prefab.GetComponent<MapElement>().rotates)
            rotation = 0;

        //Instanciamos el mapElement seleccionado
        selectedPrefab = prefab;
        selectedInstance = Instantiate(selectedPrefab);

        //Seteamos que no tenga gravedad
        if(selectedInstance.GetComponent<Rigidbody>() != null) selectedInstance.GetComponent<Rigidbody>().isKinematic = true;

        if (currentCell != null)
        {
            selectedInstance.transform.position = currentCell.transform.position + new Vector3(selectedInstance.GetComponent<MapElement>().centerPosition.x, selectedInstance.GetComponent<MapElement>().centerPosition.y, 0);
            selectedInstance.transform.localEulerAngles = new Vector3(0, 0, rotation);
        }

        // On mobile the preview stays hidden until a touch shows it in Update.
        selectedInstance.SetActive(!isMobile);

    }

    public void addMap()
    {
        // Widens the grid by startMapSize.x columns and lays floor only in the new columns. For
        // example, width 10 with startMapSize.x 10 becomes 20 columns, with floor in columns 10 to
        // 19.
        resizeMap((int)(getWidth() + startMapSize.x), getHeight(), true);
    }

    public int getWidth()
    {
        if (cells == null)
            return 0;

        return cells.GetLength(0);
    }

    public int getHeight() 
    {
        if (cells == null)
            return 0;

        return cells.GetLength(1);
    }

    public void resizeMap(int newWidth, int newHeight)
    {
        resizeMap(newWidth, newHeight, false);
    }

    /// <summary>
    /// The grid only grows: requested sizes below the current ones are raised to match, so
    /// resizeMap(5, 5) on a 10x10 map stays 10x10. Existing cells keep their [x, y] slots, and only
    /// empty slots get a new cell at (i * cellSize.x, j * cellSize.y).
    /// </summary>
    public void resizeMap(int newWidth, int newHeight, bool addFloor)
    {
        if (cells == null)
            cells = new MapCell[0, 0];

        int w = getWidth();
        int h = getHeight();

        if (w > newWidth)
            newWidth = w;

        if (h > newHeight)
            newHeight = h;

        ResizeArray<MapCell>(ref cells, newWidth, newHeight);

        for (int i = 0; i < newWidth; i++)
        {
            for (int j = 0; j < newHeight; j++)
            {
                if (cells[i, j] == null)
                {
                    GameObject go = Instantiate(cellPrefab);
                    go.transform.position = new Vector3(i * cellSize.x, j * cellSize.y);
                    cells[i, j] = go.GetComponent<MapCell>();
                    cells[i, j].x = i;
                    cells[i, j].y = j;

                    if (cellsParent != null)
                        go.transform.parent = cellsParent.transform;

                    // Default terrain goes only on row 0, and only in cells created during this
                    // call.
                    if (addFloor && defaultTerrain != null && j == 0)
                    {
                        placeMapElement(Instantiate(defaultTerrain), i, j, 0);
                    }
                }
            }
        }

        w = getWidth();
        h = getHeight();

        if (mapResized != null)
            mapResized(w, h);

        if (mapRightUI)
        {
            // The right-side UI is moved to x equal to the width in cells.
            mapRightUI.transform.position = new Vector3(w, 0, 0);
        }
		
	}

    // rellena un array de un tamaño mayor
    private void ResizeArray<T>(ref T[,] original, int newCoNum, int newRoNum)
    {
        var newArray = new T[newCoNum, newRoNum];
        var columnCount = original.GetLength(1);
        var columns = original.GetUpperBound(0);
        for (var co = 0; co <= columns; co++)
           Array.Copy(original, co * columnCount, newArray, co * newRoNum, columnCount);
        original = newArray;
    }

    public MapCell getCell(int x, int y)
    {
        // Out-of-range coordinates return null instead of throwing, and placeMapElement treats a
        // null cell as blocked.
        if (x < 0 || y < 0 || x >= cells.GetLength(0) || y >= cells.GetLength(1))
        {
            return null;
        }

        return cells[x, y];
    }
    
    /// <summary>
    /// Negative sizes extend left or down from the anchor: width -3 at x 5 becomes width 3 starting
    /// at x 3, covering 3 to 5. Cells are listed column by column, with null for any cell outside
    /// the grid.
    /// </summary>
    public MapCell[] getCells(int x, int y, int width, int height)
    {
        if (width < 0)
        {
            width = -width;
            x -= width - 1;
        }

        if (height < 0)
        {
            height = -height;
            y -= height - 1;
        }

        MapCell[] ret = new MapCell[width * height];

        int index = 0;

        for (int w = 0; w < width; w++)
        {
            for (int h = 0; h < height; h++)
            {
                ret[index++] = getCell(x + w, y + h);
            }
        }
        return ret;
    }
    
    /// <summary>
    /// Looks up the prefab by id in the tile set. An unknown id is printed and returns null, and so
    /// does an element that does not fit.
    /// </summary>
    public MapElement addElement(string id, int x, int y, int rotation)
    {
        GameObject go = tileSet.getTilePrefab(id);

        if (go != null)
        {
            return placeMapElement(Instantiate(go), x, y, rotation);
        }
        else
        {
            print("no encontro el elemento: " + id);
        }
        return null;
    }

    /// <summary>
    /// Unhooks each element in the cell from gameStartEvent and from WarpsManager before the cell
    /// destroys them.
    /// </summary>
    public void deleteElement(int x, int y) 
    {
        MapCell cell = getCell(x, y);

        foreach (MapElement element in cell.getElements())
        {
            gameStartEvent -= element.onGameStart;

            if (element.getWarp())
            {
                GetComponent<WarpsManager>().onWarpRemoved(element.getWarp());
            }            
        }

        cell.removeElements();
    }

    /// <summary>
    /// Returns the placed element, or null. The delete tool never places anything; it clears the
    /// target cell instead, and the passed object is left as it is.
    /// </summary>
    public MapElement placeMapElement(GameObject mapElementGo, int x, int y, int rotation)
    {

        MapElement instanceElement = mapElementGo.GetComponent<MapElement>();

        // if is the delete tool
        if (instanceElement.deleteTool)
        {
            deleteElement(x, y);
            return null;
        }

        bool placed = true;

        // check if it will fit in
        Vector2 blocksSize = instanceElement.blocksSize;

        // Rotation turns the footprint into a signed size, so getCells grows it in the rotated
        // direction. For example, a 2x1 element at 90 degrees becomes (-1, -2), covering the
        // anchor cell and the one below it.
        if (blocksSize != new Vector2(1, 1))
        {
            if (rotation == 90)
            {
                blocksSize = new Vector2(-blocksSize.y, -blocksSize.x);
            }
            else if (rotation == 180)
            {
                blocksSize = new Vector2(-blocksSize.x, -blocksSize.y);
            }
            else if (rotation == 270)
            {
                blocksSize = new Vector2(blocksSize.y, blocksSize.x);
            }

        }

        MapCell[] cells = getCells(x, y, (int)blocksSize.x, (int)blocksSize.y);

        // Every covered cell must exist and have its matching slot free; a single failure rejects
        // the whole element.
        for (int i = 0; i < cells.Length; i++)
        {
            if (cells[i] == null || !cells[i].canPlace(instanceElement))
            {
                placed = false;
            }
        }

        if (placed)
        {
            // Reactivates the object, since a mobile preview can be hidden at the moment it is
            // placed.
            mapElementGo.SetActive(true);

            Vector2 centerPos = instanceElement.centerPosition;

            if (centerPos != new Vector2(0, 0))
            {
                if (rotation == 90)
                {
                    centerPos = new Vector2(-centerPos.y, -centerPos.x);
                }
                else if (rotation == 180)
                {
                    centerPos = new Vector2(-centerPos.x, -centerPos.y);
                }
                else if (rotation == 270)
                {
                    centerPos = new Vector2(centerPos.y, centerPos.x);
                }
            }

            // The world position comes from the grid coordinates plus the rotated offset, not from
            // the cell's own transform.
            instanceElement.transform.position = new Vector3(x * cellSize.x, y * cellSize.y, 0) + new Vector3( centerPos.x, centerPos.y, 0);

            if (instanceElement.rotates)
                instanceElement.transform.localEulerAngles = new Vector3(0, 0, rotation);



            instanceElement.x = x;
            instanceElement.y = y;

            // place it
            for (int i = 0; i < cells.Length; i++)
            {
                // The same element is stored in every cell it covers.
                cells[i].placeElement(instanceElement);
            }

            gameStartEvent += instanceElement.onGameStart;

            if (instanceElement.GetComponent<Rigidbody>() != null)
                instanceElement.GetComponent<Rigidbody>().isKinematic = true;


            // Warps are reported to the WarpsManager on this same object so it can track them.
            if (instanceElement.getWarp() != null)
                GetComponent<WarpsManager>().onWarpPlaced(instanceElement.getWarp());

            return instanceElement;
        }

        return null;
    }

    /// <summary>
    /// Reverses what playLevel hides, then rebuilds the map from the given info.
    /// </summary>
    public void startEditor(MapInfo mapInfo)
    {
        gameCamera.gameObject.SetActive(false);
        playing = false;

        UI.SetActive(true);
        gameObject.SetActive(true);
        cellsParent.SetActive(true);

        if (mapRightUI)
            mapRightUI.gameObject.SetActive(true);

        if (mapLeftUI)
            mapLeftUI.gameObject.SetActive(true);

        loadMap(mapInfo);

    }

    /// <summary>
    /// Warps are linked in a second pass, because an exit can appear later in the data than its
    /// entrance. Each warp's arg0 is its own key and arg1 is the key of its exit. Dictionary.Add
    /// throws on a repeated arg0, and a missing exit key throws on lookup.
    /// </summary>
    public void loadMap(MapInfo mapInfo)
    {
        this.clearMap();

        resizeMap(mapInfo.width, mapInfo.height);

        Dictionary<int, Warp> warps = new Dictionary<int, Warp>();
        Dictionary<int, int> warpsExitsIndexes = new Dictionary<int, int>();

        List<PuzzleWarp> puzzles = new List<PuzzleWarp>();

        foreach (MapInfo.MapElementInfo me in mapInfo.data)
        {
            MapElement mapElement = addElement(me.id, me.x, me.y, me.r);

            // Unknown ids and elements that do not fit are skipped.
            if (mapElement == null)
                continue;

            if (mapElement.getWarp() != null)
            {
                warps.Add(me.arg0, mapElement.getWarp());
                warpsExitsIndexes.Add(me.arg0, me.arg1);
            }

            if (mapElement.getPuzzle() != null)
            {
                puzzles.Add(mapElement.getPuzzle());
            }


        }

        foreach (int key in warps.Keys)
        {
            warps[key].exit = warps[warpsExitsIndexes[key]];
        }

        foreach (Warp w in warps.Values)
        {
            w.updateUI();
        }
        
        // Progress is loaded before the solved flags are read.
        LevelsManager.instance.loadProgress();
        bool[] solved = LevelsManager.instance.current.memories.waps;

        // Puzzles get ids in load order, and the solved flags are read by that same index, so the
        // array needs at least as many entries as there are puzzles.
        for (int i = 0; i < puzzles.Count; i++)
        {
            puzzles[i].id = i;
            if (solved[i]) GameObject.Destroy(puzzles[i].gameObject);
        }

    }

    public MapInfo getMapInfo()
    {
        return new MapInfo(getWidth(), getHeight(), cells);
    }

    /// <summary>
    /// Order matters: gameStartEvent runs while the elements are still registered, and only then
    /// are the editor objects hidden. Deactivating this GameObject also stops this component's
    /// Update.
    /// </summary>
    public void playLevel()
    {
        playing = true;

        if (gameStartEvent != null)
            gameStartEvent();

        if (UI != null)
            UI.SetActive(false);

        gameObject.SetActive(false);
        cellsParent.SetActive(false);

        if (mapRightUI)
            mapRightUI.gameObject.SetActive(false);
        
        if (mapLeftUI)
            mapLeftUI.gameObject.SetActive(false);

        // Reset editor Parameters
        setSelectedPrefab(tileSet.mapElements[0].mapElements[0]);
        if (selectedInstance != null)
            GameObject.Destroy(selectedInstance);

        gameCamera.gameObject.SetActive(true);

        // The snapshot feeds editLevel and is also written back to the template when one exists.
        playingMapInfo = this.getMapInfo();

        if (mapTemplate)
        {
            mapTemplate.mapInfo = playingMapInfo;
        }
    }

    public void editLevel()
    {
        startEditor(playingMapInfo); 
    }

    public void saveLevel(string name)
    {
        string file = name + ".map";
        // The file is name plus .map in the persistent data path; saveLevel and OpenLevel build
        // the same path.
        this.filePath = Application.persistentDataPath + "/" + file;

        SaveFile(filePath);
    }

    /// <summary>
    /// Unhooks and destroys every element and cell, then leaves an empty 0x0 grid so getWidth and
    /// getHeight return 0.
    /// </summary>
    public void clearMap()
    {
        // Destroy all cells
        if (cells != null)
        {
            foreach (MapCell cell in cells)
            {
                foreach (MapElement element in cell.getElements())
                {
                    gameStartEvent -= element.onGameStart;
                    if (element.getWarp())
                    {
                        GetComponent<WarpsManager>().onWarpRemoved(element.getWarp());
                    }
                    if (element.getPuzzle())
                    {
                        print("puzzle");
                    }
                    
                }
                
                cell.removeElements();

                GameObject.Destroy(cell.gameObject);
                
            }

            
        }

        cells = new MapCell[0, 0];

        // Removes from the end until a single piece is left.
        while (baseMapPieces.Count > 1)
        {
            GameObject.Destroy((GameObject)baseMapPieces[baseMapPieces.Count - 1]);
            baseMapPieces.Remove(baseMapPieces[baseMapPieces.Count - 1]);
        }
    }

    public void rotate()
    {
        if (selectedInstance != null && selectedInstance.GetComponent<MapElement>().rotates)
        {
            // Steps through 0, 270, 180, 90 and back to 0.
            this.rotation -= 90;
            if (this.rotation < 0)
                this.rotation = 270;

            selectedInstance.transform.localEulerAngles = new Vector3(0, 0, rotation);
        }
    }

    public void OpenLevel(string name)
    {
        string file = name + ".map";
        this.filePath = Application.persistentDataPath + "/" + file;
        OpenFile(filePath);
    }

    public void OpenFile()
    {
        OpenFile(filePath);
    }

    public void OpenFile(string pathToFile)
    {
        MapInfo info = new MapInfo();
        info.createFromCSVFile(pathToFile);

        // Remembering the path lets OpenFile() with no argument reopen the same file.
        filePath = pathToFile;

        loadMap(info);
    }

    public void showMenu()
    {
        popups.MenuUI.SetActive(true);

        // Disabling this component stops Update, so clicks on the menu do not place elements.
        enabled = false;
    }

    public void hideMenu()
    {
        popups.MenuUI.SetActive(false);
        popups.SavedUI.SetActive(false);
        popups.SaveMenuUI.SetActive(false);
        popups.SaveLoaderUI.SetActive(false);

        // Closes every popup and re-enables Update.
        enabled = true;
    }

    public void gotoLobby()
    {
        // Loads the first scene in the build list.
        SceneManager.LoadScene(0);
    }

    public void SaveFile(string pathToFile)
    {
        getMapInfo().saveToCSVFile(pathToFile);
    }

    private string getFileName(string path)
    {
        // Returns the text after the last pathChar. With no separator, LastIndexOf gives -1 and
        // the whole path is returned.
        int lastSlashIndex = path.LastIndexOf(pathChar);

        return path.Substring(lastSlashIndex + 1, path.Length - lastSlashIndex - 1);


    }

    public bool isPlaying()
    {
        return playing;
    }

    public MapCell getCellAt(Vector3 position)
    {
        // Adding half a cell before truncating rounds to the nearest cell: with cell width 1, x
        // 1.4 becomes 1.9 and maps to 1, while x 1.6 maps to 2.
        return getCell((int)((position.x + cellSize.x / 2) / cellSize.x), (int)((position.y + cellSize.y / 2) / cellSize.y));
    }

}
