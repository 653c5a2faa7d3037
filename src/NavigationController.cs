/*
 * Handles the main menu. At start it applies the saved SOUND setting to the listener and to the on
 * and off icons. It also saves changes from the sound buttons, loads the game scene, opens links,
 * and maps Escape to closing the upgrade menu or quitting.
 */
using UnityEngine;

public class NavigationController : MonoBehaviour {
	
	public GameObject SoundOffSprite;
	public GameObject SoundOnSprite;
	public GameObject upgradeMenu;

	public GameObject navigationMenu;

	void Start() {
		checkSound();
	}

	void checkSound() {
		if (PlayerPrefs.GetString("SOUND", "ON") == "ON") {
			AudioListener.volume = 1;
			SoundOffSprite.SetActive(false);
			SoundOnSprite.SetActive(true);
		} else {
			AudioListener.volume = 0;
			SoundOffSprite.SetActive(true);
			SoundOnSprite.SetActive(false);
		}
	}

	public void LoadGame() {
		Application.LoadLevel(1);
	}

	public void ToggleSound() {
		// The visible icon stands for the current state, so the icons and the saved setting must
		// stay in step for a toggle to flip correctly.
		if(SoundOnSprite.activeInHierarchy == true) {
			SoundOffSprite.SetActive(true);
			SoundOnSprite.SetActive(false);
			AudioListener.volume = 0;
			PlayerPrefs.SetString("SOUND", "OFF");
		} else {
			SoundOffSprite.SetActive(false);
			SoundOnSprite.SetActive(true);
			AudioListener.volume = 1;
			PlayerPrefs.SetString("SOUND", "ON");
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Forces sound on whatever its current state, unlike ToggleSound.
	/// </summary>
	public void SoundOn() {
		SoundOffSprite.SetActive(false);
		SoundOnSprite.SetActive(true);
		AudioListener.volume = 1;
		PlayerPrefs.SetString("SOUND", "ON");
		PlayerPrefs.Save();
	}

	public void LoadWeb(string link) {
		Application.OpenURL(link);
	}

	void Update(){

	 	// GetKeyDown fires once a press, so a press that closes the upgrade menu does not quit too.
	 	if (Input.GetKeyDown(KeyCode.Escape)) {
			if (upgradeMenu.activeInHierarchy == false) {
				Application.Quit();
			} else if (upgradeMenu.activeInHierarchy == true) {
				upgradeMenu.SetActive(false);	
			}
		}
	}
}
