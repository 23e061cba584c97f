/*
 * Caps the orthographic view at maxWidth world units, then sets the spawner's range and places
 * four border colliders 0.25 units outside the view edges.
 */
using UnityEngine;

public class WorldScaler : MonoBehaviour {

	public Camera cam;
	public BoxCollider2D leftBorder, rightBorder, topBorder, bottomBorder;
	public ObjectManager spawner;
	public float maxWidth = 4.2f;

    void Awake()
    {
        Set();
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void Set()
    {
        float height = 2f * cam.orthographicSize;
        float width = height * cam.aspect;
        if (width > maxWidth)
        {
			// Shrinks size by the overflow ratio: size 5 at aspect 0.5625 gives width 5.625, so
			// size becomes 3.73 and width 4.2.
			cam.orthographicSize *= maxWidth/width;
            height = 2f * cam.orthographicSize;
            width = height * cam.aspect;
        }

       	spawner.spawnRange = new Vector2(-width/2, width/2+1);

		leftBorder.transform.localPosition = new Vector3(-width/2 - 0.25f, 0, 0);
		rightBorder.transform.localPosition = new Vector3(width/2 + 0.25f, 0, 0);
		topBorder.transform.localPosition = new Vector3(0, height/2 + 0.25f, 0);
		bottomBorder.transform.localPosition = new Vector3(0, -height/2 - 0.25f, 0);

	}
}
