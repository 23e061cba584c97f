using UnityEngine;

public class FanEnergy : MonoBehaviour {
    public ProgressBar slider;
    public FanController fan;

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        // Normalised to 0..1; a zero maxEnergy divides by zero.
        slider.SetValue(fan.energy / fan.maxEnergy);
	}
}
