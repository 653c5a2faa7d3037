/*
 * Drives a car sprite sideways across a bridge. It picks a random sprite and tint, then moves one
 * unit per second away from its starting side. When x reaches 8 or -8 it jumps back to where it
 * started and rerolls its look.
 */
using UnityEngine;

public class BridgeCars : MonoBehaviour {

	public Sprite[] vehicles;
	SpriteRenderer carSpriteRenderer;
	Vector2 spawnPos;

	void Awake() {
		carSpriteRenderer = GetComponentInChildren<SpriteRenderer>();
	}

	void Start() {
		RandomizeCar();

		spawnPos = transform.localPosition;
	}

	void RandomizeCar() {
		carSpriteRenderer.sprite = vehicles[Random.Range(0, vehicles.Length)];
		// Each colour channel is drawn from 0.2 to 0.8, so tints are never fully dark or fully
		// bright.
		carSpriteRenderer.color = new Color(Random.Range(0.2f, 0.8f), Random.Range(0.2f, 0.8f), Random.Range(0.2f, 0.8f));
	}

	void Update() {
		// The sign of the local start position fixes the direction for good: x above zero moves
		// left, and zero or below moves right.
		if (spawnPos.x > 0) {
			MoveLeft();
		} else {
			MoveRight();
		}

		if (transform.localPosition.x >= 8 || transform.localPosition.x <= -8) {
			transform.localPosition = spawnPos;
			RandomizeCar();
		}
	}

	void MoveLeft() {
		transform.localPosition = new Vector2(transform.localPosition.x - 1 * Time.deltaTime ,transform.localPosition.y);
	}

	void MoveRight() {
		transform.localPosition = new Vector2(transform.localPosition.x + 1 * Time.deltaTime ,transform.localPosition.y);
	}

	bool VehiclePosIsPossitive() {
		bool getBool = true;

		if (transform.localPosition.x > 0)
			getBool = true;
		else
			getBool = false;

		return getBool;
	}
}
