using UnityEngine;

/// <summary>
/// Plays the assigned sound on every collision, with no tag filtering.
/// </summary>
public class CollideSound : MonoBehaviour
{
    public AudioSource source;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnCollisionEnter2D (Collision2D collision) {
        source.Play();
    }
}
