/*
 * Copies ControllerOfGame.score into the score label every 0.1 seconds of scaled time, so the
 * shown score lags by at most that interval and stops updating while paused.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HudController : MonoBehaviour {

	public Text scoreText;

	private ControllerOfGame gameController;

	void Awake() {
		gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<ControllerOfGame>();
	}

	void Start() {
		StartCoroutine(HudUpdater());
	}

	IEnumerator HudUpdater(){
		while(true) {
			scoreText.text = gameController.score.ToString();
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	void Update () {
	
	}
}
