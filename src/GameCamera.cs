using UnityEngine;

public class GameCamera : MonoBehaviour {

    public Transform target;
    public float lerpSpeed = 5;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        // Moves a fraction deltaTime*lerpSpeed of the remaining gap each frame, for example
        // 0.016*5 = 0.08. Lerp clamps the fraction at 1. The camera keeps its own z.
        transform.position = Vector3.Lerp(transform.position, new Vector3(target.position.x, target.position.y, transform.position.z), Time.deltaTime*lerpSpeed );
	}
}
