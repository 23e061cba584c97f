/*
 * Plays a hit sound and reports a hit to GameManager when this body collides with an object tagged
 * Enemy, unless the main character is invulnerable.
 */
using UnityEngine;

public class BCharacterController : MonoBehaviour {
    public MainCharacterController mainCharacterController;
    private AudioSource asource;

	// Use this for initialization
	void Start () {
        asource = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnCollisionEnter2D (Collision2D collision) {
        if (mainCharacterController.invulnerable == true)
            return;

        if (collision.gameObject.CompareTag("Enemy")) {
            asource.Play();
            GameManager.instance.GirlHited();
        }
    }
}
