/*
 * Fires the player's four weapons and runs their button cooldowns. Start shows the Mine, Flame and
 * Neutron buttons only when the UpgradeController reports a positive step for their Locked
 * entries. FireWeapon, given a weapon name, starts FiringWeapon with the matching prefab. That
 * coroutine reads shot count, interval and cooldown from upgrade steps, spawns the shots at the
 * Weapon Spawn Point, then counts the cooldown down on the button text before enabling the button
 * again. A name outside Rocket, Mine, Flame and Neutron fires nothing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class WeaponController : MonoBehaviour
{
    public GameObject rocket;
    public GameObject flame;
    public GameObject neutron;
    public GameObject mine;
    public GameObject rocketButton;
    public GameObject flameButton;
    public GameObject neutronButton;
    public GameObject mineButton;
    public AudioClip rocketSfx;
    public AudioClip flameSfx;
    public AudioClip neutronSfx;
    public AudioClip mineSfx;
    
    private Transform weaponSpawnPoint;
    private UpgradeController upgradeController;
    
    void Awake()
    {
        weaponSpawnPoint = transform.FindChild("Weapon Spawn Point").transform;
        upgradeController = GameObject.FindGameObjectWithTag("UpgradeController").GetComponent<UpgradeController>();
    }

    void Start()
    {
        CheckUnlocked();    
    }

    private void CheckUnlocked()
    {
        if (upgradeController.GetUpgradeStep("Mine Locked") > 0)
            mineButton.SetActive(true);
        if (upgradeController.GetUpgradeStep("Flame Locked") > 0)
            flameButton.SetActive(true);
        if (upgradeController.GetUpgradeStep("Neutron Locked") > 0)
            neutronButton.SetActive(true);
    }

    /// <summary>
    /// Names are compared case-sensitively, and any other string starts no coroutine.
    /// </summary>
    public void FireWeapon(string weaponName)
    {
        if (weaponName == "Rocket")
        {
            StartCoroutine(FiringWeapon(rocket));
        }
        if (weaponName == "Mine")
        {
            StartCoroutine(FiringWeapon(mine));
        }
        if (weaponName == "Flame")
        {
            StartCoroutine(FiringWeapon(flame));
        }
        if (weaponName == "Neutron")
        {
            StartCoroutine(FiringWeapon(neutron));
        }
    }

    IEnumerator FiringWeapon(GameObject weapon)
    {
        WeaponSystem mWeaponSystem = weapon.GetComponent<WeaponSystem>();
        // GetWeaponButton maps only the four names, so the prefab's name decides which button this
        // volley locks.
        Button localButton = GetWeaponButton(weapon).GetComponent<Button>();
        Text localButtonText = localButton.GetComponentInChildren<Text>();
        Image localButtonImage = localButton.transform.FindChild("Image").GetComponentInChildren<Image>(); 
        float localFireRate = 0;
        float localFireAmount = 0;
        float localCoolDown = 0;
        AudioClip localWeaponSfx = null;

        if (weapon.name == "Rocket") //Kind of sloppy, but i was out of time!
        {
            //path straigth from the upgradeController, that's how bad it is!    //* -1 * 0.1f because of upgradeVal to Time conversion!
            localFireRate = upgradeController.GetUpgradeStep("Rocket Rate") * -1 * 0.1f;
            localFireAmount = upgradeController.GetUpgradeStep("Rocket Amount");
            // Timing steps are negated. For example, a Rocket Rate of -5 gives shots 0.5 s apart,
            // and a CoolDown of -3 gives 3 seconds.
            localCoolDown = upgradeController.GetUpgradeStep("Rocket CoolDown") * -1;
            localWeaponSfx = rocketSfx;
        }
        if (weapon.name == "Mine")
        {
            localFireRate = upgradeController.GetUpgradeStep("Mine Rate") * -1 * 0.1f;
            localFireAmount = upgradeController.GetUpgradeStep("Mine Amount");
            localCoolDown = upgradeController.GetUpgradeStep("Mine CoolDown") * -1;
            localWeaponSfx = mineSfx;
        }
        if (weapon.name == "Flame")
        {
            // Flame has no rate upgrade: its shots come 0.3 s apart, and Flame Duration sets how
            // many there are.
            localFireRate = 0.3f;
            localFireAmount = upgradeController.GetUpgradeStep("Flame Duration");
            localCoolDown = upgradeController.GetUpgradeStep("Flame CoolDown") * -1;
            localWeaponSfx = flameSfx;
        }
        if (weapon.name == "Neutron")
        {
            localFireRate = 0;
            localFireAmount = 1;
            localCoolDown = upgradeController.GetUpgradeStep("Neutron CoolDown") * -1;
            localWeaponSfx = neutronSfx;
        }
        
        string originalText = localButtonText.text;
        // A coroutine runs synchronously up to its first yield, so the button is already disabled
        // when FireWeapon returns. This blocks a second press mid-volley.
        localButton.interactable = false;
        
      
        
        
        // Fires localFireAmount shots, waiting localFireRate between them but not after the last.
        // An amount below 1 fires nothing. For example, Rocket Amount 3 at rate 0.5 takes 1 s.
        for (int i = 1; i <= localFireAmount; i++)
        {
            Instantiate(weapon, weaponSpawnPoint.position, transform.rotation);
            GetComponent<AudioSource>().PlayOneShot(localWeaponSfx);
            if (i == localFireAmount)
                break;
            yield return new WaitForSeconds(localFireRate);
        }
        localButtonImage.enabled = false;      
        // Each 0.1 s tick shows the remaining time to one decimal and subtracts 0.1. A cooldown of
        // 3 shows 3.0, 2.9 and so on for about 3.1 s before the button comes back.
        while (localCoolDown >= 0)
        {
            yield return new WaitForSeconds(0.1f);
            localButtonText.text = localCoolDown.ToString("f1");
            localCoolDown -= 0.1f;
        }
        localButtonImage.enabled = true;
        localButton.interactable = true;
        localButtonText.text = originalText;
    }

    private GameObject GetWeaponButton(GameObject weapon)
    {
        GameObject weaponButton = null;
        switch (weapon.transform.name)
        {
            case "Rocket":
                weaponButton = rocketButton;
                break;
            case "Mine":
                weaponButton = mineButton;
                break;
            case "Flame":
                weaponButton = flameButton;
                break;
            case "Neutron":
                weaponButton = neutronButton;
                break;
        }
        return weaponButton;
    }
  
    
}
