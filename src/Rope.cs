using UnityEngine;

/// <summary>
/// The string between the balloon and the girl: a chain of segments between two ends.
/// </summary>
public class Rope : MonoBehaviour {

    public Transform start;
    public Transform end;
    public Transform[] segments;

    /// <summary>
    /// Lays the segments evenly on the straight line between the ends.
    /// </summary>
    public void Recalculate()
    {
        for (int i = 0; i < segments.Length; i++)
        {
            float t = (i + 1f) / (segments.Length + 1);
            segments[i].position = Vector3.Lerp(start.position, end.position, t);
        }
    }
}
