/*
 * Once its own y is at or below the GameManager's y, starts the simulation of each listed
 * ObjectController that has not started yet, then never checks again.
 */
using UnityEngine;

public class ObjectActivator : MonoBehaviour {
    public ObjectController[] objects;

    GameManager gm;

    bool once;
	// Use this for initialization
	void Start () {
        gm = GameManager.instance;
        once = false;
	}
	
	// Update is called once per frame
	void Update () {
        if (once) {
            return;
        }
        if (transform.position.y <= gm.transform.position.y) {
            for (int i = 0, l = objects.Length; i !=l; i++) {
                if (!objects [i].simStarted) {
                    objects [i].StartSimulation ();
                }
            }
            once = true;
        }
	}
}
