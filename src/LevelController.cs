using UnityEngine;

/// <summary>
/// Holds the level's edge transforms and an offset for other components to read.
/// </summary>
public class LevelController : MonoBehaviour {

    public Transform topEdge;
    public Transform bottomEdge;

	public float levelOffset;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
