/*
 * Keeps the player's cash and gold in PlayerPrefs through PlayerPrefsHelper and mirrors both into
 * every label in the two Text arrays. Start registers the static instance, loads the stored values
 * into the labels, and 1.6 seconds later sets the NoAdsOnce flag. The spend methods reload the
 * stored balance and refuse any purchase that would leave it negative; otherwise they subtract and
 * save. The give methods add to the in-memory value and save, and SaveData writes both values and
 * refreshes the labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class GarageManager : MonoBehaviour
{
    public static GarageManager instance;

    public Text[] playerMoneyText;
    public Text[] playerGoldText;

    [SerializeField]
    private int playerMoney;
    [SerializeField]
    private int playerGold;

    public GameObject goldPopup;

	// Use this for initialization
	void Start ()
    {
        if(instance != null)
        {
            Destroy(this);
        }
        else
        {
            instance = this;
        }
        LoadData();
        Invoke("NoAdsOnce", 1.6f);
    }

    void NoAdsOnce()
    {
        PlayerPrefsHelper.SetBool("NoAdsOnce", true);
    }
	
	/// <summary>
	/// Reads the stored balance rather than the field, so a value changed elsewhere in PlayerPrefs
	/// is used; for example, a stored 500 with a spend of 600 gives -100, so it returns false and
	/// saves nothing.
	/// </summary>
	public bool SpendMoney(int money)
    {
        playerMoney = PlayerPrefsHelper.GetInt("PlayerMoney");

        if(playerMoney - money < 0)
        {
            return false;
        }
        else
        {
            playerMoney -= money;
            SaveData();
            return true;
        }
    }

    public void GiveMoney(int money)
    {
        playerMoney = playerMoney + money;
        SaveData();
    }

    public bool SpendGold(int gold)
    {
        playerGold = PlayerPrefsHelper.GetInt("PlayerGold");

        if(playerGold - gold < 0)
        {
            // Same check as SpendMoney, but a failed gold purchase also shows goldPopup.
            goldPopup.SetActive(true);
            return false;
        }
        else
        {
            playerGold -= gold;
            SaveData();
            return true;
        }
    }

    public void GiveGold(int gold)
    {
        playerGold = playerGold + gold;
        SaveData();
    }

    // --------------------------------------------------------------
    // PLAYER_DATA - Load / Save
    // --------------------------------------------------------------

    public void LoadData()
    {
        playerMoney = PlayerPrefsHelper.GetInt("PlayerMoney");

        foreach (Text money in playerMoneyText)
        {
            // D7 pads to seven digits, so 1250 shows as 0001250.
            money.text = playerMoney.ToString("D7");
        }
        
        playerGold = PlayerPrefsHelper.GetInt("PlayerGold");

        foreach (Text gold in playerGoldText)
        {
            gold.text = playerGold.ToString("D7");
        }
    }

    public void SaveData()
    {
        PlayerPrefsHelper.SetInt("PlayerMoney", playerMoney);
        foreach (Text money in playerMoneyText)
        {
            money.text = playerMoney.ToString("D7");
        }
        PlayerPrefsHelper.SetInt("PlayerGold", playerGold);
        foreach (Text gold in playerGoldText)
        {
            gold.text = playerGold.ToString("D7");
        }
    }
}
