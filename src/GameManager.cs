/*
 * Runs a play session as a scene-wide singleton. It loads saved progress and subscribes to the
 * memory viewer and puzzle events. It then moves play between exploring, viewing memories, solving
 * puzzles, pausing and the end screens. startPuzzle records the warp and the current memory; a win
 * then adds a piece, and closing the puzzle shows that memory, saves progress and restores
 * control. When the viewer closes on a completed level, it first shows the ending memory once,
 * then switches the camera to the end screen, where Update sways it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake so other components can reach instance from their Start; a later GameManager
    /// replaces it.
    /// </summary>
    static GameManager _instance;
    public static GameManager instance {
        get
        {
            return _instance;
        }
    }

    public GameObject InControl;
    public GameObject canvas;

    public MemoryPieceView memoryViewer;
    public PuzzleGame puzzleGame;

    public GameObject nextLevelScreen;
    public GameObject ingameUi;

    public MelreNiaScreen pauseScreen;

    public GameObject menuLoader;

    PlayerMemoryCollection _level;
    
    /// <summary>
    /// Looked up from the current level on first access, then cached.
    /// </summary>
    public PlayerMemoryCollection level {
        get
        {
            if (_level == null)
                _level = LevelsManager.instance.current.memories;
            return _level;
        }
    }


    public GameObject gallery;

    PuzzleWarp puzzleWarp;

    PlayerMemory playingMemory;

    private void Awake()
    {
        _instance = this;
    }
    // Use this for initialization
    void Start () {
        // Progress is loaded before level is first accessed and initialized.
        LevelsManager.instance.loadProgress();
        level.initialize();

        endMemoryShowed = false;

        if (nextLevelScreen)
            nextLevelScreen.SetActive(false);
        
        // The viewer and the puzzle are both optional; without a puzzle, startPuzzle awards the
        // piece directly.
        if (memoryViewer) {
            memoryViewer.onShow += onMemoryViewShow;
            memoryViewer.onClose += onMemoryViewClose;
        }

        if (puzzleGame)
        {
            puzzleGame.onShow += onPuzzleShow;
            puzzleGame.onStart += onPuzzleStart;
            puzzleGame.onWin += onPuzzleWin;
            puzzleGame.onTimeOver += onPuzzleTimeOver;
            puzzleGame.onClose += onPuzzleClose;
        }

        if (memoryViewer)
        {
            showInitialMemory();
        }

        playGameMusic();
    }
    public void showInitialMemory() {
        memoryViewer.clearView();
        memoryViewer.showMemory(level.initialMemory, 1.0f);
    }
    public PlayerMemory getCurrentMemory()
    {
        return level.getCurrentMemory();
    }

    public void onMemoryViewShow (MemoryPieceView view)
    {
        InControl.SetActive(false);
    }

    bool endMemoryShowed = false;
    
    public Camera gameCamera;
    public GameObject endLevelScreen;
    public GameObject endGameScreen;
    public LayerMask layer;
    public void onMemoryViewClose(MemoryPieceView view)
    {
        InControl.SetActive(true);

        // A won puzzle's piece is taken from the warp only after its memory has been viewed and
        // closed. Clearing the reference stops it from being taken twice.
        if (puzzleWarp != null && puzzleWarp.win)
        {
            puzzleWarp.takePiece();
            puzzleWarp = null;
        }

        // On a completed level, the first close shows the ending memory, and closing that memory
        // leads to the end screen.
        if (level.completed) {
            if (!endMemoryShowed)
            {
                endMemoryShowed = true;
                memoryViewer.showMemory(level.endingMemory);
            }
            else {
                // Switches the camera to the end-screen layers and stops it following its target,
                // so Update can move it.
                gameCamera.cullingMask = layer;
                gameCamera.GetComponent<GameCamera>().enabled = false;
                canvas.SetActive(false);
                InControl.SetActive(false);
                onEndGameScreen = true;
                if (LevelsManager.instance.gameCompleted)
                {
                    endGameScreen.SetActive(true);
                } else {
                    endLevelScreen.SetActive(true);
                }
            }
        }
    }
    public Vector3 endGameScreenSpeed;
    bool onEndGameScreen = false;

    private void Update()
    {
        if (onEndGameScreen) {
            // Sways the camera each frame by a sine and cosine offset. The x and y of
            // endGameScreenSpeed are amplitudes and z is the rate; with z = 1, one cycle takes 2π
            // seconds.
            Vector3 ammount = new Vector3(Mathf.Sin(Time.time * endGameScreenSpeed.z) * endGameScreenSpeed.x, Mathf.Cos(Time.time * endGameScreenSpeed.z) * endGameScreenSpeed.y);

            gameCamera.transform.position += ammount;
        }
    }

    public void onEndGameClick()
    {
        exitToMainMenu();
    }
    /// <summary>
    /// Shows nextLevelScreen, then reloads the game scene.
    /// </summary>
    public void onEndLevelClick()
    {
        nextLevelScreen.SetActive(true);
        SceneManager.LoadScene("game");
    }

    public void startPuzzle(PuzzleWarp warp)
    {
        ingameUi.SetActive(false);
        InControl.SetActive(false);
        puzzleWarp = warp;

        // Stored now so the win and close callbacks add to and show the same memory.
        playingMemory = getCurrentMemory();

        if (puzzleGame)
        {
            puzzleGame.startPuzzle();
            playPuzzleMusic();
        }
        else
        {
            // Without a puzzle game, the piece is added and taken at once, and no memory view
            // opens.
            playingMemory.addPiece();


            puzzleWarp.takePiece();
            puzzleWarp = null;
        }
    }

    void playGameMusic() {
        // Switches only when another track is playing, so repeated calls don't restart the game
        // music.
        if (BackgroundMusic.instance.current != BackgroundMusic.instance.gameBG)
            BackgroundMusic.instance.play(BackgroundMusic.instance.gameBG);
    }

    void playPuzzleMusic()
    {
        // Cross-fades to the puzzle track at the current volume.
        if (BackgroundMusic.instance.current != BackgroundMusic.instance.puzzleBG)
            BackgroundMusic.instance.CrossFade(BackgroundMusic.instance.puzzleBG, BackgroundMusic.instance.volume, 5);
    }

    public void onPuzzleShow(PuzzleGame view)
    {
        InControl.SetActive(false);
    }
    public void onPuzzleStart(PuzzleGame view)
    {
        playPuzzleMusic();
    }
    public void onPuzzleWin(PuzzleGame view)
    {
        if (puzzleWarp != null)
            puzzleWarp.winPuzzle();

        // Marks this warp's id in the level's waps table. It then adds a piece to the memory
        // recorded in startPuzzle, and the view displays that piece.
        level.waps[puzzleWarp.id] = true;
        PlayerMemoryPiece piece = playingMemory.addPiece();

        view.setUnlockedPiece(piece);
        playGameMusic();
        
    }
    public void onPuzzleTimeOver(PuzzleGame view)
    {
        playGameMusic();
    }
    public void onPuzzleClose(PuzzleGame view)
    {
        ingameUi.SetActive(true);
        InControl.SetActive(true);

        // Only a completed puzzle shows its memory, whose close handler then takes the warp piece.
        // Progress is saved either way.
        if (view.puzzleCompleted)
        {
            memoryViewer.showMemory(playingMemory, 1.0f);
        }

        LevelsManager.instance.saveProgress();
        playGameMusic();
    }

    public PlayerMemory[] getMemories()
    {
        return level.getMemories();
    }

    public void pauseGame() {
        ingameUi.SetActive(false);
        pauseScreen.setVisible(true);
        InControl.SetActive(false);
    }

    public void continueGame() {

        ingameUi.SetActive(true);
        InControl.SetActive(true);
        pauseScreen.setVisible(false);
    }

    /// <summary>
    /// The gallery replaces the pause screen, and hideGallery brings the pause screen back; input
    /// stays off from pauseGame.
    /// </summary>
    public void showGallery() {
        pauseScreen.setVisible(false);
        gallery.SetActive(true);
    }
    public void hideGallery() {
        pauseScreen.setVisible(true);
        gallery.SetActive(false);
    }
    public void exitToMainMenu() {
        // Progress is saved before the menu scene loads.
        LevelsManager.instance.saveProgress();
        pauseScreen.setVisible(false);
        menuLoader.SetActive(true);
        SceneManager.LoadScene("menu");
    }
}
