/*
 * Moves the player across map tiles each frame, but only while the editor is in play mode. On a
 * flat tile (no center child) the player moves along x or y, depending on the tile's z rotation.
 * On a curved tile the player is parented to the tile's center through MapTile.OnPlayerEnters, and
 * moving rotates that center. Convex and concave tiles use opposite input signs and their own
 * speed factors. A move is applied only while the animator is in a "walk"-tagged state, and it is
 * undone if the new position has no cell or terrain. UpdateAnimation then either triggers a turn
 * or sets the walk flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour
{
	public MakerMain editor;
	private Animator animator;
	private PlayerInput input;
	private MapTile currentTile;
	private Vector3 startingPosition;
	public float speed=1;
	/// <summary>
	/// The angular speed in degrees per second equals factor × currentSpeed. For example, convex at
	/// speed 1 gives 15°/s, or 45°/s when running.
	/// </summary>
	public float convexAngularSpeedfactor=15;
	public float concaveAngularSpeedfactor=27;
	/// <summary>
	/// Holds the committed facing and walking state. Update works on local copies and only
	/// UpdateAnimation writes these fields.
	/// </summary>
	private bool facingLeft = false;
	private bool walking = false;
	public Sprite[] sprites;


	private float turnTime=0 ;
	/// <summary>
	/// The minimum number of seconds between two turn triggers.
	/// </summary>
	private float turnDelay = 0.1f;

	// Use this for initialization
	void Start ()
	{
		input=GetComponent<PlayerInput>();
		animator = GetComponentInChildren<Animator> ();
		startingPosition = transform.position;
		StartCoroutine (idleSelect ());
	}

	void OnMouseUpAsButton ()
	{
	}

	IEnumerator idleSelect ()
	{
		// Once a second, idleRandom is set to a random value in [0, 1] for the animator to choose
		// idle variants.
		while (true) {
			animator.SetFloat ("idleRandom", UnityEngine.Random.value);
			yield return new WaitForSeconds (1);
		}
	}


	bool inMovingAnimation(){
		return animator.GetCurrentAnimatorStateInfo (0).IsTag ("walk");
	}

	bool inTurnAnimation(){
		return animator.GetCurrentAnimatorStateInfo (0).IsTag ("turn");
	}

	// Update is called once per frame
	void Update ()
	{





		if(!editor.isPlaying()){
			return;
		}
		bool facingLeft = this.facingLeft;
		bool walking = this.walking;
		MapCell cell = editor.getCellAt (transform.position);
		if (cell == null) {
			print ("ERROS, player cell == null");
			return;
		}

		if (cell.getTerrain () == null) {
			print ("ERROS, player cell.getTerrain() == null");
			return;
		}

		MapTile tile = cell.getTerrain ();
		// OnPlayerEnters runs only when the tile under the player changes. It either parents the
		// player to the tile center, or detaches the player and copies the tile rotation.
		if (tile != currentTile) {
			currentTile = tile;
			tile.OnPlayerEnters (this);
		}
		// Holding Shift triples speed for both linear and angular movement.
		float currentSpeed = speed*(input.run?3:1);
		if (tile.center == null) {
			Vector3 move = new Vector3 ();
			// Only exact z angles of 0, 90, 180 or 270 move the player. Input beyond the 0.2 dead
			// zone becomes a step of ±1.
			if (tile.transform.eulerAngles.z == 0 || tile.transform.eulerAngles.z==180) {
				float x = 0;
				if (input.x > 0.2f) {
					x = +1;
				}
				else if (input.x < -0.2f) {
					x = -1;
				}
				move = new Vector3 (x, 0) * Time.deltaTime * currentSpeed;
				// Facing flips with the tile's orientation. On a tile at 0°, right input sets
				// facingLeft true; on a tile at 180°, left input does.
				if (tile.transform.eulerAngles.z == 0) {
					if (x != 0) {
						facingLeft = x > 0;
					}
				} else {
					if (x != 0) {
						facingLeft = x < 0;
					}
				}
			}
			if ((tile.transform.eulerAngles.z == 90 || tile.transform.eulerAngles.z == 270)) {
				float y = 0;
				if (input.y > 0.2f) {
					y = +1;
				} else if (input.y < -0.2f) {
					y = -1;
				}
				move = new Vector3 (0, y) * Time.deltaTime * currentSpeed;
				if (tile.transform.eulerAngles.z == 90) {
					if (y != 0) {
						facingLeft = y > 0;
					}
				} else {
					if (y != 0) {
						facingLeft = y < 0;
					}
				}
			}
			Vector3 next = transform.position + move;
			MapCell nextCell = editor.getCellAt (next);
			// The target cell is checked before moving. The position advances only during the walk
			// animation, while walking still reflects the intended move so the animator can enter
			// that state.
			if (nextCell == null || nextCell.getTerrain () == null) {
				move = new Vector3 ();
			} else if(inMovingAnimation()){
				transform.position = next;
			}
			walking = move.magnitude > 0;
		} 

		// The two input axes are combined according to the tile's rotation and reduced to a sign.
		// For example, a concave tile at 90° with x = 1 and y = 0 gives rotation +1, turning the
		// center toward positive z.
		if (tile.center != null && !tile.convex) {
			float rotation = 0;
			if (tile.transform.eulerAngles.z == 0) {
				rotation += input.x;
				rotation -= input.y;
			}
			if (tile.transform.eulerAngles.z == 90) {
				rotation += input.x;
				rotation += input.y;
			}
			if (tile.transform.eulerAngles.z == 180) {
				rotation -= input.x;
				rotation += input.y;
			}
			if (tile.transform.eulerAngles.z == 270) {
				rotation -= input.x;
				rotation -= input.y;
			}
			if (rotation > 0) {
				rotation = 1;
			}
			if (rotation < 0) {
				rotation = -1;
			}
			Vector3 rotBackup = tile.center.eulerAngles;
			if(inMovingAnimation()){
				tile.center.eulerAngles += new Vector3 (0, 0, rotation * Time.deltaTime * concaveAngularSpeedfactor*currentSpeed); 
			}
			// The player is a child of center, so its position after rotating is rechecked. If
			// that position leaves the map, the center's rotation is restored.
			MapCell cellNext = editor.getCellAt(transform.position);
			if(cellNext == null || cellNext.getTerrain()==null){
				rotation = 0;
				tile.center.eulerAngles = rotBackup;
			}


			walking = rotation != 0;
			if (walking) {
				facingLeft = rotation >= 0;
			}
		}

		if (tile.center != null && tile.convex) {
			float rotation = 0;
			if (tile.transform.eulerAngles.z == 0) {
				rotation -= input.x;
				rotation += input.y;
			}
			if (tile.transform.eulerAngles.z == 90) {
				rotation -= input.x;
				rotation -= input.y;
			}
			if (tile.transform.eulerAngles.z == 180) {
				rotation += input.x;
				rotation -= input.y;
			}
			if (tile.transform.eulerAngles.z == 270) {
				rotation += input.x;
				rotation += input.y;
			}
			if (rotation > 0) {
				rotation = 1;
			}
			if (rotation < 0) {
				rotation = -1;
			}
			Vector3 rotBackup = tile.center.eulerAngles;
			if(inMovingAnimation()){
				tile.center.eulerAngles += new Vector3 (0, 0, rotation * Time.deltaTime * convexAngularSpeedfactor*currentSpeed); 
			}
			MapCell cellNext = editor.getCellAt(transform.position);
			if(cellNext == null || cellNext.getTerrain()==null){
				rotation = 0;
				tile.center.eulerAngles = rotBackup;
			}
			walking = rotation != 0;
			if (walking) {
				// Convex tiles map facing with the opposite sign from concave tiles.
				facingLeft = rotation <=0;
			}
		}

		UpdateAnimation (facingLeft, walking);
	}

	void UpdateAnimation (bool facingLeft, bool walking)
	{

		// A facing change takes priority when the turn delay has passed and no turn animation is
		// playing: it triggers the turn and mirrors the sprite through its x scale. If the delay
		// has not passed, the change is not committed and is retried next frame, and the walk flag
		// is updated instead.
		if (facingLeft != this.facingLeft && Time.time > turnTime + turnDelay && !inTurnAnimation()) {
			turnTime = Time.time;
			animator.SetTrigger ("turn");
			if (!facingLeft) {
				animator.transform.localScale = new Vector3 (1, 1, 1);
			} else {
				animator.transform.localScale = new Vector3 (-1, 1, 1);
			}
			this.facingLeft = facingLeft;
		} else {
			this.walking = walking;
			animator.SetBool ("walk", walking);
		}
	}


}
