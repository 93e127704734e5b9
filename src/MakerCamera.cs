/*
 * Pans this object on the X/Y plane from four held-direction flags. Paired public methods set a
 * flag on press and clear it on release. Each frame Update sums the active directions on the
 * enabled axes, moves along them, then clamps the position inside the min/max box.
 */
using UnityEngine;

public class MakerCamera : MonoBehaviour 
{
		public float movementSpeed = 5f;
        public bool moveX = true;
        public float minx = 0f;
        public float maxx = 333f;
        public bool moveY = false;
        public float miny = 0f;
        public float maxy = 333f;
		/// <summary>
		/// The flags persist between frames, so movement keeps going until the matching Up method
		/// clears the flag.
		/// </summary>
		public bool right = false;
		public bool left = false;
		public bool up = false;
		public bool down = false;
        private Camera cam;
        private MakerMain maker;
	
		// Use this for initialization
		void Start () 
	    {
	        cam = GetComponent<Camera>();
            maker = GetComponent<MakerMain>(); 
	    }
	
	    void Update () 
	    {
	        // Opposite flags cancel: up and down together sum to zero, and a zero vector stays
	        // zero when normalized, so the camera holds still.
	        Vector3 dir = new Vector3();

	        if (moveY)
	        {
                if (up)
                    dir += Vector3.up;

                if (down)
                    dir += Vector3.down;
	        }

	        if (moveX)
	        {
	            if (left)
	                dir += Vector3.left;

	            if (right)
	                dir += Vector3.right;
	        }

			// Normalizing keeps diagonal moves at the same speed as straight ones, and holding
			// LeftShift multiplies by 5. For example, speed 5 at 0.02 s per frame moves 0.1 units,
			// or 0.5 with shift.
			transform.position += dir.normalized * Time.deltaTime * movementSpeed * (Input.GetKey(KeyCode.LeftShift)?5:1);

            // Boundaries

	        if (transform.position.x < minx)
	        {
                transform.position = new Vector3(minx, transform.position.y, transform.position.z);
	        }

	        if (transform.position.x > maxx)
	        {
                transform.position = new Vector3(maxx, transform.position.y, transform.position.z);
	        }

	        if (transform.position.y < miny)
	        {
	            transform.position = new Vector3(transform.position.x, miny, transform.position.z);
	        }

	        if (transform.position.y > maxy)
	        {
                transform.position = new Vector3(transform.position.x, maxy, transform.position.z);
	        }    
	    }

		public void movementRigthDown(){
			right = true;
		}
		
		public void movementRigthUp(){
			right = false;
		}
		
		public void movementLeftDown(){
			left = true;
		}
		
		public void movementLeftUp(){
			left = false;
		}
		
		public void movementUpDown(){
			up = true;
		}
		
		public  void movementUpUp(){
			up = false;
		}
		
		public void movementDownDown(){
			down = true;
		}
		
		public void movementDownUp(){
			down = false;
		}
}
