/*
 * Shows a PlayerMemory in a UI panel, fading it in and out with coroutines over a caller-given
 * time. A completed memory shows its full image and message over a text background. An incomplete
 * one shows only the obtained piece images in their slots. onShow fires when showing starts and
 * onClose fires when a click closes the panel. bussy is true while a show or clear coroutine runs.
 * clearAndShow runs a fade-out and then a fade-in, each taking half the given time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MemoryPieceView : MonoBehaviour
{
	public delegate void MemoryPieceViewDelegate(MemoryPieceView view);
	public MemoryPieceViewDelegate onShow;
	public MemoryPieceViewDelegate onClose;
	public MemoryPieceViewDelegate onTransitionEnds;

	public Image PiecesBg;
	public Image fullView;
	public Image[] piecesView;
	public Text text;

	private bool _bussy;

	/// <summary>
	/// Decremented each frame in Update. Both show methods reset it to 1, so clicks in the first
	/// second after showing are ignored.
	/// </summary>
	private float canCloseTimer = 1;
	public bool bussy{
		get{
			return _bussy;
		}
	}
	void Start ()
	{
	}

	void Update ()
	{
		canCloseTimer -= Time.deltaTime;
	}

	public void onClick ()
	{
		// Closing only deactivates the object and notifies onClose. It does not run the fade-out
		// coroutine.
		if (canCloseTimer < 0) {
			gameObject.SetActive (false);
			if (onClose != null) {
				onClose (this);
			}
		}
	}

	public void clearView ()
	{
		clearView (0);

	}

	/// <summary>
	/// A time of 0 skips the fade loop and hides every part immediately.
	/// </summary>
	public void clearView (float time)
	{
		gameObject.SetActive (true);
		StartCoroutine (clearViewCorotine (time));

	}

	internal void showMemory (PlayerMemory memory)
	{
		showMemory (memory, 0);

	}

	internal void showMemory (PlayerMemory memory, float time)
	{
	
		gameObject.SetActive (true);
		canCloseTimer = 1;

		if (onShow != null) {
			onShow (this);
		}
		StartCoroutine (ShowMemoryCorotine (memory, time));
			
	}

	public void clearAndShow (PlayerMemory memory, float time)
	{
		gameObject.SetActive (true);
		canCloseTimer = 1;

		if (onShow != null) {
			onShow (this);
		}
		StartCoroutine (ClearAndShowMemoryCorotine (memory, time));
	}

	private Image getTextBG(){
		// The text background is the Image on the text's parent object. The incomplete branch
		// hides that same parent.
		return text.transform.parent.gameObject.GetComponent<Image>();
	}

	IEnumerator ShowMemoryCorotine (PlayerMemory memory, float time)
	{
		_bussy = true;
		float t = 0;
		if (memory.completed) {
			PiecesBg.gameObject.SetActive (false);
			fullView.gameObject.SetActive (true);
			fullView.sprite = memory.image;
			foreach (Image image in piecesView) {
				image.gameObject.SetActive (false);
			}
			Image textBg = getTextBG();
			// The background fades only up to 0.66 alpha, so it stays partly transparent while the
			// image and text reach full alpha.
			float targetTextBgAlpha = 0.66f;
			textBg.gameObject.SetActive (true);
			text.text = memory.message;

			if (time > 0) {
				fullView.color = new Color (1, 1, 1, 0);
				// Alpha follows t / time. For example, with time 2, after 1 second alpha is 0.5.
				// Mathf.Lerp clamps, so a last frame that overshoots time still gives 1. The
				// assignments after the loop set the final values even when time is 0.
				while (t < time) {
					t += Time.deltaTime;
					fullView.color = new Color (1, 1, 1, Mathf.Lerp (0, 1, t / time));
					textBg.color = new Color (textBg.color.r, textBg.color.g, textBg.color.b, Mathf.Lerp (0, targetTextBgAlpha, t / time));
					text.color = new Color (1, 1, 1, Mathf.Lerp (0, 1, t / time));
					yield return null;
				}
			}
			fullView.color = new Color (1, 1, 1, 1);
			text.color = new Color (1, 1, 1, 1);
			textBg.color = new Color (textBg.color.r, textBg.color.g, textBg.color.b, targetTextBgAlpha);

		} else {
			fullView.gameObject.SetActive (false);
			text.transform.parent.gameObject.SetActive (false);//hide bg and a text
			PiecesBg.gameObject.SetActive (true);
			// Slot i is shown only if the memory has a piece i that is obtained. Slots beyond
			// memory.pieces.Length are hidden.
			for (int i = 0; i < piecesView.Length; i++) {
				if (i < memory.pieces.Length) {
					if (memory.pieces [i].obtained) {
						piecesView [i].gameObject.SetActive (true);
						piecesView [i].sprite = memory.pieces [i].image;
						// PiecesBg stays active only when no piece is obtained. Once it is
						// deactivated here, the color changes below do not make it visible.
						PiecesBg.gameObject.SetActive (false);
					} else {
						piecesView [i].gameObject.SetActive (false);
					}
				} else {
					piecesView [i].gameObject.SetActive (false);
				}
			}
			if (time > 0) {
				PiecesBg.color = new Color (1, 1, 1, 0);
				while (t < time) {
					t += Time.deltaTime;
					foreach (Image image in piecesView) {
						// Only the pieces activated above are faded. Hidden slots keep their old
						// color.
						if (image.gameObject.activeInHierarchy) {
							image.color = new Color (1, 1, 1, Mathf.Lerp (0, 1, t / time));
						}
					}
					PiecesBg.color = new Color (1, 1, 1, Mathf.Lerp (0, 1, t / time));
						
					yield return null;
				}
			}
			foreach (Image image in piecesView) {
				if (image.gameObject.activeInHierarchy) {
					image.color = new Color (1, 1, 1, 1);
				}
			}
			PiecesBg.color = new Color (1, 1, 1, 1);

			yield return null;
		}
		_bussy = false;
		yield return null;
	}

	IEnumerator clearViewCorotine (float time)
	{
		_bussy = true;
		float t = 0;
		Image textBg = getTextBG();
		if (time > 0) {
			while (t < time) {
				t += Time.deltaTime;

				fullView.color = new Color (1, 1, 1, Mathf.Lerp (1, 0, t / time));
				PiecesBg.color = new Color (1, 1, 1, Mathf.Lerp (1, 0, t / time));
				foreach (Image image in piecesView) {
					image.color = new Color (1, 1, 1, Mathf.Lerp (1, 0, t / time));
				}

				// The text background fades from 0.66, matching the alpha the show coroutine
				// leaves it at.
				textBg.color = new Color (textBg.color.r, textBg.color.g, textBg.color.b, Mathf.Lerp (0.66f, 0, t / time));
				text.color = new Color (1, 1, 1, Mathf.Lerp (1, 0, t / time));
				yield return null;
			}
		}
		// Everything is deactivated after the fade, so a later show must reactivate the parts it
		// needs, which ShowMemoryCorotine does per branch.
		PiecesBg.gameObject.SetActive (false);
		fullView.gameObject.SetActive (false);
		foreach (Image image in piecesView) {
			image.gameObject.SetActive (false);
		}
		textBg.gameObject.SetActive (false);

		_bussy = false;
		yield return null;
	}

	IEnumerator ClearAndShowMemoryCorotine (PlayerMemory memory, float time)
	{


		// Each yield waits for the nested coroutine to finish. For example, time 1 gives a 0.5 s
		// fade-out followed by a 0.5 s fade-in.
		yield return StartCoroutine (clearViewCorotine (time / 2));
		yield return StartCoroutine (ShowMemoryCorotine (memory, time / 2));
		yield return null;
	}


}
