using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Copy has an empty body, so calling it does nothing.
/// </summary>
public class CopyPaster : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void Copy () {
    }
}
