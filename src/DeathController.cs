using UnityEngine;

/// <summary>
/// The collision handler has an empty body, so collisions here have no effect.
/// </summary>
public class DeathController : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnCollisionEnter2D (Collision2D collision) {
    }
}
