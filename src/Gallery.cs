/*
 * Steps through a grid of memory slots, five per level across five levels. Each slot is shown in a
 * MemoryPieceView, or, when locked, as a faded-in "unknown" image. Slot 0 is a level's initial
 * memory, and slot 4 is its ending memory, shown only once the level is completed. Slots 1 to 3
 * show memories[0..2] if that piece has been collected. nextMemory and prevMemory wrap around at
 * both ends and do nothing while the view is busy. Two coroutines fade the placeholder, and a
 * fade-in waits for any running fade-out.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

public class Gallery : MonoBehaviour {
    /// <summary>
    /// Both indices start at 0, so Start shows level 0's initial memory.
    /// </summary>
    int levelIndex;
    int memoryIndex;
    public Button next, prev;
    public Image unknown;

    public float transitionTime = 1.0f;

    /// <summary>
    /// True while HideUnknown runs; ShowUnknown waits on it before raising the alpha.
    /// </summary>
    bool hiding = false;

    public MemoryPieceView memoryView;

    // Use this for initialization
    void Start() {
        // Slot (0,0) has nothing before it, which matches the rule applied after each move.
        prev.interactable = false;
        showMemory(levelIndex, memoryIndex);
    }

    // Update is called once per frame
    void Update() {
    }

    public void nextMemory() {
        if (memoryView.bussy)
            return;

        // Wraps through the slots; for example, (2,4) becomes (3,0), and (4,4) becomes (0,0).
        memoryIndex++;
        if (memoryIndex > 4) {
            memoryIndex = 0;
            levelIndex++;
            if (levelIndex > 4)
            {
                levelIndex = 0;
                memoryIndex = 0;
            }
        }
        showMemory(levelIndex, memoryIndex);
        // Next is disabled on an uncompleted level's ending slot, so the player cannot move past
        // an unfinished level. Prev is disabled only at (0,0).
        next.interactable = !(!LevelsManager.instance.levels[levelIndex].completed && memoryIndex == 4);
        prev.interactable = !(levelIndex == 0 && memoryIndex == 0);
    }
    public void prevMemory() {
        if (memoryView.bussy)
            return;

        // Mirrors nextMemory: (3,0) becomes (2,4), and (0,0) wraps to (4,4).
        memoryIndex--;
        if (memoryIndex < 0) {
            memoryIndex = 4;
            levelIndex--;
            if (levelIndex < 0)
            {
                levelIndex = 4;
                memoryIndex = 4;
            }
        }
        showMemory(levelIndex, memoryIndex);
        next.interactable = !(!LevelsManager.instance.levels[levelIndex].completed && memoryIndex == 4);
        prev.interactable = !(levelIndex == 0 && memoryIndex == 0);
    }
    public void showMemory(PlayerMemory memory) {
        memoryView.clearAndShow(memory, transitionTime);
        StartCoroutine(HideUnknown());
    }

    public void showMemory(int levelIndex, int memoryIndex) {
        StartCoroutine(HideUnknown());
        print(levelIndex + " " + memoryIndex);
        if (memoryIndex == 0) {
            showMemory(LevelsManager.instance.levels[levelIndex].memories.initialMemory);
        } else {
            if (memoryIndex == 4) {
                if (LevelsManager.instance.levels[levelIndex].completed) {
                    showMemory(LevelsManager.instance.levels[levelIndex].memories.endingMemory);
                }
                else
                {
                    memoryView.clearView(transitionTime);
                    StartCoroutine(ShowUnknown());
                }
            }
            else
            {
                // Middle slots 1 to 3 map to memories indices 0 to 2, so slot 2 reads memories[1].
                if (LevelsManager.instance.levels[levelIndex].memories.memories[memoryIndex-1].hasPiece)
                {
                    showMemory(LevelsManager.instance.levels[levelIndex].memories.memories[memoryIndex - 1]);
                }
                else
                {
                    memoryView.clearView(transitionTime);
                    StartCoroutine(ShowUnknown());
                }
            }
        }
    }

    public IEnumerator ShowUnknown() {
        while (hiding)
        {
            yield return null;
        }
        float t = 0;
        // Raises the alpha over about 0.25 seconds; after 0.1 s it is 0.4. If the image is already
        // opaque the loop is skipped, and the line after it sets the alpha to exactly 1.
        while (t < 0.25f && unknown.color.a != 1.0f) {
            t += Time.deltaTime;
            unknown.color = new Color(1, 1, 1, t/0.25f);
            yield return null;
        }
        unknown.color = new Color(1, 1, 1, 1.0f);
        yield return null;
    }

    public IEnumerator HideUnknown()
    {
        hiding = true;
        float t = 0;
        // Same timing in reverse, using 1 - t/0.25, then forces the alpha to 0 before clearing
        // hiding.
        while (t < 0.25f && unknown.color.a != 0.0f)
        {
            t += Time.deltaTime;
            unknown.color = new Color(1, 1, 1, 1-t / 0.25f);
            yield return null;
        }
        unknown.color = new Color(1, 1, 1, 0.0f);
        hiding = false;
        yield return null;
    }
}
