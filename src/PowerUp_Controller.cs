/*
 * Every 5 to 30 seconds it chooses a weighted power-up and places it at a spawn point's height and
 * a random x between -5 and 5. The power-up is activated only if none is already showing.
 */
using UnityEngine;
using System.Collections;

public class PowerUp_Controller : MonoBehaviour {

	public GameObject[] powerUps;
	public Transform[] spawnPoints;

	void Start () {
		StartCoroutine(spawnHazards());
	}

	IEnumerator spawnHazards() {
		
		while (true) {

			int spawnPointId = Random.Range(0, spawnPoints.Length);
			Transform localSpawnPoint = spawnPoints[spawnPointId];

			yield return new WaitForSeconds(Random.Range(5f, 30f));

			int powerUpID;

			// Integer Random.Range excludes the upper bound, so these are 1 in 100, 1 in 50 and 1
			// in 10 chances tried in turn. That gives about 1% for index 3, 2% for 2, 9.7% for 1
			// and 87.3% for 0.
			if (Random.Range(0, 100) == 1) {
				powerUpID = 3;
			} else if (Random.Range(0, 50)  == 1) {
				powerUpID = 2;
			} else if (Random.Range(0, 10)  == 1) {
				powerUpID = 1;
			} else {
				powerUpID = 0;
			}

			if (!PowerUpActive()) {
				powerUps[powerUpID].transform.position = new Vector2(Random.Range(-5f, 5f), localSpawnPoint.position.y);
				powerUps[powerUpID].SetActive(true);
			}
		}
	}

	public void playSfx() {
		GetComponent<AudioSource>().Play();
	}

	bool PowerUpActive() {
		bool getBool = false;

		for (int i = 0; i < powerUps.Length; i++) {
			if (powerUps[i].activeInHierarchy) {
				getBool = true;
				break;
			} else {
				getBool = false;
			}
		}

		return getBool;
	}
}
