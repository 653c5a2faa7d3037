/*
 * Manages the upgrade menu, together with the XP and upgrade levels stored in PlayerPrefs. Upgrade
 * levels are read from keys made of the upgrade name plus Step. XP is kept under the XP key and is
 * saved on every write. Opening or closing the menu first resets it to its first tab, with every
 * upgrade panel hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeController : MonoBehaviour {
	
	// Upgrade tabs
	public GameObject[] allUpgradeTabs;

	// All upgrades under the other tabs
	public GameObject[] allUpgrades;

	Text xpValueText;
	GameObject upgradeMenu;

	float xpCount;

	Animator animator;

	void Awake()
	{
		upgradeMenu = transform.FindChild("Upgrades").gameObject;
		xpValueText = upgradeMenu.transform.FindChild("Total XP").FindChild("Value").GetComponent<Text>();

		animator = GetComponentInChildren<Animator>();

	}

	void Start () 
	{
		AchievementChecker();
	}

	public void QuickFix()
	{
		for(int i = 0; i < allUpgrades.Length; i++)
		{
			allUpgrades[i].SetActive(false);
		}

		upgradeMenu.SetActive(false);

		ChangeTab(allUpgradeTabs[0]);

	}

	public void ToggleUpgradeMenu(bool toggle) {
		QuickFix();
		upgradeMenu.SetActive(toggle);

		if (toggle) {
			animator.SetBool("Open", true);
		} else {
			animator.SetBool("Open", false);
		} 
		UpdateXPCount();
	}

	public float GetUpgradeStep(string upgradeName)
	{
		// A missing key logs an error and falls through to a return value of 0.
		if(PlayerPrefs.HasKey(upgradeName + "Step"))
		{
			return PlayerPrefs.GetFloat(upgradeName +"Step");
		}
		else
		{
			Debug.LogError("Unable to find upgrade, please use the exact name");
		}

		return 0.0f;
	}

	public void ChangeTab(GameObject tab)
	{
		for(int i = 0; i < allUpgradeTabs.Length; i++)
		{
			if(allUpgradeTabs[i] == tab)
			{
				// The selected tab is fully opaque and shows its first child; the others drop to
				// alpha 100 of 255 and hide theirs.
				allUpgradeTabs[i].GetComponent<Image>().color = new Color32(255, 255 , 255 ,255);
				allUpgradeTabs[i].transform.GetChild(0).gameObject.SetActive(true);
			}
			else
			{
				allUpgradeTabs[i].GetComponent<Image>().color = new Color32(255, 255 , 255 ,100);
				allUpgradeTabs[i].transform.GetChild(0).gameObject.SetActive(false);
			}

		}

	}

	public void UpdateXPCount()
	{ 
		// With no saved XP, GetFloat returns 0, so the label shows 0.
		xpValueText.text = PlayerPrefs.GetFloat("XP").ToString();
	}

	public float GetXPCount()
	{
		return PlayerPrefs.GetFloat("XP", 0);
	}

	public void SetXPCount(float value)
	{
		PlayerPrefs.SetFloat("XP", value);
        PlayerPrefs.Save();
	}

	void SaveAllUpgrades()
	{

	}

	void AchievementChecker()
	{

	}
}
