/*
 * Keeps an object bobbing around its starting height with a spring-like force. The bobbing ends
 * for good, and simStarted is set, when the object is hit or when StartSimulation gives it its
 * initial velocities.
 */
using UnityEngine;

public class ObjectController : MonoBehaviour {



    public Vector2 initialLinearVelocity;
    public float initialAngularVelocity;
    public bool gravityOnHit;
    public float gravityScaleOnHit;

    Rigidbody2D rbody;

    public bool simStarted { get; private set; }

    float initialPos;
    float delta;
    float minDelta = 0.1f;
    bool wiggle = true;
    float f = 0.3f;

    public float size;

	// Use this for initialization
	void Start () {
        rbody = GetComponent<Rigidbody2D> ();
        simStarted = false;
        initialPos = transform.position.y;
	}
	
	void FixedUpdate () {
        if (wiggle) {
            // Outside a dead zone of ±minDelta, the displacement is shrunk by minDelta and pulled
            // back toward the start. For example, 0.5 above start gives delta 0.4 and a downward
            // force of 0.3 × 0.4 × mass. Inside the zone, a fixed push along the current vertical
            // velocity keeps the object moving through it.
            delta = transform.position.y - initialPos;
            if (Mathf.Abs (delta) < minDelta) {
                int sign = (int)Mathf.Sign (rbody.velocity.y);
                if (sign == 0) {
                    sign = -1;
                }
                delta = -sign * minDelta;
            } else {
                if (delta > 0) {
                    delta -= minDelta;
                } else {
                    delta += minDelta;
                }
            }
            Vector3 f1 = f * delta * Vector3.down;
            // Scaling by mass makes the resulting acceleration the same for every object.
            rbody.AddForce (f1 * rbody.mass);         
        }
	}

    void OnCollisionEnter2D(Collision2D collision){
        simStarted = true;
        wiggle = false;
    }

    public void StartSimulation(){
        rbody.velocity = initialLinearVelocity;
        rbody.angularVelocity = initialAngularVelocity;
        simStarted = true;
        wiggle = false;
    }
}
