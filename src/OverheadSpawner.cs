/*
 * Keeps a fixed pool of overhead objects and activates them one at a time at its spawn points
 * after random delays. The pool is reshuffled every 10 seconds, so the first inactive object found
 * varies. Every coroutine on this component stops once ControllerOfGame reports game over.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OverheadSpawner : MonoBehaviour {

	public GameObject[] overheadObjects;
	public Transform[] spawnPoints;
	
	public int amount = 3;

	List<GameObject> pooledObjects;

	ControllerOfGame gameController;

	void Awake() {
		gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<ControllerOfGame>();

		pooledObjects = new List<GameObject>();
	}

	void Start() {
		PoolObjects();

		StartCoroutine(SpawnOverhead());
		StartCoroutine(GameOverCheck());
	}

	void PoolObjects() {
		for(int i = 0; i < amount; i++) {
			// Prefabs are taken by index, so overheadObjects needs at least amount entries.
			GameObject obj = (GameObject)Instantiate(overheadObjects[i], new Vector3(0,0,0), Quaternion.identity);
			obj.transform.localScale = new Vector3(3,3,3);
			obj.transform.parent = this.transform;
			obj.SetActive(false);
			pooledObjects.Add(obj);
		}
	}


	IEnumerator RandomizePoolEvery(float time) {
		while (true) {
			// This is a Fisher-Yates shuffle: each slot swaps with a random slot from itself to
			// the end.
			for(int i = 0; i < pooledObjects.Count; i++) {
				GameObject temp = pooledObjects[i];

				int randomIndex = Random.Range(i, pooledObjects.Count);

				pooledObjects[i] = pooledObjects[randomIndex];
				pooledObjects[randomIndex] = temp;
			}

			yield return new WaitForSeconds(time);
		}
 	}

	public GameObject GetPooledObject() {
		for(int i = 0; i < pooledObjects.Count; i++) {
			if(!pooledObjects[i].activeInHierarchy) {
				return pooledObjects[i];
			}
		}
	
		return null;
	}

	IEnumerator GameOverCheck() {
		while (!gameController.gameOver) {
			yield return new WaitForSeconds(1);
		}

		// This also ends the shuffle and spawn loops; objects that are already active stay where
		// they are.
		StopAllCoroutines();
	}

	IEnumerator SpawnOverhead() {
		
		StartCoroutine(RandomizePoolEvery(10));

		yield return new WaitForSeconds(1);

		while(true) {
			for(int i = 0; i < spawnPoints.Length; i++) {
				GameObject obj = GetPooledObject(); 

				if(obj != null) {
					float spawnTime = Random.Range(5f, 15f);

					// The object is chosen before the 5 to 15 second wait and placed after it; a
					// point with no free object is skipped without waiting.
					yield return new WaitForSeconds(spawnTime);

					obj.transform.position = spawnPoints[i].position;
					obj.SetActive(true);
				}
			}
			yield return new WaitForSeconds(0.1f);
		}
	}

}
