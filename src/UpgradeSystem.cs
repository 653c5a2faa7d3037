/*
 * Drives one upgrade entry. Its cost and step are kept in PlayerPrefs under the GameObject's name
 * plus "Cost" or "Step", and they are shown in child UI elements. Buying spends XP held by the
 * tagged UpgradeController. Start seeds any missing keys from the inspector values and refreshes
 * the UI, OnEnable refreshes it whenever the entry reappears, and every purchase attempt saves and
 * refreshes too.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeSystem : MonoBehaviour {

    public float Cost;
    public float costIncriment;
    public float costMultiplier;
    public float initialStep;
    public float stepIncriment;
    public float maxStep;
    public bool unlockable;
    public GameObject LockedItem;
    public string sliderTextSuffix;

    private Text costText;
    private Slider stepSlider;
    private Text stepSliderText;
    private Button purchaseButton;

    private UpgradeController upgradeController;

    void Awake ()
    {
        upgradeController = GameObject.FindGameObjectWithTag("UpgradeController").GetComponent<UpgradeController>();
        costText = transform.FindChild("Cost").GetComponent<Text>();
        stepSlider = transform.FindChild("Step").GetComponent<Slider>();
        stepSliderText = stepSlider.transform.FindChild("Text").GetComponent<Text>();
        purchaseButton = transform.FindChild("Button").GetComponent<Button>();
    }

    void Start ()
    {
        SetUpgrades();
        UpdateUI();
    }

    /// <summary>
    /// Unity calls OnEnable before the first Start. On a fresh save, this first refresh reads
    /// unsaved keys, which PlayerPrefs returns as 0, until Start seeds them and refreshes again.
    /// </summary>
    void OnEnable()
    {
        UpdateUI();
    }

    /// <summary>
    /// Reading with the inspector value as the fallback and writing it back keeps saved progress
    /// while creating any missing key.
    /// </summary>
    private void SetUpgrades()
    {
        string localCost = transform.name + "Cost";
        string localStep = transform.name + "Step";
        PlayerPrefs.SetFloat(localCost, PlayerPrefs.GetFloat(localCost, Cost));
        PlayerPrefs.SetFloat(localStep, PlayerPrefs.GetFloat(localStep, initialStep));
        PlayerPrefs.Save();
    }


    public float GetUpgradeValues(string upgradeValue)
    {
       return PlayerPrefs.GetFloat((transform.name + upgradeValue));
    }


    /// <summary>
    /// Writes the result without calling Save, so the caller must save. An operator other than '+',
    /// '*' or '-' stores currentValue unchanged. For example, ("Step", 2, '+', 1) stores 3.
    /// </summary>
    public void IncrimentUpgradeValues(string upgradeValue, float currentValue, char opperator, float incrimentValue)
    {
        string localUpgradeValue = transform.name + upgradeValue;
        switch (opperator)
        {
            case '+':                
                currentValue += incrimentValue;
            break;
            case '*':
                currentValue *= incrimentValue;
                break;
            case '-':
                currentValue -= incrimentValue;
                break;
            default:
                break;
        }
        PlayerPrefs.SetFloat(localUpgradeValue, currentValue);
    }

  

    public void AttemptUpgradePurchase()
    {
        float xpCount = upgradeController.GetXPCount();
        float localCost = GetUpgradeValues("Cost"); 
        float localStep = GetUpgradeValues("Step");
        // Buying needs enough XP and a step still below maxStep. On failure nothing changes, but
        // the prefs are still saved and the UI refreshed.
        if (xpCount >= localCost && localStep < maxStep)
        {
            upgradeController.SetXPCount(xpCount - localCost);
            IncrimentUpgradeValues("Step", localStep, '+', stepIncriment);
            if(costIncriment > 0)
            IncrimentUpgradeValues("Cost", localCost, '+', costIncriment);
            // The multiplier applies to the cost after the increment. E.g. cost 100, +50, *2 saves 300.
            if (costMultiplier > 0)
            IncrimentUpgradeValues("Cost", GetUpgradeValues("Cost"), '*', costMultiplier);
        }
            PlayerPrefs.Save();
            UpdateUI();
    }

    private void UpdateUI()
    {
        upgradeController.UpdateXPCount();
        costText.text = GetUpgradeValues("Cost").ToString() + "xp";       
        stepSlider.minValue = initialStep;
        stepSlider.maxValue = maxStep;
        stepSlider.value = GetUpgradeValues("Step");
        // When maxStep is not positive, steps are kept as negatives and shown negated. For
        // example, a stored step of -3 reads as "3" plus the suffix.
        if (maxStep > 0)
        {
            stepSliderText.text = stepSlider.value.ToString() + " " + sliderTextSuffix;
        }
        else
        {
            stepSliderText.text = (stepSlider.value * -1).ToString() + " " + sliderTextSuffix;
        }

        // The purchase button hides once Step reaches maxStep or steps past it.
        if (GetUpgradeValues("Step") >= maxStep)
        {
            costText.text = string.Empty;
            purchaseButton.transform.gameObject.SetActive(false);
        }

        if (upgradeController.GetXPCount() < GetUpgradeValues("Cost"))
        {
            purchaseButton.interactable = false;
        }
        else
        {
            purchaseButton.interactable = true;
        }

        // An unlockable entry needs only one purchase. Once its step is positive it activates
        // LockedItem and deactivates itself.
        if (unlockable)
        {
            if(GetUpgradeValues("Step") > 0)
            {
                LockedItem.SetActive(true);
                gameObject.SetActive(false);
            }
        }
        
    }

}
