/*
 * Drives an intro scene in which a kinematic body rises toward a target while a sprite-frame
 * animation loops. A click on the body's circle collider plays a sound, breaks a joint, disables
 * the child motors and lets the animation run on into its explosion frames. Meanwhile a coroutine
 * preloads the next scene by build index and holds back its activation. Activation waits until
 * waitTime has passed and, if the explosion was triggered, until girlTransform has fallen below y
 * -9.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class IntroCharAnimator : MonoBehaviour
{

    public float waitTime;
    public Transform target;
    public float riseSpeed;

    /// <summary>
    /// Smoothed speed that eases toward riseSpeed each frame, so the rise starts from zero instead
    /// of jumping to full speed.
    /// </summary>
    private float _riseSpeed;

    public HingeJoint2D jointTobreak;

    public float ballAnimationFps;
    public int explodeStartFrame;

    Rigidbody2D kinematic;

    [SerializeField]
    Transform girlTransform;

    bool rising;
    bool exploding;
    bool expfirst;

    CircleCollider2D ccollider;
    Camera cam;

    int currentFrame;

    float lastFrameTime;

    FrameSelector fs;

    float timeFromStart;

    bool sceneEnd;


    public AudioSource sfx;

    // Use this for initialization
    void Start () {
        rising = true;
        kinematic = GetComponent<Rigidbody2D> ();
        ccollider = GetComponent<CircleCollider2D> ();
        cam = Camera.main;
        currentFrame = 0;
        fs = GetComponent<FrameSelector> ();
        sceneEnd = false;
        StartCoroutine (LoadAndStart ());
    }

    private IEnumerator LoadAndStart()
    {
        float wtime=0;
        
        // The next scene is buildIndex + 1, and activation is held off so loading can go on while
        // the intro plays.
        AsyncOperation aload = SceneManager.LoadSceneAsync (SceneManager.GetActiveScene ().buildIndex + 1);
        aload.allowSceneActivation = false;
        while (!aload.isDone) {
            wtime += Time.deltaTime;
            // This is recomputed every frame. For example, with waitTime 3 nothing activates
            // before 3 seconds; after that it activates at once if there was no click, and
            // otherwise only once the girl has dropped below -9.
            aload.allowSceneActivation = wtime >= waitTime && ( 
                !exploding || girlTransform.position.y < -9);

            yield return null;
        }
    }

    // Update is called once per frame
    void Update () {


        _riseSpeed = Mathf.Lerp (_riseSpeed, riseSpeed, Time.deltaTime);

        if (rising) {
            // x is pinned to 0, and rising stops once the new position reaches the target's
            // height.
            Vector2 newPos = new Vector2 (0, transform.position.y + _riseSpeed * Time.deltaTime);
            kinematic.MovePosition (newPos);
            rising = newPos.y < target.position.y;
        }

        if (Input.GetMouseButtonDown(0)){
            Vector3 mpos = cam.ScreenToWorldPoint (Input.mousePosition);
            if (ccollider.OverlapPoint (mpos)) {
                sfx.Play ();
                jointTobreak.enabled = false;
                JointMotor[] motors = GetComponentsInChildren<JointMotor> ();
                for (int i = 0, l = motors.Length; i != l; i++) {
                    motors [i].enabled = false;
                }
                exploding = true;
                rising = false;
            }
        }
        UpdateFrame ();
    }

    void UpdateFrame(){
        lastFrameTime += Time.deltaTime;
        // A frame advances once 1/ballAnimationFps seconds have accumulated (at 10 fps, every 0.1
        // s), or at once when expfirst is set.
        if (lastFrameTime >= 1f / ballAnimationFps || expfirst) {
            if (expfirst) {
                expfirst = false;
            }
            // Before the click, frames loop from 0 up to explodeStartFrame - 1, because reaching
            // explodeStartFrame wraps to 0. After the click the counter runs on past it and then
            // holds on the last frame of the set.
            if (!(exploding & currentFrame == fs.frameSet.frames.Length - 1)) {
                currentFrame += 1;
                if (!exploding & currentFrame == explodeStartFrame) {
                    currentFrame = 0;
                }
            }
            fs.SetFrame (currentFrame);
            lastFrameTime = 0;
        }

    }

}
