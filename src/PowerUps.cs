/*
 * Spins a power-up. When the player touches it, it passes its object name and value to
 * PlayerController.RecievePowerUp, plays the controller's sound and hides itself for reuse.
 */
using UnityEngine;

public class PowerUps : MonoBehaviour {

	public float value;

	PlayerController playerController;
	PowerUp_Controller powerController;

	void Awake() {
		playerController = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
		powerController = transform.parent.GetComponent<PowerUp_Controller>();

		// Awake runs only once, so this hides the object at load without undoing later activation
		// by PowerUp_Controller.
		gameObject.SetActive(false);
	}

	void OnTriggerEnter2D(Collider2D other) {

		if (other.tag == "Player") {
			playerController.RecievePowerUp(transform.name, value);
			powerController.playSfx();

			gameObject.SetActive(false);
		}
	}

	void Update() {
		transform.Rotate(Vector2.up * 250 * Time.deltaTime);
	}
}
