using UnityEngine;
using UnityEngine.UI;

public class ScoreRenderer : MonoBehaviour {

    public Text label;

    GameManager gm;
	// Use this for initialization
	void Start () {
        gm = GameManager.instance;
	}
	
	// Update is called once per frame
	void Update () {
        // The shop shows the balance; every other state shows the score, truncated to an integer.
        if (gm.currentState == GameManager.States.Shop) {
            label.text = gm.balance.ToString();
        } else {
            label.text = ((int)gm.currentScore).ToString();
        }
	}
}
