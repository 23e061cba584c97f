/*
 * Caches its SpriteRenderer on Start; its Update and collision handler do nothing.
 */
using UnityEngine;

public class HeadController : MonoBehaviour {

    SpriteRenderer sr;

    void Start () {
        sr = GetComponent<SpriteRenderer>();
	}
	
	void Update () {


    }

    void OnCollisionEnter2D(Collision2D collision)
    {

        

    }








}
