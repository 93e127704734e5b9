using UnityEngine;
using UnityEngine.UI;

public class PuzzleUI : MonoBehaviour
{
    public Text timerLabel;
    private PuzzleGameplay game;

    // Use this for initialization
    void Start()
    {
        game = GetComponent<PuzzleGameplay>();
    }

    // Update is called once per frame
    void Update()
    {
        timerLabel.text = "" + (int)game.currentTime;
    }
}
