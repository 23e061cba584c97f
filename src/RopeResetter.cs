using UnityEngine;

/// <summary>
/// Puts this transform back to its initial local pose whenever the game continues.
/// </summary>
public class RopeResetter : MonoBehaviour {

    Vector3 pos;
    Quaternion rot;

    private void Awake()
    {
        // Taken in Awake, before any physics has moved the transform.
        pos = transform.localPosition;
        rot = transform.localRotation;
    }

    // Use this for initialization
    void Start () {
        GameManager.instance.OnContinue.AddListener(ResetLocals);
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    void ResetLocals(){
        transform.localPosition = pos;
        transform.localRotation = rot;
    }
}
