/*
 * Moves the camera during play and places the screen-edge borders and the spawner relative to the
 * view. With no target it scrolls upward at vSpeed. With a target it eases toward it, but never
 * below a floor that only rises. ResetPosition sets the camera above the ground and resets that
 * floor, while Continue snaps straight to the target.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
    public Transform target;
    public float vSpeed; // vertical speed
    public float startOffset;
    [SerializeField]
    private GameObject bottomBorder;
    [SerializeField]
    private GameObject topBorder;
    [SerializeField]
    private GameObject spawner;
    private Vector3 lowPos;
    public Transform ground;

    // Use this for initialization
    void Start () {
        lowPos = transform.position;
        ResetPosition();
    }

    void FixedUpdate () {
        if (GameManager.instance.currentState != GameManager.States.Play)
            return;

        if (target == null)
        {
            transform.Translate(0, Time.fixedDeltaTime * vSpeed, 0);
        }
        else
        {
            // The floor keeps the highest value of two units below the target. For example, a
            // target at y=7 lifts it to 5, and a later dip to y=4 leaves it at 5.
            lowPos.y = Mathf.Max(lowPos.y, target.position.y - 2f);
            var pos = transform.position;
            var desiredPos = target.position;
            desiredPos.z = pos.z;
            desiredPos.x = lowPos.x;
            if (desiredPos.y < lowPos.y)
                desiredPos.y = lowPos.y;

            // The factor 5×fixedDeltaTime moves the camera a tenth of the remaining gap per step
            // at a 0.02 s step.
            transform.position = Vector3.Lerp(pos, desiredPos, 5f * Time.fixedDeltaTime);
        }
    }

    public void ResetPosition () {
        var cam = GetComponent<Camera>();
        var bpos = cam.ScreenToWorldPoint(new Vector3(0f, 0f, 0f));
        // Placed 0.2 units below the bottom screen edge. The spawner below goes 1 unit above the
        // top edge.
        bottomBorder.transform.position = new Vector3(0f, bpos.y - 0.2f, 0f);

        var tpos = cam.ScreenToWorldPoint(new Vector3(0f, cam.pixelHeight, 0f));
        topBorder.transform.position = new Vector3(0f, tpos.y, 0f);

        spawner.transform.position = new Vector3(0f, tpos.y + 1.0f, 0f);

        var pos = transform.position;
        pos.y = ground.position.y + (cam.orthographicSize / 2.5f);
        transform.position = pos;
        lowPos = transform.position;
    }

    public void Continue () {
        // The floor is recomputed from the target with a lower bound of -5, and the camera jumps
        // without easing.
        lowPos.y = Mathf.Max(-5.0f, target.position.y - 2f);
        var pos = transform.position;
        var desiredPos = target.position;
        desiredPos.z = pos.z;
        desiredPos.x = lowPos.x;
        if (desiredPos.y < lowPos.y)
            desiredPos.y = lowPos.y;

        transform.position = desiredPos;
    }
}
