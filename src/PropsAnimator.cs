using UnityEngine;

/// <summary>
/// Bobs the object up and down around its start point.
/// </summary>
public class PropsAnimator : MonoBehaviour {

    public float ample;
    public float frequency;

    [SerializeField]
    float phase;

    Vector3 initPoint;

    // Use this for initialization
    void Start () {
        // Starting at π/2 puts the first frame at the top of the swing.
        phase = Mathf.PI/2;
        initPoint = transform.position;
    }
	
	// Update is called once per frame
	void Update () {
        // Unscaled time keeps it moving while the game is paused through timeScale.
        phase += Time.unscaledDeltaTime * frequency;
        float y = Mathf.Sin(phase)*ample;
        transform.position = new Vector3(initPoint.x, initPoint.y + y, initPoint.z);
    }
}
