/*
 * Plays a two-step cup animation when an object whose name contains "straw" hits it, and queues
 * that straw object for destruction. At start the left collider is active, while the right
 * collider and inner straw are hidden. outerStraw is detached from this hierarchy. The animation
 * shows the transitional sprite, swaps the left collider for the straw, and after frameTime shows
 * the final sprite and the right collider.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EasterController : MonoBehaviour {
    public Sprite altSpriteTrans;
    public Sprite altSprite;
    public float frameTime;
    public GameObject leftCollider;
    public GameObject rightCollider;
    public GameObject straw;
    private SpriteRenderer sr;

    public GameObject outerStraw;

    // Use this for initialization
    void Start () {
        sr = GetComponent<SpriteRenderer>();
        rightCollider.SetActive(false);
        leftCollider.SetActive(true);
        straw.SetActive(false);
        outerStraw.transform.SetParent(null);
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnCollisionEnter2D (Collision2D collision) {
        var name = collision.gameObject.name;
        // The name match is case-sensitive, so a name with "Straw" would not trigger it.
        if (name.Contains("straw")) {
            outerStraw = collision.gameObject;
            Fire();
        }
    }

    public void Fire () {
        GameManager.instance.toDestroy.Add(outerStraw);
        StartCoroutine(CupAnimation());
    }

    IEnumerator CupAnimation () {
        sr.sprite = altSpriteTrans;
        leftCollider.SetActive(false);
        straw.SetActive(true);
        yield return new WaitForSeconds(frameTime);

        sr.sprite = altSprite;
        rightCollider.SetActive(true);
    }
}
