/*
 * Counts each car entering this trigger as a pass, reporting it to the GameModeController that is
 * found as a named child of the object tagged GameController.
 */
using UnityEngine;

public class DefenderBounds : MonoBehaviour {

	GameModeController gameModeController;

	void Awake() {
		gameModeController = GameObject.FindGameObjectWithTag("GameController").gameObject.transform.FindChild("GameMode Controller").GetComponent<GameModeController>();
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.CompareTag("Car"))
			gameModeController.decrementDefenderCounter();
	}
}
