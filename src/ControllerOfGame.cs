/*
 * Ends a round and shows its results. After a two-second delay it polls the shared gameOver flag;
 * once the flag is set it hides the HUD and controls, waits a second and fills in the results
 * screen. Other scripts add to score and bonusXP and set gameOver. At the end the best score is
 * stored in PlayerPrefs, and score plus bonus is added to the saved XP through UpgradeController.
 * The pause, resume, restart and menu buttons switch the time scale and audio; scene 0 is the menu
 * and scene 1 is the game.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ControllerOfGame : MonoBehaviour {

	[HideInInspector]
	public float score;

	[HideInInspector]
	public float bonusXP;

	[HideInInspector]
	public bool gameOver;

	public GameObject gameOverMenu;

	Text gameOverScore, gameOverBest, gameOverXP, gameoverBonusXP, gameOverTotalXP;

	public GameObject pauseMenu;

	public GameObject pauseButton;

	public GameObject uiHud;
	public GameObject uiControls;

	UpgradeController upgradeController;

	void Awake() {
		// The results labels are found by child names under the game over menu, so renaming any of
		// those objects breaks this lookup.
		gameOverScore = gameOverMenu.transform.FindChild("Score").FindChild("Value").GetComponent<Text>();

		gameOverBest = gameOverMenu.transform.FindChild("Best Score").FindChild("Value").GetComponent<Text>();

		gameOverXP = gameOverMenu.transform.FindChild("Round XP").FindChild("Value").GetComponent<Text>();
		gameoverBonusXP = gameOverMenu.transform.FindChild("Bonus XP").FindChild("Value").GetComponent<Text>();
		gameOverTotalXP = gameOverMenu.transform.FindChild("Total XP").FindChild("Value").GetComponent<Text>();

		upgradeController = GameObject.FindGameObjectWithTag("UpgradeController").GetComponent<UpgradeController>();
	}

	void Start() {
		StartCoroutine(SetupGame());
	}

	IEnumerator SetupGame() {
		yield return new WaitForSeconds(2);
		StartCoroutine(StartGame());
	}

	IEnumerator StartGame() {
		while(true) {
			if (gameOver) {
				StartCoroutine(EndGame());
				break;
			}

			// WaitForSeconds uses scaled time, so this polling stops while Paused holds the time
			// scale at zero.
			yield return new WaitForSeconds(0.1f);
		}
	}

	IEnumerator EndGame() {
		uiHud.SetActive(false);
		uiControls.SetActive(false);

		yield return new WaitForSeconds(1);

		Gameover();
	}

	public void AddScore(float amount) {
		score += amount;
	}

	void Gameover() {
		// A tie also rewrites the best score. With no saved best, GetFloat returns 0, so the first
		// round always stores one.
		if (score >= PlayerPrefs.GetFloat("BEST")) {
			PlayerPrefs.SetFloat("BEST", score);
        	PlayerPrefs.Save();
		}

		upgradeController.SetXPCount(upgradeController.GetXPCount() + score + bonusXP);

		gameOverBest.text = PlayerPrefs.GetFloat("BEST").ToString();
		gameOverScore.text = score.ToString();

		gameOverXP.text = score.ToString();
		gameoverBonusXP.text = bonusXP.ToString();
		// This is read after SetXPCount, so the total includes this round: 100 saved plus a score
		// of 40 plus a bonus of 5 shows 145.
		gameOverTotalXP.text = upgradeController.GetXPCount().ToString();

		gameOverMenu.SetActive(true);
		
	}

	public void Menu() {
		// The time scale carries over scene loads, so it is reset to 1 here; otherwise the menu
		// would stay frozen after a pause.
		Time.timeScale = 1;
		Application.LoadLevel(0);
	}

	public void Restart() {
		Time.timeScale = 1;
		// A restart from the pause menu would keep its silence; the saved sound setting holds.
		if (PlayerPrefs.GetString("SOUND", "ON") == "ON")
			AudioListener.volume = 1;
		Application.LoadLevel(1);
	}

	public void Resume() {
		if (PlayerPrefs.GetString("SOUND", "ON") == "ON")
			AudioListener.volume = 1;
		pauseMenu.SetActive(false);
		pauseButton.SetActive(true);

		Time.timeScale = 1;
	}

	/// <summary>
	/// Silences audio and freezes time-scaled updates; Resume undoes both, keeping sound off when
	/// it was switched off.
	/// </summary>
	public void Paused() {
		AudioListener.volume = 0;
		pauseMenu.SetActive(true);
		pauseButton.SetActive(false);

		Time.timeScale = 0;
	}
}
