/*
 * Fills a vertical corridor ahead of the player with random obstacle prefabs, sometimes swapping
 * in easterCup. Start, Restart and Continue clear the tracked objects and spawn a first band 10
 * units tall. During Play, Update spawns 5-unit bands until the spawn height is at least 20 above
 * the player, and the fill density grows with height. SpawnObjects first instantiates objects
 * until their summed disc area uses up a budget, then redistributes them into rows with random
 * gaps.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;


public class ObjectManager : MonoBehaviour
{
    /// <summary>
    /// Fraction of band area to fill, kept between 0.01 and 0.25.
    /// </summary>
    private float density = 0.01f;

    public Transform player;

    public GameObject[] objLibrary;

    public float easterRate;
    public GameObject easterCup;

    public Vector2 spawnRange;

    public bool randomVelocity;
    public Vector3 initialVelocity;
    public float initialAngularVelocity;

    public int maxObjectsPerSpawn;

    public float destroyDistance;
    public float interval;
    public float initialGravityScale;
    public float spawnOffset;

    private float lastSpawnHeight;

    int objCount;

    Vector3 spoint;
    GameObject sobj;

    Rigidbody2D rb;

    GameManager gm;

    /// <summary>
    /// Holds every spawned object, easter-cup children included, so Restart and Continue can
    /// destroy them; entries may already be destroyed, hence the null checks.
    /// </summary>
    List<GameObject> generatedObjects = new List<GameObject>();
    public bool disable;
    // Use this for initialization
    void Start()
    {
		gm = GameManager.instance;
        gm.OnGameRestart.AddListener(Restart);
        gm.OnContinue.AddListener(Continue);
        
        lastSpawnHeight = 2;

        SpawnObjects (10, density);
    }

    void Restart(){
        for (int i = 0; i < generatedObjects.Count; i++)
        {
            if (generatedObjects[i] == null) {
                continue;
            }
            Destroy(generatedObjects[i]);
        }
        generatedObjects.Clear();
        lastSpawnHeight = 2;
        density = 0.01f;
        SpawnObjects(10, density);
    }

    void Continue()
    {
        for (int i = 0; i < generatedObjects.Count; i++)
        {
            if (generatedObjects[i] == null) {
                continue;
            }
            Destroy(generatedObjects[i]);
        }
        generatedObjects.Clear();

        // Continue keeps the current density and starts the new band 5 above the player rather
        // than at 2.
        lastSpawnHeight = player.position.y + 5;
        SpawnObjects(10, density);
    }

    // Update is called once per frame
    void Update()
    {
        if (gm.currentState != GameManager.States.Play) {
            return;
        }

        // Density grows linearly: 0.01 up to height 20 and 0.25 from height 500 on (500 / 2000).
        density = Mathf.Clamp(lastSpawnHeight / 2000f, 0.01f, 0.25f);

        // Each SpawnObjects call raises lastSpawnHeight by at least dist, because every row adds
        // at least heightStep, so this loop ends.
        while (lastSpawnHeight - player.position.y < 20)
        {
            SpawnObjects(5, density);
        }

    }

    void SpawnObjects(float dist, float density){  // Имеет смысл, оказывается, спавнить объект динамически, выглядит лучше.


        int objectsToSpawn = 0;
        // The budget is twice the band area: with width 6 and dist 5, s is 60, and at density 0.01
        // the budget nd is 0.6.
        float s = 2 * (spawnRange.y - spawnRange.x) * (dist);

        float nd = density * s;

        List<ObjectController> spawnedObjects = new List<ObjectController>();

        int ns = 0;

        float x = spawnRange.x;
        float height = lastSpawnHeight;
        float mh = 0;
		// In this first pass, objects are created until the budget is used up or the rows pass the
		// top of the band; the positions set here are replaced below.
		while (nd > 0 && height < lastSpawnHeight + dist) {
			GameObject go = Instantiate (objLibrary [Random.Range (0, objLibrary.Length)]);
            bool es = false;

			if (Random.value < easterRate) {
                Destroy(go);
				go = Instantiate (easterCup);
                es = true;
            }

			generatedObjects.Add (go);
            objectsToSpawn++;

			ObjectController refso = go.GetComponent<ObjectController> ();
            Vector3 go_scale = go.transform.lossyScale;
            // Each object counts as a disc whose radius is size scaled by its lossy scale.
            float area = (Mathf.PI * refso.size * refso.size * go_scale.x * go_scale.y);
            nd -= area;

            refso.transform.position = new Vector3(x + (refso.size * go_scale.x), height + refso.size * go_scale.y, 0);
            mh = Mathf.Max(mh, 2 * refso.size * go_scale.x);
            x += refso.size * 2 * go_scale.x;

            spawnedObjects.Add (refso);

            // The cup's child ObjectControllers are tracked too, so they are destroyed along with
            // it.
            if (es) {
                var cups = refso.GetComponentsInChildren<ObjectController>();
                for (int i = 0; i < cups.Length; i++) {
                    if (cups[i] != refso) {
                        generatedObjects.Add(cups[i].gameObject);
                    }
                }
            }

            // The row wraps when x comes within 0.5 of the right edge, and height advances by the
            // tallest object in that row.
            if (x > spawnRange.y - 0.5f)
            {
                x = spawnRange.x;
                height += mh;
                mh = 0;
                ns++;
            }
            if (disable) {
                go.SetActive(false);
            }
        }
        mh = 0;
        for (int i = 0; i < spawnedObjects.Count; i++)
        {
            mh = Mathf.Max(mh, spawnedObjects[i].size * spawnedObjects[i].transform.lossyScale.y);
        }
        // Row count is sqrt(dist / width × count), at least 1: with 12 objects, dist 5 and width 6
        // that is sqrt(10), giving 3 rows and heightStep 5/3.
        ns = Mathf.Max(1, (int)Mathf.Sqrt(dist / (spawnRange.y - spawnRange.x) * spawnedObjects.Count));

        float heightStep = dist / ns;
        height = lastSpawnHeight;

        for (int i = 0; i < ns; i++)
        {
            // Each row's share is the remaining count divided by the rows left, varied by ±1
            // within [0, remaining]. The integer Random.Range excludes its upper bound, hence the
            // +1. For example, 7 left over 3 rows gives 2.33, so 1 to 3 are picked, and the last
            // row takes whatever remains.
            float f = (float)objectsToSpawn / (ns - i);

            int fi = (int)f;
            int randLimit = Random.Range(Mathf.Max(fi - 1, 0), Mathf.Min(fi + 1, objectsToSpawn) + 1);

            if (i == ns - 1)
            {
                randLimit = objectsToSpawn;
            }

            objectsToSpawn -= randLimit;
            mh = 0;
            if (randLimit > 0)
            {
                float xlen = 0;
                for (int j = 0; j < randLimit; j++)
                {
                    xlen += 2 * spawnedObjects[j].size * spawnedObjects[j].transform.lossyScale.x;
                }
                // This is the horizontal space left over after the row's widths. It is split into
                // random gaps, each at most the remaining space divided by the objects still to
                // place.
                xlen = (spawnRange.y - spawnRange.x - xlen);

                float xshift = Random.Range(0, xlen / (randLimit));
                xlen -= xshift;
                x = spawnRange.x + xshift;


                for (int j = 0; j < randLimit; j++)
                {
                    // A random vertical offset within the step keeps each object inside its row;
                    // mh tracks the tallest extent including that offset.
                    float hrand = Random.Range(0, heightStep - (spawnedObjects[j].size * spawnedObjects[j].transform.lossyScale.y));

                    spawnedObjects[j].transform.position = new Vector3(x + spawnedObjects[j].size * spawnedObjects[j].transform.lossyScale.x, height + hrand + spawnedObjects[j].size * spawnedObjects[j].transform.lossyScale.y, 0);
                    x += 2 * spawnedObjects[j].size * spawnedObjects[j].transform.lossyScale.x;

                    xshift = Random.Range(0, xlen / (randLimit - j));
                    xlen -= xshift;
                    x += xshift;
                    mh = Mathf.Max(mh, 2 * spawnedObjects[j].size * spawnedObjects[j].transform.lossyScale.y + hrand);
                }
                // Placed objects are removed so the next row starts again at index 0.
                spawnedObjects.RemoveRange(0, randLimit);
            }

            // A row advances by at least heightStep, and by more when an object sticks out above
            // it.
            height += Mathf.Max(heightStep, mh);
        }

        lastSpawnHeight = height;
    }

}
