/*
 * Spawns road traffic from a fixed pool of vehicle objects. Start shuffles the spawn points and
 * instantiates amount random prefabs as inactive children. It then runs SpawnCars, which keeps
 * walking the spawn points and activates the first inactive pooled vehicle at each one. Side
 * coroutines reshuffle the pool every 10 seconds and shorten spawn delays every 15, and
 * GameOverCheck halts all of them once the game controller reports game over. A pooled vehicle
 * counts as free whenever it is inactive in the hierarchy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class VehicleController : MonoBehaviour {
    public GameObject[] roadVeh;
    public Transform[] roadSpawnPoints;
    public LayerMask myMask;

    public int amount = 40; //You are free to increase this number as much as you like
    float spawnDensity = 0.5f;

    private List<GameObject> pooledObjects;
    private GameObject player;



    private ControllerOfGame gameController;

    void Awake()
    {
        gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<ControllerOfGame>();
        pooledObjects = new List<GameObject>();
        player = GameObject.FindGameObjectWithTag("Player");
    }

    void Start()
    {
        Utilities.ShuffleArray(roadSpawnPoints);
        PoolCars();
        StartCoroutine(SpawnCars());
        StartCoroutine(GameOverCheck());
    }


    void PoolCars() //Create a pool of random cars to be used.
    {

        for (int i = 0; i < amount; i++)
        {
            GameObject pooledObject = (GameObject)Instantiate(roadVeh[Random.Range(0, roadVeh.Length)], new Vector3(0, 0, 0), Quaternion.identity);
            pooledObject.transform.localScale = new Vector3(1, 1, 1);
            pooledObject.transform.parent = transform;
            pooledObject.SetActive(false);
            pooledObjects.Add(pooledObject);
        
        }
    }


    /// <summary>
    /// Pauses the physics of every pooled vehicle for 5 seconds by making its body kinematic.
    /// Indexing up to amount matches the pool, because PoolCars fills it with exactly amount
    /// entries.
    /// </summary>
    public IEnumerator FreezeTraffic()
    {
        for (int i = 0; i < amount; i++)
        {
            pooledObjects[i].GetComponent<Rigidbody2D>().isKinematic = true;
        }
        yield return new WaitForSeconds(5);
        for (int i = 0; i < amount; i++)
        {
            pooledObjects[i].GetComponent<Rigidbody2D>().isKinematic = false;
        }
    }

    IEnumerator RandomizePool(float time)
    {
        while (true)
        {
            // Forward Fisher–Yates shuffle over the list. GetPooledObject returns the first
            // inactive entry, so reshuffling keeps the same vehicles from always being picked
            // first.
            for (int i = 0; i < pooledObjects.Count; i++)
            {
                GameObject temp = pooledObjects[i];
                int randomIndex = Random.Range(i, pooledObjects.Count);
                pooledObjects[i] = pooledObjects[randomIndex];
                pooledObjects[randomIndex] = temp;
            }

            yield return new WaitForSeconds(time);
        }
    }
    
    
    public GameObject GetPooledObject() //Return an inactive item in the pool
    {
        for (int i = 0; i < pooledObjects.Count; i++)
        {
            if (!pooledObjects[i].activeInHierarchy)
            {
                return pooledObjects[i];
            }
        }
        
        return null; //If there's no inactive item return nothing
    }

    IEnumerator GameOverCheck()
    {
        while (!gameController.gameOver)
        {
            yield return new WaitForSeconds(1);
        }
        // Stops every coroutine on this component, including SpawnCars and the ones it started, so
        // no new traffic appears after game over.
        StopAllCoroutines();
    }

    IEnumerator SpawnCars()
    {
        StartCoroutine(RandomizePool(10));
        StartCoroutine(DifficultyScale(15));
        yield return new WaitForSeconds(1);
        while (true)
        {


            for (int i = 0; i < roadSpawnPoints.Length; i++) //Loop through the spawnpoints array "Sorta"
            {

                GameObject obj;
                obj = GetPooledObject();

                if (obj != null)
                {
                    // Skips spawn points the player has already passed by more than one unit in y,
                    // for example a player at 6 and a point at 4.
                    if (player.transform.position.y > roadSpawnPoints[i].transform.position.y + 1)
                    {
                        continue;
                    }
                    Vector3 randomPos = new Vector3(roadSpawnPoints[i].position.x + Random.Range(-0.25f, 0.25f), roadSpawnPoints[i].position.y, roadSpawnPoints[i].position.z); //Create a random spawn position
                    
                    obj.transform.position = randomPos; //Make the object take the position
                    // The delay before each activation is random from 0.1 up to spawnDensity. As
                    // DifficultyScale lowers spawnDensity from 0.5 toward 0.3, traffic gets
                    // denser.
                    float spawnTime = Random.Range(0.1f, spawnDensity);
                    yield return new WaitForSeconds(spawnTime);

                    // For points on the positive-x side, a linecast runs from two units below the
                    // point up to it, looking for anything on myMask. If something is there, this
                    // pass leaves the vehicle inactive, although it has already been moved.
                    if (roadSpawnPoints[i].position.x > 0)
                    {
                        RaycastHit2D checkSpawn = Physics2D.Linecast(new Vector2(roadSpawnPoints[i].position.x, roadSpawnPoints[i].position.y - 2), new Vector2(roadSpawnPoints[i].position.x, roadSpawnPoints[i].position.y), myMask.value);
                        if (checkSpawn.collider)
                        {
                            continue;
                        }
                    }
                    obj.SetActive(true); //Set it active so it becomes visible.
                }





            }
            yield return new WaitForSeconds(0.1f);
        }
    }
    
    /// <summary>
    /// Example: from 0.5, the density drops to 0.4 after 15 seconds and to about 0.3 after 30, then
    /// stops; 0.3f is a float, as the steps are, so the second step ends the loop.
    /// </summary>
    IEnumerator DifficultyScale(float intervals)
    {
        while (true)
        {
            if (spawnDensity <= 0.3f)
                break;
            yield return new WaitForSeconds(intervals);
            spawnDensity -= 0.1f;
            if (spawnDensity <= 0.3f)
                break;
            
        
        }


    
    }



}
