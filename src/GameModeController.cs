/*
 * Applies one of two end conditions and sets ControllerOfGame.gameOver when it is met. Time attack
 * counts a timer down once a second, while defender mode counts down the allowed passes reported
 * by DefenderBounds. Both flags are read as set in the Inspector; ErrorCheck only logs when none
 * or both are chosen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameModeController : MonoBehaviour {

	public Text counterText;

	public bool timeAttackMode, defenderMode;

	public float timer = 60f , allowedPassCount = 3;

	ControllerOfGame gameController;

	void Awake() 
	{
		ErrorCheck();

		gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<ControllerOfGame>();
	}

	void Start()
	{
		if (timeAttackMode)
		{
			counterText.text = timer.ToString();
			StartCoroutine(BeginTimer());
		}

		if (defenderMode)
		{
			counterText.text = allowedPassCount.ToString();
		}
	}

	void ErrorCheck() {
		if (timeAttackMode && defenderMode) {
			Debug.LogError("Only Select One Gamemode", this);
		}

		if (!timeAttackMode && !defenderMode) {
			Debug.LogError("Select Atleast One Gamemode", this);
		}
	}

	IEnumerator BeginTimer() {
		while (timer > 0) {
			yield return new WaitForSeconds(1);
			timer -= 1;
			counterText.text = timer.ToString();
		}

		Gameover();
	}

	void Gameover() {
		gameController.gameOver = true;
	}

	public void decrementDefenderCounter() {
		if (defenderMode) {
			// The count is checked before it is decremented, so with 3 allowed the passes bring it
			// to 2, 1 and 0, and the fourth pass ends the game.
			if (allowedPassCount <= 0) {
				Gameover();
			} else {
				allowedPassCount -= 1;
				counterText.text = allowedPassCount.ToString();
			}		
		}
	}
}
