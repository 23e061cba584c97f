/*
 * Flies a coin to a target along a wavy path, using unscaled time so it still moves when timeScale
 * changes. The coin shrinks as it nears the target and is destroyed on arrival.
 */
using UnityEngine;

public class FlyingCoin : MonoBehaviour {
    public Transform target;
    public float moveSpeed = 10.0f;
    public float amp = 10.0f;
    private Vector3 scale;

    public float w;
    private float length = 0.0f;

    public float scaleDownDist = 10.0f;

    public bool inited = false;
    private float sign = 1.0f;

    private void Init () {
        if (target == null)
            return;

        var diff = target.position - transform.position;
        var dist = diff.magnitude;
        // Speed equals the starting distance, so the trip takes about one second at any range.
        moveSpeed = dist;
        // The wave frequency is inverse to distance and jittered by ±30%. For example, distance 5
        // gives w=3, then a value from 2.1 to 3.9.
        w = 15.0f / moveSpeed;
        w = Random.Range(w * 0.7f, w * 1.3f);
        scale = transform.localScale;
        inited = true;
        if (Random.Range(0.0f, 1.0f) < 0.5f)
            sign = -1.0f;
    }

    private void Update () {
        if (inited == false)
            Init();

        if (target != null) {
            var d = target.position - transform.position;
            var dist = d.magnitude;
            d.Normalize();
            var cross = Vector3.Cross(d, Vector3.forward);
            // The factor is 1 beyond scaleDownDist and falls linearly to 0 at the target. It also
            // damps the sideways wave.
            var ts = Mathf.Clamp(dist, 0.0f, scaleDownDist) / scaleDownDist;
            transform.localScale = scale * ts;
            var offset = d * moveSpeed;
            var ds = offset.magnitude * Time.unscaledDeltaTime;
            length += ds;
            // Destroy takes effect later, so the move below still runs in this frame.
            if (ds > dist)
                Destroy(gameObject);
            transform.position += (offset + cross * amp * Mathf.Sin(w * length) * ts * sign) * Time.unscaledDeltaTime;
        }
    }
}
