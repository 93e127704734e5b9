using UnityEngine;

public class MapTemplate : MonoBehaviour
{
	public MapInfo mapInfo;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
