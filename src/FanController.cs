/*
 * Drives a fan that follows the cursor and pushes the character while the left mouse button is
 * held and energy remains. Update handles input. It flickers between two sprites, shows the
 * particle effects, drains energy by frame time, and turns everything off on release or when
 * energy runs out. FixedUpdate moves the fan to the cursor, aims it at the target and sets the
 * ConstantForce2D force. The fanOn flag links Update to the FanSound coroutine, which steps
 * through the start, loop and finish clips.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FanController : MonoBehaviour {
    public ConstantForce2D target;
    public float maxDistance;
    public float maxForceMagnitude;

    public Sprite frameOne;
    public Sprite frameTwo;

    public AudioClip startSound;
    public AudioClip loopSound;
    public AudioClip finishSound;

    public MainCharacterController character;
    public Camera cam;
    private Vector2 diff;
    private bool active;

    private SpriteRenderer sr;
    [SerializeField]
    private Transform targetTransform;
    [SerializeField]
    private ParticleSystem particleLine;
    [SerializeField]
    private ParticleSystem particleCircle;
    private Vector3 lookAt;

    public float energy = 15.0f;
    public float maxEnergy = 15.0f;

    private AudioSource asource;
    /// <summary>
    /// When true, input is ignored and the fan stays off, but energy is kept.
    /// </summary>
    public bool disabled;
    private bool fanOn;

	// Use this for initialization
	void Start () {
        sr = GetComponent<SpriteRenderer>();
        particleCircle.Stop();
        particleLine.Stop();
        sr.sprite = frameOne;
    }

    void OnEnable () {
        // OnEnable runs before Start, so the source is fetched here for StopSound and the
        // coroutine started below.
        asource = GetComponent<AudioSource>();
        StopSound();
        StartCoroutine(FanSound());
    }

    void OnDisable () {
        StopSound();
    }
	
	// Update is called once per frame
	void Update () {
        // Once energy reaches zero, Update does nothing more, so the fan stays off and fanOn stays
        // false.
        if (energy <= 0)
            return;

        if (Input.GetMouseButton(0) && disabled == false)
        {
            // Swapping sprites on every frame the button is held gives a two-frame spin.
            if (sr.sprite == frameOne)
                sr.sprite = frameTwo;
            else
                sr.sprite = frameOne;

            fanOn = true;
            active = true;
            sr.enabled = true;
            if (particleLine.gameObject.activeSelf == false)
                particleLine.gameObject.SetActive(true);
            if (particleLine.isPlaying == false)
                particleLine.Play();
            if (particleCircle.gameObject.activeSelf == false)
                particleCircle.gameObject.SetActive(true);
            if (particleCircle.isPlaying == false)
                particleCircle.Play();
        }
        else
        {
            fanOn = false;
            active = false;
            sr.enabled = false;
            if (particleLine.isPlaying == true)
                particleLine.Stop();
            if (particleLine.gameObject.activeSelf == true)
                particleLine.gameObject.SetActive(false);
            if (particleCircle.isPlaying == true)
                particleCircle.Stop();
            if (particleCircle.gameObject.activeSelf == true)
                particleCircle.gameObject.SetActive(false);
        }

        // Energy drains by seconds held. With the default 15, fifteen seconds of holding empties
        // it.
        if (active == true)
            energy -= Time.deltaTime;

        // Repeats the off branch in the frame the energy runs out, because the early return above
        // skips every later frame.
        if (energy <= 0 && active == true)
        {
            fanOn = false;
            active = false;
            sr.enabled = false;
            if (particleLine.isPlaying == true)
                particleLine.Stop();
            if (particleLine.gameObject.activeSelf == true)
                particleLine.gameObject.SetActive(false);
            if (particleCircle.isPlaying == true)
                particleCircle.Stop();
            if (particleCircle.gameObject.activeSelf == true)
                particleCircle.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Runs without end. It waits for fanOn, then plays startSound once, cut short on release. It
    /// then loops loopSound until release. Next it plays finishSound until it ends or the fan turns
    /// on again, and finally clears the source before waiting again.
    /// </summary>
    IEnumerator FanSound () {
        while (true) {
            while (fanOn == false)
                yield return null;
            
            asource.clip = startSound;
            asource.loop = false;
            asource.Play();
            while (asource.isPlaying && fanOn == true)
                yield return null;

            asource.clip = loopSound;
            asource.loop = true;
            asource.Play();
            while (fanOn == true)
                yield return null;

            asource.clip = finishSound;
            asource.loop = false;
            asource.Play();
            while (fanOn == false && asource.isPlaying)
                yield return null;

            StopSound();
        }
    }

    /// <summary>
    /// If nothing is playing, it starts startSound when no clip is set and otherwise loops
    /// loopSound, at full volume and normal pitch.
    /// </summary>
    void UpdateSound () {
        if (asource.isPlaying == false) {
            if (null == asource.clip) {
                asource.clip = startSound;
                asource.loop = false;
            }
            else {
                asource.clip = loopSound;
                asource.loop = true;
            }

            asource.volume = 1.0f;
            asource.pitch = 1.0f;
            asource.Play();
        }
    }

    void StopSound () {
        asource.Stop();
        asource.clip = null;
    }

    void FixedUpdate () {
        // The fan follows the cursor on every physics step, even when inactive.
        transform.position = GetS2W(Input.mousePosition);

        if (active == true) {
            lookAt = targetTransform.position - transform.position;
            lookAt.Normalize();
            var angle = Mathf.Atan2(lookAt.y, lookAt.x) * Mathf.Rad2Deg;
            // Turning by the angle minus 180 points the fan's local -x axis at the target.
            transform.rotation = Quaternion.Euler(0f, 0f, angle - 180);
            diff = targetTransform.position - transform.position;
            // The force falls linearly from maxForceMagnitude at zero distance to zero at
            // maxDistance and beyond. For example, maxDistance 4, magnitude 10 and distance 1 give
            // (1 - 0.25)×10 = 7.5.
            var mag = (1.0f - Mathf.Min(diff.magnitude, maxDistance) / maxDistance) * maxForceMagnitude;
            // Pushes the target away from the fan, scaled by the character's sensibility. A
            // constant upward floating term is added, and it also applies when the fan is off.
            target.force = character.sensibility * diff.normalized * mag + character.floating * Vector2.up;
        }
        else {
            target.force = character.floating * Vector2.up;
        }
    }

    Vector3 GetS2W (Vector2 spos) {
        Vector3 pos;
        pos.x = spos.x;
        pos.y = spos.y;
        // ScreenToWorldPoint takes z as the distance from the camera, so the point lies 10 units
        // in front of it.
        pos.z = 10f;
        return cam.ScreenToWorldPoint(pos);
    }
}
