/*
 * Each frame, builds a direction from the arrow keys. When mobile is set, it replaces that
 * direction with the active InControl device's direction. x and y expose the result, while run
 * reads the Shift keys directly.
 */
using UnityEngine;

public class PlayerInput : MonoBehaviour
{

	private Vector2 input;
	public bool mobile = true;

	public bool run {
		get{
			return Input.GetKey (KeyCode.LeftShift) || Input.GetKey (KeyCode.RightShift);
		}
	}

	public float x {
		get {
			return input.x;
		}
	}

	public float y {
		get {
			return input.y;
		}
	}

	// Use this for initialization
	void Start ()
	{

	}

	// Update is called once per frame
	void Update ()
	{
		input = new Vector2 ();
		if (Input.GetKey (KeyCode.LeftArrow)) {
			input += Vector2.left;
		}
		if (Input.GetKey (KeyCode.RightArrow)) {
			input += Vector2.right;
		}
		if (Input.GetKey (KeyCode.UpArrow)) {
			input += Vector2.up;
		}
		if (Input.GetKey (KeyCode.DownArrow)) {
			input += Vector2.down;
		}

		if (mobile) {

			//move mobile 
			InControl.InputDevice inputDevice = InControl.InputManager.ActiveDevice;
			// In mobile mode the arrow-key direction is discarded. Below magnitude 0.2 the input
			// is zeroed; above it, it is normalized, so (0.3, 0.4) becomes (0.6, 0.8).
			input = new Vector2 (inputDevice.Direction.X, inputDevice.Direction.Y);
			if (input.magnitude > 0.2) {
				input = input.normalized;
			} else {
				input = new Vector2 ();
			}
		} 


	}
}
