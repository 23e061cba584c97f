/*
 * Controls the player character. It tilts against its horizontal velocity, and each hit by an
 * "Enemy"-tagged collider costs air, which shrinks the balloon and the collider and lowers
 * floating. Touching a "DeathBorder" asks the GameManager for death unless the character is
 * invulnerable. It listens to the manager's death, continue and restart events. Death freezes
 * every rigidbody in the hierarchy; continue and restart unfreeze them, zero their velocities and
 * restore each child's local pose recorded in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class MainCharacterController : MonoBehaviour {

    GameManager gm;

    UnityAction continueAction;
    UnityAction deathAction;

    public float sensibility = 1;
    public float recoverSpeed = 2;

    public float floating = 1f;
    public float airSupply = 1;

    public bool invulnerable;
    public float defaultInvulTime;

    public Transform baloon;

    float deltaAir = 0.05f;

    Rigidbody2D rb;
    CircleCollider2D col;

    public float targetRotation;
    float rot;

    /// <summary>
    /// Snapshot of every transform in the hierarchy, this one included, taken in Awake;
    /// ContinueSimulation writes these values back to undo any displacement.
    /// </summary>
    Dictionary<Transform, Vector3> initialPositions = new Dictionary<Transform, Vector3>();
    Dictionary<Transform, Vector3> initialRotations = new Dictionary<Transform, Vector3> ();

    public AudioSource fartSFX;
    public ParticleSystem fart;

    public Rope rope;

    public float fartDelay = 0.1f;

    /// <summary>
    /// Guards Init so the rigidbody and collider are fetched once, whether Awake or SetAirSupply
    /// runs first.
    /// </summary>
    bool inited;
    


    void Awake () {
        if (!inited) {
            Init();
        }
        Transform[] all = GetComponentsInChildren<Transform> ();
        for (int i = 0; i < all.Length; i++) {
            initialPositions.Add (all [i], all [i].localPosition);
            initialRotations.Add (all [i], all [i].localEulerAngles);
        }
	}

    void Start(){
        gm = GameManager.instance;

        continueAction = new UnityAction (ContinueSimulation);
        deathAction = new UnityAction (StopSimulation);

        gm.OnContinue.AddListener (continueAction);
        gm.OnDeath.AddListener (deathAction);
        gm.OnGameRestart.AddListener (continueAction);
    }

    void Init(){
        rb = GetComponent<Rigidbody2D> ();
        col = GetComponent<CircleCollider2D> ();
        inited = true;
    }
	// Update is called once per frame
	void Update () {
        // sensibility is zeroed on any collision and climbs back at 2 per second, so it recovers
        // fully in half a second.
        if (sensibility < 1) {
            sensibility += 2*Time.deltaTime;
            if (sensibility > 1)
                sensibility = 1;
        }
        if (rb.simulated)
            targetRotation = -5 * Mathf.Clamp (rb.velocity.x, -3, 3);
    }

    private void FixedUpdate()
    {
        // The eased rot is applied in the physics step, so the visible rotation trails
        // targetRotation smoothly.
        rot = Mathf.Lerp(rot, targetRotation, 5*Time.deltaTime);
        transform.rotation = Quaternion.Euler(0, 0, rot);
    }

    void OnCollisionEnter2D(Collision2D collision){
        sensibility = 0;
        if (collision.collider.CompareTag ("Enemy")) {
            // Example with airSupply 1 and deltaAir 0.05: air becomes 0.95, the balloon scale
            // 0.975, its offset 0.0015 down, floating 0.65 + (7.6 - 8) = 0.25, and the collider
            // radius is scaled by 0.975.
            airSupply -= deltaAir;
            baloon.localScale = (0.5f + 0.5f * airSupply) * Vector3.one;
            baloon.localPosition = (1 - airSupply) * 0.03f *Vector3.down;
            floating =  0.65f + (8*airSupply - 8);
            col.radius = 0.2186662f * (0.5f + 0.5f * airSupply);
            col.offset = new Vector2 (0, 0.11f - 0.08f * (1 - airSupply));
            fart.Play (true);
            Invoke ("FartSound", fartDelay);
        }
        // Air is lost before this check, so invulnerability only blocks the death border, not
        // enemy damage.
        if (invulnerable) {
            return; 
        }
        if (collision.gameObject.CompareTag ("DeathBorder")) {
            gm.GoDeath (true);
        }
    }

    void FartSound(){
        fartSFX.Play ();
    }

    /// <summary>
    /// Sets the air level and the per-hit loss directly and applies the same balloon and collider
    /// formulas as a hit, without the particle or sound effects.
    /// </summary>
    public void SetAirSupply(float a, float d){
        if (!inited) {
            Init ();
        }
        deltaAir = d;
        airSupply = a;
        baloon.localScale = (0.5f + 0.5f * airSupply) * Vector3.one;
        baloon.localPosition = (1 - airSupply) * 0.03f * Vector3.down;
        floating = 0.65f + (8 * airSupply - 8);
        col.radius = 0.2186662f * (0.5f + 0.5f * airSupply);
        col.offset = new Vector2(0, 0.11f - 0.08f * (1 - airSupply));
    }

    void StopSimulation(){
        Debug.Log ("Stop simulation");
        rb.simulated = false;
        Rigidbody2D[] rbs = GetComponentsInChildren<Rigidbody2D> ();
        for (int i = 0, l = rbs.Length; i != l; i++) {
            rbs [i].simulated = false;
        }
        // Setting the target to the current angle stops the FixedUpdate lerp from turning the body
        // while physics is off.
        targetRotation = rot;
    } 

    void ContinueSimulation(){
        // The position is saved because restoring the recorded local poses also resets this root's
        // own local position; it is put back at the end so play continues where it stopped.
        Vector3 rp = transform.position;
        Debug.Log ("Continue simulation");
        rb.velocity = Vector2.zero;
        GetComponent<ConstantForce2D> ().force = Vector2.zero;
        Rigidbody2D[] rbs = GetComponentsInChildren<Rigidbody2D> ();
        rb.simulated = true;
        for (int i = 0, l = rbs.Length; i != l; i++) {
            rbs [i].velocity = Vector2.zero;
            rbs [i].angularVelocity = 0;
            rbs [i].simulated = true;
        }

        foreach (KeyValuePair<Transform,Vector3> pair in initialPositions) {
            pair.Key.localPosition = pair.Value;
        }
        foreach (KeyValuePair<Transform, Vector3> pair in initialRotations) {
            pair.Key.localRotation = Quaternion.Euler(pair.Value);
        }

        targetRotation = 0;
        rot = 0;

        // The rope is recalculated after the pose reset and before the root is moved back.
        rope.Recalculate ();
        transform.position = rp;
    }

    /// <summary>
    /// Holds invulnerable true for the given seconds; this only works when run as a coroutine.
    /// </summary>
    IEnumerator SetInvul(float time){
        invulnerable = true;
        yield return new WaitForSeconds (time);
        invulnerable = false;
    }
}
