/*
 * A UI square that reports pointer enter and exit through OnSelected and OnDeselected and shows
 * one of its sprites by index. It can also be taken out of both UI raycasts and 2D physics. The
 * grid and the pieces subscribe to these callbacks to track which cell is under the pointer.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PuzzleCell : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public delegate void CellDelegate(PuzzleCell cell);
    public CellDelegate OnSelected;
    public CellDelegate OnDeselected;

    public Sprite[] sprites;

    public Vector2 position
    {
        // Drops z from the world position, giving the point the gameplay's 2D raycasts test
        // against.
        get { return transform.position; }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void setColor(int colorIndex)
    {
        // colorIndex must be a valid index into sprites.
        GetComponent<Image>().sprite = sprites[colorIndex];
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (OnSelected!=null)
            OnSelected(this);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (OnDeselected != null)
            OnDeselected(this);
    }

    /// <summary>
    /// Switching both the Image raycast target and the BoxCollider2D stops the cell from receiving
    /// pointer events and from being hit by Physics2D raycasts.
    /// </summary>
    public void setTouchable(bool touchable)
    {
        GetComponent<Image>().raycastTarget = touchable;
        GetComponent<BoxCollider2D>().enabled = touchable;
    }
}
