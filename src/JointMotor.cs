using UnityEngine;

/// <summary>
/// Swings a hinged part of the intro figure about its hinge while enabled.
/// </summary>
public class JointMotor : MonoBehaviour {

    public float amplitude = 20f;
    public float frequency = 4f;

    float phase;

    void Update()
    {
        phase += Time.deltaTime * frequency;
        transform.localRotation = Quaternion.Euler(0, 0, amplitude * Mathf.Sin(phase));
    }
}
