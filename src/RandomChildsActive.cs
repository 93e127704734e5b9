/*
 * Randomly activates some children at start. All children are first deactivated; then the first
 * ChildsChance entry whose roll passes turns each child on with probability childchance, up to
 * childmax children.
 */
using UnityEngine;

public class RandomChildsActive : MonoBehaviour {

    [System.Serializable]
    public class ChildsChance {
        public float chance;
        public float childchance;
        public int childmax;
    }
    public ChildsChance[] activeChildChances;

	// Use this for initialization
	void Start () {

        foreach (Transform child in transform) {
            child.gameObject.SetActive(false);
        }

        foreach (ChildsChance c in activeChildChances) {
            // Entries are tried in order, and at most one applies because of the break below. For
            // example, with chances 0.3 then 1, the first entry applies 30% of the time and the
            // second 70%.
            if (Random.value < c.chance)
            {
                int count = 0;
                foreach (Transform child in transform)
                {
                    if (Random.value < c.childchance)
                    {
                        child.gameObject.SetActive(true);
                        count++;
                    }


                    // This is checked after each child, so with childmax 0 or less the loop stops
                    // after the first child, which may still have been activated.
                    if (count >= c.childmax)
                        break;
                }

                break;
            }

        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
