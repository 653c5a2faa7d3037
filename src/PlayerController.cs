/*
 * Moves the player tank and blows it up at game over. Touch buttons set the two movement flags and
 * arrow keys are read directly; FixedUpdate turns both into velocity and a small tilt. Hitting a
 * car slows the road and stops the tank, and a coroutine polling every 0.1 seconds disables
 * control once gameOver is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerController : MonoBehaviour {

	public GameObject laserSight;

	bool movingLeft, movingRight, firing;

	AudioSource mAudio;
	Rigidbody2D mRB2D;

	bool tempStopMovement;

	WeaponController weaponController;
	SpriteRenderer mSpriteRenderer;

	RoadController roadController;
	ControllerOfGame gameController;
	UpgradeController upgradeController;

	GameObject explosion;
	Transform turretRotation;
	Animator animator;

	bool controllDisabled;

	float tankSpeed;

	void Awake() {
		turretRotation = transform.FindChild("Turret").transform;
		
		gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<ControllerOfGame>();
		roadController = GameObject.FindGameObjectWithTag("RoadController").GetComponent<RoadController>();
		weaponController = GameObject.FindGameObjectWithTag("WeaponController").GetComponent<WeaponController>();
		upgradeController = GameObject.FindGameObjectWithTag("UpgradeController").GetComponent<UpgradeController>();

		mSpriteRenderer = GetComponent<SpriteRenderer>();
		mAudio = GetComponent<AudioSource>();
		mRB2D = GetComponent<Rigidbody2D>();
		explosion = transform.FindChild("Effects").FindChild("Explosion").gameObject;
		animator = GetComponent<Animator>();
	}

	void Start() {
		StartCoroutine(GameoverCheck());
		SetUpgrades();
	}

	void SetUpgrades() {

		if (upgradeController.GetUpgradeStep("Tank Laser Sight") == 1) {
			laserSight.SetActive(true);
		}

		// The speed is the upgrade step itself. GetUpgradeStep returns 0 for a missing key, which
		// leaves the tank unable to move.
		tankSpeed = upgradeController.GetUpgradeStep("Tank Turn Speed");
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.CompareTag("Car")){
			other.GetComponent<Vehicle_AI>().Hit(0,0,0,.25f,0);
			// The road speed is negative, so three quarters of -3 is -2.25, a slowdown that
			// RoadController.MaintainSpeed then ramps back.
			roadController.RoadSpeed *= 0.75f;

			mRB2D.velocity = Vector2.zero;
		}
	}

	public void MoveLeft(bool isDown) {
		
		if (isDown) {
			movingLeft = true;
		} else {
			movingLeft = false;
		}
	}

	public void MoveRight(bool isDown) {
		
		if (isDown) {
			movingRight = true;
		} else {
			movingRight = false;
		}
	}

	// End game functions
	void SelfDestruct() {
		// The animator is turned off before the sprite is cleared. The collider is disabled so
		// that no further triggers fire on the wreck.
		animator.enabled = false;
		turretRotation.gameObject.SetActive(false);
		explosion.SetActive(true);
		roadController.enabled = false;
		mSpriteRenderer.sprite = null;

		controllDisabled = true;

		GetComponent<Collider2D>().enabled = false;


	}

	IEnumerator GameoverCheck() {
		while (true) {
			if (gameController.gameOver) {
				SelfDestruct();
				break;
			}
			yield return new WaitForSeconds(0.1f);
		}
	}

	public void RecievePowerUp(string name, float value) {
		switch(name) {
			case "XP":
				// The amount is truncated to a whole number, so a value of 2.7 adds 2.
				gameController.bonusXP += (int)value;
			break;
		}
	}

	void FixedUpdate() {

		if (controllDisabled) {
			return;
		}

		// Left wins when both directions are pressed. The turret is reset to no world rotation on
		// each step, so it stays upright while the hull tilts.
		if (movingLeft || Input.GetKey(KeyCode.LeftArrow)) {
			mRB2D.velocity = Vector2.right * -tankSpeed;
			mRB2D.MoveRotation(5);
			turretRotation.rotation = Quaternion.identity;
		}

		else if (movingRight || Input.GetKey(KeyCode.RightArrow)) {
			mRB2D.velocity = Vector2.right * tankSpeed;
			mRB2D.MoveRotation(-5);
			turretRotation.rotation = Quaternion.identity;
		}
		else {
			// With no input the speed decays to three quarters on each physics step, for example
			// 4, then 3, then 2.25.
			mRB2D.velocity *= 0.75f;
			mRB2D.MoveRotation(0);
			turretRotation.rotation = Quaternion.identity;
		}		
	}
}
