/*
 * Queues its object in GameManager.toDestroy when the object drops more than destroyDistance below
 * the GameManager's position, and also on game restart. On death it stops its Rigidbody2D
 * simulation. On continue it queues itself unless dontDestroyOnRestart is set. SetDestroy also
 * removes the listeners.
 */
using UnityEngine;

public class DistanceDestroyer : MonoBehaviour {
    public bool dontDestroyOnRestart;
    private Transform gmTransform;
    private UnityEngine.Events.UnityAction restartAction;
    private UnityEngine.Events.UnityAction deathAction;
    private UnityEngine.Events.UnityAction continueAction;
    private Rigidbody2D rb;

	// Use this for initialization
	void Start () {
        gmTransform = GameManager.instance.transform;
        restartAction = new UnityEngine.Events.UnityAction(SetDestroy);
        deathAction = new UnityEngine.Events.UnityAction(StopSimulation);
        continueAction = new UnityEngine.Events.UnityAction(ContinueSimulation);
        GameManager.instance.OnGameRestart.AddListener(restartAction);
        GameManager.instance.OnDeath.AddListener(new UnityEngine.Events.UnityAction(StopSimulation));
        GameManager.instance.OnContinue.AddListener(new UnityEngine.Events.UnityAction(ContinueSimulation));

        rb = GetComponent<Rigidbody2D>();
	}
	
	// Update is called once per frame
	void Update () {
        // Example: with GameManager at y=20 and destroyDistance 15, an object at y=4 is 16 below
        // and is queued.
        if (gmTransform.position.y - transform.position.y > GameManager.instance.destroyDistance)
            SetDestroy();
	}

    public void SetDestroy () {
        // The object is only added to the list here and is not destroyed by this call.
        GameManager.instance.toDestroy.Add(gameObject);
        GameManager.instance.OnGameRestart.RemoveListener(restartAction);
        GameManager.instance.OnDeath.RemoveListener(deathAction);
        GameManager.instance.OnContinue.RemoveListener(continueAction);
    }

    private void StopSimulation () {
        if (null != rb)
            rb.simulated = false;
    }

    private void ContinueSimulation () {
        if (dontDestroyOnRestart == false)
            SetDestroy();
    }
}
