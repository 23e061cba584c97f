/*
 * Plays the pump-up or pump-down clip on the attached AudioSource.
 */
using UnityEngine;

public class CutSceneSoundPlayer : MonoBehaviour {
    public AudioClip pumpUpClip;
    public AudioClip pumpDownClip;

    private AudioSource asrc;

	// Use this for initialization
	void Start () {
        asrc = GetComponent<AudioSource>();	
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void PumpUp () {
        PlaySound(pumpUpClip);
    }

    public void PumpDown () {
        PlaySound(pumpDownClip);
    }

    private void PlaySound (AudioClip clip) {
        // Stopping first makes a new clip cut off any clip that is still playing.
        if (asrc.isPlaying)
            asrc.Stop();

        asrc.clip = clip;
        asrc.Play();
    }
}
