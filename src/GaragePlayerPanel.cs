/*
 * Drives the garage player panel: outfit preview and purchase, four stat bars and the level and
 * experience display. Start loads owned outfits, the chosen outfit, stat points, stats, level and
 * experience from PlayerPrefs, then calls OnSelect to draw them. Each stat has two bars:
 * playerStatBar holds the committed value and playerStatIncreaseBar the pending one. IncreaseStat
 * spends a point to raise the pending bar, and the SetStatBars coroutine copies pending onto
 * committed once clicks stop for a second. DecreaseStat lowers a pending bar, and ApplyUpgrades
 * commits all four. The upgrade button stays visible while any pending bar is above its committed
 * bar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GaragePlayerPanel : MonoBehaviour
{
    /// <summary>
    /// Shown while this panel is enabled and hidden when it is disabled.
    /// </summary>
    public GameObject playerParent;
    public GameObject playerCanvas;
    public Renderer player;
    /// <summary>
    /// Outfit textures indexed by outfit number; ownedClothes, clothesButtons, clothesNames and
    /// clothesPrices use the same index and need at least as many entries.
    /// </summary>
    public Texture[] playerClothes;
    /// <summary>
    /// Fill amounts from 0 to 1 in 0.1 steps: x health, y armour, z strength, w the fourth bar,
    /// which feeds no derived value here.
    /// </summary>
    public Vector4 playerStats;
    /// <summary>
    /// Committed bars, four entries, matched by index with playerStatIncreaseBar's pending bars.
    /// </summary>
    public Image[] playerStatBar;
    public Image[] playerStatIncreaseBar;
    public bool[] ownedClothes;
    public GameObject[] clothesButtons;
    public string[] clothesNames;
    public Text clothesText;
    /// <summary>
    /// Index of the outfit being previewed; it may be unowned, and it is persisted only when owned.
    /// </summary>
    int currentClothes;
    GameObject clothesPurchaseButton;
    GameObject clothesPurchaseButtonGold;
    GameObject playerUpgradeButton;

    /// <summary>
    /// Per outfit, x is the cash price and y the gold price.
    /// </summary>
    public Vector2[] clothesPrices;

    int statPoints;
    public Text statPointsText;
    /// <summary>
    /// Seconds left before SetStatBars commits the pending bars; each increase resets it to 1.
    /// </summary>
    float statUpdateTime;
    /// <summary>
    /// True while SetStatBars runs, so at most one copy runs at a time.
    /// </summary>
    bool settingStats;

    public Image expGUI;
    public Text playerLevelText;

    void Start()
    {
        // Looked up by scene name, so these objects must exist and be active when Start runs, or
        // later SetActive calls fail on null.
        clothesPurchaseButton = GameObject.Find("ButtonPurchaseClothes");
        clothesPurchaseButtonGold = GameObject.Find("ButtonPurchaseClothesGold");
        playerUpgradeButton = GameObject.Find("ButtonPurchasePlayerUpgrades");
        playerCanvas.SetActive(true);
        // Outfit 0 is always owned, which is why the load loop starts at 1.
        PlayerPrefsHelper.SetBool("ownedClothes0", true);
        ownedClothes[0] = true;
        for (int i = 1; i < playerClothes.Length; i++)
        {
            ownedClothes[i] = PlayerPrefsHelper.GetBool("ownedClothes" + i, false);
        }
        currentClothes = PlayerPrefsHelper.GetInt("currentClothes", 0);
        // Shows each button's "PurchasedClothes" child only for owned outfits.
        for (int i = 0; i < ownedClothes.Length; i++)
        {
            foreach (Transform child in clothesButtons[i].transform)
            {
                if (child.name == "PurchasedClothes")
                {
                    if (ownedClothes[i]) child.gameObject.SetActive(true);
                    else child.gameObject.SetActive(false);
                }
            }
        }

        statPoints = PlayerPrefs.GetInt("playerStatPoints", 0);
        // D2 pads to two digits, e.g. 5 shows as "05".
        statPointsText.text = "Stat Points: " + statPoints.ToString("D2");
        playerStats.x = PlayerPrefsHelper.GetFloat("playerStatsX", 0);
        playerStats.y = PlayerPrefsHelper.GetFloat("playerStatsY", 0);
        playerStats.z = PlayerPrefsHelper.GetFloat("playerStatsZ", 0);
        playerStats.w = PlayerPrefsHelper.GetFloat("playerStatsW", 0);

        playerLevelText.text = PlayerPrefs.GetInt("playerLevel", 1).ToString("D2");
        // Float casts avoid integer division; e.g. 250 of 500 experience gives a half-full bar
        // instead of 0.
        expGUI.fillAmount = (float)PlayerPrefs.GetInt("playerEXP", 0) / (float)PlayerPrefs.GetInt("playerEXPNextLevel", 500);

        OnSelect(currentClothes);
    }

    private void OnEnable()
    {
        playerParent.SetActive(true);
    }

    private void OnDisable()
    {
        // Re-running OnSelect resets both bar rows to playerStats and hides the upgrade button
        // before the panel closes.
        OnSelect(currentClothes);
        playerParent.SetActive(false);
        // Disabling stops SetStatBars, so the next raise must be free to start it again.
        settingStats = false;
    }

    /// <summary>
    /// Resets both bar rows to playerStats and hides the upgrade button, then highlights the chosen
    /// outfit's button, puts its texture on the player and shows both price buttons if it is
    /// unowned. An index outside the outfit range only clears every highlight.
    /// </summary>
    public void OnSelect(int clothes)
    {
        playerUpgradeButton.SetActive(false);
        // The switch maps bar index 0..3 onto the x, y, z and w components of playerStats.
        for (int i = 0; i < 4; i++)
        {
            switch (i)
            {
                case 0:
                    playerStatBar[i].fillAmount = playerStats.x;
                    playerStatIncreaseBar[i].fillAmount = playerStats.x;
                    break;
                case 1:
                    playerStatBar[i].fillAmount = playerStats.y;
                    playerStatIncreaseBar[i].fillAmount = playerStats.y;
                    break;
                case 2:
                    playerStatBar[i].fillAmount = playerStats.z;
                    playerStatIncreaseBar[i].fillAmount = playerStats.z;
                    break;
                case 3:
                    playerStatBar[i].fillAmount = playerStats.w;
                    playerStatIncreaseBar[i].fillAmount = playerStats.w;
                    break;
                default:
                    break;
            }
        }
        for (int j = 0; j < playerClothes.Length; j++)
        {
            foreach (Transform child in clothesButtons[j].transform)
            {
                if (child.name == "SelectedClothes") child.gameObject.SetActive(false);
            }
            if (j == clothes)
            {
                currentClothes = j;
                // Only owned outfits are saved, so a reload returns to the last owned choice and
                // not to a previewed one.
                if(ownedClothes[j]) PlayerPrefsHelper.SetInt("currentClothes", currentClothes);
                if (player != null) player.material.SetTexture("_MainTex", playerClothes[j]);
                clothesPurchaseButton.SetActive(!ownedClothes[j]);
                clothesPurchaseButtonGold.SetActive(!ownedClothes[j]);
                if (!ownedClothes[j])
                {
                    // Each Text child gets the price, e.g. prices (300, 5) show "300" on the cash
                    // button and "5" on the gold button.
                    foreach (Transform child in clothesPurchaseButton.transform)
                    {
                        if (child.GetComponent<Text>()) child.GetComponent<Text>().text = clothesPrices[j].x.ToString();
                    }
                    foreach (Transform child in clothesPurchaseButtonGold.transform)
                    {
                        if (child.GetComponent<Text>()) child.GetComponent<Text>().text = clothesPrices[j].y.ToString();
                    }
                }
                foreach (Transform child in clothesButtons[j].transform)
                {
                    if (child.name == "SelectedClothes") child.gameObject.SetActive(true);
                }
                clothesText.text = clothesNames[j];
            }
        }
    }

    /// <summary>
    /// With true, tries to pay the current outfit's cash price through GarageManager and on success
    /// marks it owned, saves it as current and hides both price buttons. Either way it then
    /// refreshes every owned marker; because of the short-circuit, false skips the payment and only
    /// refreshes.
    /// </summary>
    public void SetPurchasedClothes(bool purchaseClothes = false)
    {
        if (purchaseClothes && GarageManager.instance.SpendMoney((int)clothesPrices[currentClothes].x))
        {
            ownedClothes[currentClothes] = true;
            PlayerPrefsHelper.SetBool("ownedClothes" + currentClothes, true);
            PlayerPrefsHelper.SetInt("currentClothes", currentClothes);
            clothesPurchaseButton.SetActive(false);
            clothesPurchaseButtonGold.SetActive(false);
            AnalyticsHandler.instance.LogEvent("Item Purchased Cash", "Player: Clothes " + "\"" + clothesNames[currentClothes] + "\"" + ", $" + ((int)clothesPrices[currentClothes].x).ToString());
        }

        for (int i = 0; i < playerClothes.Length; i++)
        {
            foreach (Transform child in clothesButtons[i].transform)
            {
                if (child.name == "PurchasedClothes")
                {
                    child.gameObject.SetActive(ownedClothes[i]);
                }
            }
        }
    }
    /// <summary>
    /// Gold version of the purchase; unlike the cash path it plays the bought sound and refreshes
    /// owned markers only when the payment succeeds.
    /// </summary>
    public void SetPurchasedClothesGold()
    {
        if (GarageManager.instance.SpendGold((int)clothesPrices[currentClothes].y))
        {
            SoundManager.instance.PlayBoughtSound();

            ownedClothes[currentClothes] = true;
            PlayerPrefsHelper.SetBool("ownedClothes" + currentClothes, true);
            PlayerPrefsHelper.SetInt("currentClothes", currentClothes);
            clothesPurchaseButton.SetActive(false);
            clothesPurchaseButtonGold.SetActive(false);
            AnalyticsHandler.instance.LogEvent("Item Purchased Gold", "Player: Clothes " + "\"" + clothesNames[currentClothes] + "\"" + ", " + ((int)clothesPrices[currentClothes].y).ToString() + " Gold");

            for (int i = 0; i < playerClothes.Length; i++)
            {
                foreach (Transform child in clothesButtons[i].transform)
                {
                    if (child.name == "PurchasedClothes")
                    {
                        child.gameObject.SetActive(ownedClothes[i]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Costs one stat point per 0.1 raise of the pending bar for stat 0..3, saving the raised stat
    /// and its derived value at once. A full bar costs nothing.
    /// </summary>
    public void IncreaseStat(int stat)
    {
        if (statPoints > 0)
        {
            float amount = playerStatIncreaseBar[stat].fillAmount;
            if (amount < 1.0f)
            {
                SoundManager.instance.PlayButtonSwitchSound();
                playerStatIncreaseBar[stat].fillAmount = amount + 0.1f;
                switch (stat)
                {
                    case 0:
                        playerStats.x = playerStatIncreaseBar[stat].fillAmount;
                        PlayerPrefsHelper.SetFloat("playerStatsX", playerStats.x);
                        // Adding 0.1 before truncating absorbs float drift: a fill of 0.3 stored
                        // as 0.2999 gives 3.099, so 3 steps, and 3*50+200 = 350. The range is 200
                        // at fill 0 to 700 at fill 1.
                        int upgrade = (int)(playerStatIncreaseBar[stat].fillAmount * 10.0f + 0.1f) * 50 + 200;
                        PlayerPrefsHelper.SetInt("playerHealthUpgrade", upgrade);
                        AnalyticsHandler.instance.LogEvent("Player Stats", "Upgrade Health");
                        break;
                    case 1:
                        playerStats.y = playerStatIncreaseBar[stat].fillAmount;
                        PlayerPrefsHelper.SetFloat("playerStatsY", playerStats.y);
                        upgrade = (int)(playerStatIncreaseBar[stat].fillAmount * 10.0f + 0.1f) * 50 + 200;
                        PlayerPrefsHelper.SetInt("playerArmourUpgrade", upgrade);
                        AnalyticsHandler.instance.LogEvent("Player Stats", "Upgrade Armour");
                        break;
                    case 2:
                        playerStats.z = playerStatIncreaseBar[stat].fillAmount;
                        PlayerPrefsHelper.SetFloat("playerStatsZ", playerStats.z);
                        // Strength is steps plus one, e.g. fill 0.3 gives 4; the range is 1 to 11.
                        int strength = (int)(playerStatIncreaseBar[stat].fillAmount * 10.0f + 0.1f) + 1;
                        PlayerPrefsHelper.SetInt("playerStrength", strength);
                        AnalyticsHandler.instance.LogEvent("Player Stats", "Upgrade Strength");
                        break;
                    case 3:
                        // Stat 3 still raises the pending bar and spends a point, but saves
                        // nothing and leaves playerStats.w as it is.
                        break;
                    default:
                        break;
                }
                statPoints--;
                statPointsText.text = "Stat Points: " + statPoints.ToString("D2");
                PlayerPrefs.SetInt("playerStatPoints", statPoints);
                // Restarting the timer makes the committed bars catch up one second after the last
                // click.
                statUpdateTime = 1.0f;
                if (!settingStats) StartCoroutine(SetStatBars());
            }
            else
            {
                // At or past full the bar is held at exactly 1.
                playerStatIncreaseBar[stat].fillAmount = 1.0f;
            }
            if(playerStatIncreaseBar[0].fillAmount > playerStatBar[0].fillAmount ||
                playerStatIncreaseBar[1].fillAmount > playerStatBar[1].fillAmount ||
                playerStatIncreaseBar[2].fillAmount > playerStatBar[2].fillAmount ||
                playerStatIncreaseBar[3].fillAmount > playerStatBar[3].fillAmount)
            { playerUpgradeButton.SetActive(true); }
            else { playerUpgradeButton.SetActive(false); }
        }
    }

    /// <summary>
    /// Counts statUpdateTime down each frame; increases during the wait extend it. Then copies all
    /// four pending bars onto the committed bars and hides the upgrade button.
    /// </summary>
    IEnumerator SetStatBars()
    {
        settingStats = true;
        while(statUpdateTime > 0.0f)
        {
            statUpdateTime -= Time.deltaTime;
            yield return null;
        }
        playerStatBar[0].fillAmount = playerStatIncreaseBar[0].fillAmount;
        playerStatBar[1].fillAmount = playerStatIncreaseBar[1].fillAmount;
        playerStatBar[2].fillAmount = playerStatIncreaseBar[2].fillAmount;
        playerStatBar[3].fillAmount = playerStatIncreaseBar[3].fillAmount;
        statUpdateTime = 0.0f;
        settingStats = false;
        playerUpgradeButton.SetActive(false);
    }

    /// <summary>
    /// Lowers the pending bar by 0.1, but never below the committed bar; e.g. committed 0.3 and
    /// pending 0.35 gives 0.25, so it settles at 0.3. Stat points and saved stats do not change.
    /// </summary>
    public void DecreaseStat(int stat)
    {
        float amount = playerStatIncreaseBar[stat].fillAmount - 0.1f;
        if (amount >= playerStatBar[stat].fillAmount) playerStatIncreaseBar[stat].fillAmount = amount;
        else playerStatIncreaseBar[stat].fillAmount = playerStatBar[stat].fillAmount;

        if (playerStatIncreaseBar[0].fillAmount > playerStatBar[0].fillAmount ||
                playerStatIncreaseBar[1].fillAmount > playerStatBar[1].fillAmount ||
                playerStatIncreaseBar[2].fillAmount > playerStatBar[2].fillAmount ||
                playerStatIncreaseBar[3].fillAmount > playerStatBar[3].fillAmount)
        { playerUpgradeButton.SetActive(true); }
        else { playerUpgradeButton.SetActive(false); }
    }

    /// <summary>
    /// Commits every pending bar to its committed bar and playerStats and saves all four
    /// components. Stat points and the derived health, armour and strength values are not touched.
    /// </summary>
    public void ApplyUpgrades()
    {
        float amount = playerStatIncreaseBar[0].fillAmount;
        playerStatBar[0].fillAmount = amount;
        playerStats.x = amount;

        amount = playerStatIncreaseBar[1].fillAmount;
        playerStatBar[1].fillAmount = amount;
        playerStats.y = amount;

        amount = playerStatIncreaseBar[2].fillAmount;
        playerStatBar[2].fillAmount = amount;
        playerStats.z = amount;

        amount = playerStatIncreaseBar[3].fillAmount;
        playerStatBar[3].fillAmount = amount;
        playerStats.w = amount;

        PlayerPrefsHelper.SetFloat("playerStatsX", playerStats.x);
        PlayerPrefsHelper.SetFloat("playerStatsY", playerStats.y);
        PlayerPrefsHelper.SetFloat("playerStatsZ", playerStats.z);
        PlayerPrefsHelper.SetFloat("playerStatsW", playerStats.w);

        playerUpgradeButton.SetActive(false);
    }


}
