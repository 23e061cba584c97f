/*
 * Follows the cursor and, while the left mouse button is held, pushes the target body away from
 * the cursor. The force weakens with distance and is zero at maxDistance.
 */
using UnityEngine;

public class GameController : MonoBehaviour {
    public ConstantForce2D target;
    public float maxDistance;
    public float maxForceMagnitude;
    public Camera cam;
    private Vector2 diff;
    private bool active = false;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Button state is set from the down and up events in Update, since these one-frame events
        // can be missed in FixedUpdate.
        if (Input.GetMouseButtonDown(0))
            active = true;

        if (Input.GetMouseButtonUp(0))
            active = false;
    }

    void FixedUpdate () {
        transform.position = GetS2W(Input.mousePosition);
        if (active == true) {
            diff = target.transform.position - transform.position;
            var mag = (1.0f - Mathf.Min(diff.magnitude, maxDistance) / maxDistance) * maxForceMagnitude;
            target.force = diff.normalized * mag;
        }
        else {
            // Clearing the force stops the push as soon as the button is released.
            target.force = Vector2.zero;
        }
    }

    Vector3 GetS2W (Vector2 spos) {
        Vector3 pos;
        pos.x = spos.x;
        pos.y = spos.y;
        pos.z = 10f;
        return cam.ScreenToWorldPoint(pos);
    }
}
