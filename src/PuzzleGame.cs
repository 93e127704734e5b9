/*
 * Wraps one puzzle session around PuzzleGameplay. startPuzzle hides the unlocked-memory panels,
 * fires onShow and then onStart, and starts the gameplay. The win and lose callbacks hooked up in
 * Start lead either to the unlocked-piece view or to closing. setUnlockedPiece has to be called
 * before a win for the MemoryPieceView to show that piece's memory.
 */
using UnityEngine;
using UnityEngine.UI;

public class PuzzleGame : MonoBehaviour
{
    public delegate void PuzzleGameDelegate(PuzzleGame puzzle);
    public PuzzleGameDelegate onShow;
    public PuzzleGameDelegate onStart;
    public PuzzleGameDelegate onWin;
    public PuzzleGameDelegate onTimeOver;
    public PuzzleGameDelegate onClose;
    
    public GameObject unlockedMemoryCanvas;
    public GameObject unlockedMemoryWorld;
    public Image unlockedMemoryImage;

    [HideInInspector]
    public bool puzzleCompleted;

    private MemoryPieceView pieceView;
    PlayerMemoryPiece unlockedMemoryPiece;
    

    void Start()
    {
        GetComponent<PuzzleGameplay>().OnWin += new PuzzleGameplay.Win(win);
        GetComponent<PuzzleGameplay>().OnLose += new PuzzleGameplay.Lose(lose);
        
        // The view is used only if the image's first child has a MemoryPieceView; otherwise
        // pieceView stays null and showunlockedPiece skips the memory display.
        if (unlockedMemoryImage.transform.childCount > 0 && unlockedMemoryImage.transform.GetChild(0).GetComponent<MemoryPieceView>())
        {
            pieceView = unlockedMemoryImage.transform.GetChild(0).GetComponent<MemoryPieceView>();
        }
    }

    void Update()
    {
       
    }

    public void startPuzzle()
    {
        // Resetting the flag here stops a win from an earlier session from carrying over.
        puzzleCompleted = false;
        gameObject.SetActive(true);
        unlockedMemoryCanvas.SetActive(false);
        unlockedMemoryWorld.SetActive(false);
        unlockedMemoryImage.gameObject.SetActive(false);

        if (onShow != null)
            onShow(this);

        if (onStart != null)
            onStart(this);
        GetComponent<PuzzleGameplay>().startGame();
    }

    public void win()
    {
        // Set before onWin fires, so listeners already read puzzleCompleted as true.
        puzzleCompleted = true;

        // Disparar evento
		if (onWin != null)
            onWin(this);

        showunlockedPiece();
    }

    public void lose()
    {
        if (onTimeOver != null)
            onTimeOver(this);
        // A timeout fires onTimeOver and then close, so onClose follows as well.
        close();
    }

    

    public void showunlockedPiece()
    {
        unlockedMemoryCanvas.SetActive(true);
        unlockedMemoryWorld.SetActive(true);
        unlockedMemoryImage.gameObject.SetActive(true);
        if (pieceView != null && unlockedMemoryPiece != null)
            pieceView.showMemory(unlockedMemoryPiece.memory);
        // This puzzle object is switched off while the unlocked piece stays visible; unlike close,
        // this path does not fire onClose.
        gameObject.SetActive(false);
    }



    public void close()
    {
        // unlockedMemoryImage is left as it is here; startPuzzle hides it on the next start.
        unlockedMemoryCanvas.SetActive(false);
        unlockedMemoryWorld.SetActive(false);
        gameObject.SetActive(false);

        if (onClose != null)
            onClose(this);
    }

    public void setUnlockedPiece(PlayerMemoryPiece unlockedMemoryPiece)
    {
        this.unlockedMemoryPiece = unlockedMemoryPiece;
    }
}
