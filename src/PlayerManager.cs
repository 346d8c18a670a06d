/*
 * Keeps the player's health, armour, level, experience, cash and gold, loading them from
 * PlayerPrefs at Awake. SaveData writes them back after most changes and also refreshes the money
 * and gold texts. Damage drains armour before health. At zero health, PlayerDead pauses time and
 * opens the dead panel, from which the player revives after a video ad or reloads the scene. A
 * static instance and the Behavior Designer global "Player" let other code reach this object, and
 * the global points at the car while driving. It also handles falling off the map, the tank turret
 * cooldown, and hidden-package counts and cash rewards.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using BehaviorDesigner.Runtime;
using DG.Tweening;

public class PlayerManager : MonoBehaviour, IDamageable {

	/// <summary>
	/// Cash paid for each hidden package, and paid again per package by GiveDoublePackageReward.
	/// </summary>
	private const int packageReward = 100;


	/// <summary>
	/// Set in Awake, so the last PlayerManager to awaken is the one other scripts reach.
	/// </summary>
	public static PlayerManager instance;

	private Transform vehicleTransform;

	[SerializeField]
	private bool Alive = true;

	private bool isDriving;

	[SerializeField]
	private float MaxHealth;
	[SerializeField]
	private float Health;
	[SerializeField]
	private float Armour;
	/// <summary>
	/// Not serialized; it is set only by LoadData (default 200) and is the divisor in
	/// NormalizeArmour.
	/// </summary>
	private float MaxArmour;
	[SerializeField]
	private int playerLevel;
	[SerializeField]
	private int playerEXP;
	[SerializeField]
	private int playerExpNextLevel;



	// INTERFACE REFERENCES
	public Image healthGUI;
	public Image armourGUI;
	public Image expGUI;
	public GameObject deadPanel;
	public Text[] playerMoneyText;
	public Text[] playerGoldText;
	public Text playerLevelText;
	[SerializeField]
	private int playerMoney;
	[SerializeField]
	private int playerGold;

	public GameObject bloodFX;

	private PlayerSounds AudioPlayer;

	private PlayerEnterVehicle enterVehicle;

	// How much exp needed for level 2
	private int baseEXPReq = 500;
	// How much exp for killing one police officer on level 1
	private int baseEXPReward = 650;

	// The scale that the required exp for levelling up grows at each level
	private float EXPNextScale = 1.2f;
	// The scale that the exp from killing cops grows at each level
	private float EXPRewardScale = 1.1f;

	// The max player level
	private int maxLevel = 30;

	public Transform deathPos;
	public Transform respawnPos;

	public TankWeapons tank;
	public float tankCooldown = 1f;
	/// <summary>
	/// Seconds left before the turret may fire again. FireTankTurret fires only when this is
	/// exactly 0, which TurretCooldown sets when it ends.
	/// </summary>
	private float tankCooldownRemaining = 0;

	public GameObject packageRewardPopup;
	public DOTweenAnimation hiddenPackagesPopup;

	// Hidden packages count
	int hiddenPackagesTotal;
	/// <summary>
	/// Both counts start at 0 whenever this object is created and are built up only by InitPackage
	/// calls.
	/// </summary>
	int hiddenPackagesCollected;

	void Awake () {
	
		instance = this;

		// The first weapon is always owned
		PlayerPrefsHelper.SetBool("ownedWeapons0", true);

		// Must run before the bars are filled below, because they divide by MaxHealth and
		// MaxArmour, which it loads.
		LoadData();

		// Be in charge of all AI
		if(isDriving)
		{
			// Behavior Designer AI reads this global as its target, so it is pointed at the car
			// while driving and at the player on foot.
			GlobalVariables.Instance.SetVariable("Player", (SharedGameObject)vehicleTransform.gameObject);
		}
		else
		{
			GlobalVariables.Instance.SetVariable("Player", (SharedGameObject)this.gameObject);
		}

		// Health always starts full here whatever was saved, and this call also saves.
		RefillHealth();

		deadPanel.SetActive(false);
		
		healthGUI.fillAmount = NormalizeHealth();
		armourGUI.fillAmount = NormalizeArmour();
	}

	void Start () {
		AudioPlayer = GetComponent<PlayerSounds>();

		enterVehicle = GetComponent<PlayerEnterVehicle>();
	}

	#region DAMAGE AND HEALTH (IDAMAGEABLE)

	/// <summary>
	/// Armour takes the whole hit while it lasts; only the part beyond the remaining armour reaches
	/// health.
	/// </summary>
	public void Damage(float amount, Vector3 hitPos, bool useHit, Vector3 lookAt) 
	{

		if(useHit) 
		{
			// The blood effect faces lookAt and is spawned only when useHit is true.
			GameObject blood = Instantiate(bloodFX, hitPos, Quaternion.identity) as GameObject;
			blood.transform.LookAt(lookAt, Vector3.up);
		}

		float healthLost = 0;

		if(Armour > 0f)
		{
			AudioPlayer.PlayHitSound();

			// calc for lost health
			healthLost = Mathf.Abs(Armour - amount);
			Armour -= amount;
			if(Armour <= 0) // we lost all our armor
			{
				Armour = 0;
				// save new armor for next scenes 
				PlayerPrefsHelper.SetFloat("playerArmour", 0);

				// we " surpassed " our armour so now lose health
				Health -= healthLost;
			}


			// Health can only have dropped in this branch if the armour ran out.
			if(Health <= 0)
			{
				PlayerDead();
			}
		}
		else
		{
			Health -= amount;
			AudioPlayer.PlayHitSound();

			if(Health <= 0)
			{
				PlayerDead();
			}
		}
		// The bars are refreshed after every hit, including a killing one.
		healthGUI.fillAmount = NormalizeHealth();
		armourGUI.fillAmount = NormalizeArmour();
	}

	public float CrimeValue() 
	{
		return 0;
	}

	void PlayerDead()
	{
		// Death costs 150 cash, clamped at 0. Time stays paused from here until CloseDeadPanel
		// sets timeScale back to 1.
		playerMoney -= 150;
		if(playerMoney <= 0)
		{
			playerMoney = 0;
		}

		Time.timeScale = 0;
		Health = 0;
		Alive = false;

		AudioPlayer.PlayDeadSound();

		deadPanel.SetActive(true);

		SaveData();
	}


	public void CloseDeadPanel()
	{
		Time.timeScale = 1;
		deadPanel.SetActive(false);
	}

	public void ClickReviveReward()
	{
		// The ad handler is handed two callbacks: CallBackRevive revives in place, and
		// ClickRespawn reloads the current level.
		VideoAdHandler.instance.ShowAdvertisement(CallBackRevive, ClickRespawn);
	}

	public void ClickRespawn()
	{
		RefillHealth();
		StartCoroutine(FadeManager.instance.FadeIn(Application.loadedLevelName, 0));
	}

	public void CallBackRevive()
	{
		// Unlike RefillHealth alone, this also fills armour to its maximum, and CloseDeadPanel
		// resumes time.
		Armour = MaxArmour;
		RefillHealth();
		CloseDeadPanel();
	}




	#endregion

	// Update is called once per frame
	void Update () {

		if(isDriving)
		{
			// Dropping below deathPos counts as leaving the map. While driving, the player is
			// taken out of the car first, then the player object is moved to respawnPos.
			if(vehicleTransform.position.y < deathPos.position.y)
			{
				enterVehicle.OnExitButton();
				transform.position = respawnPos.position;
				transform.rotation = respawnPos.rotation;
			}
		}
		else
		{
			if(transform.position.y < deathPos.position.y)
			{
				transform.position = respawnPos.position;
				transform.rotation = respawnPos.rotation;
			}
		}
	}

	public void ReloadScene()
	{
		StartCoroutine(
		               FadeManager.instance.FadeIn(
			Application.loadedLevelName, 2));
	}

	public void UpdateArmour()
	{
		// Reads back the saved armour, for use after playerArmour has been written elsewhere.
		Armour = PlayerPrefsHelper.GetFloat("playerArmour", 200);
		armourGUI.fillAmount = NormalizeArmour();
	}

	#region HEALTH, ARMOUR & EXP MANIPULATION

	public void RefillHealth()
	{
		// Leaves Armour unchanged; only its bar is redrawn.
		Health = MaxHealth;
		Alive = true;
		healthGUI.fillAmount = NormalizeHealth();
		armourGUI.fillAmount = NormalizeArmour();
		SaveData();
		return;
	}

	// Gets the normalized values of health
	public float NormalizeHealth()
	{
		// The fraction is used as an Image fill amount; for example, 150 of 200 gives 0.75.
		float amount = Health / MaxHealth;
		return amount;
	}

	// Gets the normalized values of armour
	public float NormalizeArmour()
	{
		float amount = Armour / MaxArmour;
		return amount;
	}

	// Called from ExitVehicle() function in the car, so it can respawn the car and player
	public void ExitVehicleExplosion()
	{
		// Leaves the car, then points the AI global back at the player on foot.
		enterVehicle.OnExitButton();

		GlobalVariables.Instance.SetVariable("Player", (SharedGameObject)this.gameObject);
	}

	public float NormalizeEXP()
	{
		// The float casts avoid integer division, which would give 0 until the bar was full; for
		// example, 300 of 600 gives 0.5.
		float amount = (float)playerEXP / (float)playerExpNextLevel;
		return amount;
	}

	public void Revive()
	{
		// Only restores health and hides the panel; it does not resume time, save, or redraw the
		// bars.
		Health = MaxHealth;
		deadPanel.SetActive(false);
	}

	// The player enters a vehicle
	public void EnterVehicle(Transform drivingCar)
	{
		// Stored so Update can check the car's height and the getters below can find its
		// components.
		vehicleTransform = drivingCar;
		isDriving = true;

		GlobalVariables.Instance.SetVariable("Player", (SharedGameObject)vehicleTransform.gameObject);
	}

	// This is called when the player gets out of a vehicle
	public void ExitVehicle()
	{

		vehicleTransform = null;
		isDriving = false;

		GlobalVariables.Instance.SetVariable("Player", (SharedGameObject)this.gameObject);
	}

	#endregion

	// General bool true if player is currently driving
	public bool IsDriving()
	{
		return isDriving;
	}

	public bool IsAlive()
	{
		return Alive;
	}

	public Transform GetVehicleTransform()
	{
		return vehicleTransform;
	}

	// If the player is driving a traffic car, this will return that car's script
	public CarStats GetCurrentTrafficCar()
	{
		// Null on foot; otherwise searches the vehicle and its parents.
		if(vehicleTransform == null) { return null; }
		return vehicleTransform.GetComponentInParent<CarStats>();
	}

	// If the player is driving a traffic car, this will return that cars HP
	public CarHealth GetCarHealth()
	{
		if(vehicleTransform == null) { return null; }
		// Returns the parent field of the CarHealth found, not that component itself.
		return vehicleTransform.GetComponentInParent<CarHealth>().parent;
	}


	public bool SpendMoney(int money)
	{
		// Spending the exact balance is allowed; asking for more returns false and changes
		// nothing.
		if((playerMoney - money) < 0)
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
		playerMoney += money;
		SaveData();
		return;
	}

	public bool SpendGold(int gold)
	{
		// Same rule as SpendMoney, applied to gold.
		if((playerGold - gold) < 0)
		{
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
		playerGold += gold;
		SaveData();
		return;
	}

	// Gives the player experience
	public void GiveEXP(int exp)
	{
		// Adds experience and carries any surplus across level-ups. For example, at level 1 with
		// 400 of 500, giving 650 leaves 550 over: the level becomes 2, the requirement 600 and EXP
		// 0, then the repeat call stores 550 of 600. At maxLevel the experience is dropped and the
		// bar shown full.
		if(playerLevel < maxLevel) {
			int leftoverEXP = 0;
			bool levelledUp = false;
			if((playerEXP + exp) >= playerExpNextLevel)
			{
				levelledUp = true;
				leftoverEXP = (playerEXP + exp) - playerExpNextLevel;
				playerLevel++;
				playerLevelText.text = playerLevel.ToString("D2");
				// Must follow the level increment, because the requirement is computed from the
				// new level.
				CalculateEXPNext();
				playerEXP = 0;
				PlayerPrefs.SetInt("playerEXPNextLevel", playerExpNextLevel);
				PlayerPrefs.SetInt("playerLevel", playerLevel);
				// Each level-up also adds one saved stat point.
				PlayerPrefs.SetInt("playerStatPoints", 1 + PlayerPrefs.GetInt("playerStatPoints", 0));

				// Update the display
				playerLevelText.text = playerLevel.ToString("D2");
			}
			else
			{
				playerEXP += exp;
			}
			PlayerPrefsHelper.SetInt("playerEXP", playerEXP);
			expGUI.fillAmount = NormalizeEXP();
			if(levelledUp)
			{
				// The recursion stops once the leftover fits the new requirement or the level cap
				// is reached.
				GiveEXP(leftoverEXP);
			}
		}
		else
		{
			// Max player level so just display max exp bar and max level
			expGUI.fillAmount = 1;
			playerLevelText.text = playerLevel.ToString("D2");
		}
		
		SaveData();
	}

	#region SAVE AND LOAD
	public void LoadData()
	{
		// Defaults apply on a fresh save: armour, max health and max armour 200, level 1, EXP 0,
		// requirement baseEXPReq, and money and gold 0.
		Armour = PlayerPrefsHelper.GetFloat("playerArmour", 200);
		MaxHealth = PlayerPrefsHelper.GetInt("playerHealthUpgrade", 200);
		MaxArmour = PlayerPrefsHelper.GetInt("playerArmourUpgrade", 200);
		Health = MaxHealth;

		// Level
		playerLevel = PlayerPrefsHelper.GetInt("playerLevel", 1);
		playerEXP = PlayerPrefsHelper.GetInt("playerEXP", 0);
		playerExpNextLevel = PlayerPrefsHelper.GetInt("playerEXPNextLevel", baseEXPReq);
		expGUI.fillAmount = NormalizeEXP();
		playerLevelText.text = playerLevel.ToString("D2");

		// Money
		playerMoney = PlayerPrefsHelper.GetInt("PlayerMoney", 0);
		foreach(Text moneyText in playerMoneyText)
		{
			// D7 pads to seven digits, so 1250 shows as 0001250.
			moneyText.text = playerMoney.ToString("D7");
		}

		// Gold
		playerGold = PlayerPrefsHelper.GetInt("PlayerGold", 0);
		foreach(Text goldText in playerGoldText)
		{
			goldText.text = playerGold.ToString("D7");
		}
	}

	public void SaveData()
	{
		// Health and armour are not written here; armour is saved by Damage when it runs out and
		// by OnDestroy.
		PlayerPrefsHelper.SetInt("playerLevel", playerLevel);
		PlayerPrefsHelper.SetInt("playerEXP", playerEXP);
		PlayerPrefsHelper.SetInt("playerEXPNextLevel", playerExpNextLevel);
		PlayerPrefsHelper.SetInt("PlayerMoney", playerMoney);
		foreach(Text moneyText in playerMoneyText)
		{
			moneyText.text = playerMoney.ToString("D7");
		}
		PlayerPrefsHelper.SetInt("PlayerGold", playerGold);
		foreach(Text goldText in playerGoldText)
		{
			goldText.text = playerGold.ToString("D7");
		}
	}
	#endregion

	void OnDestroy()
	{
		// Carries armour across scene loads; LoadData and UpdateArmour read it back.
		PlayerPrefsHelper.SetFloat("playerArmour", Armour);
	}

	// Returns the amount of exp rewarded when a player kills an entity
	public int CalculateEXP(float multiplier)
	{
		// The reward grows by 10% per level above 1 and is then scaled by multiplier. Level 3 with
		// multiplier 1 gives 650 × 1.21 = 786.5, truncated to 786.
		float exp = baseEXPReward;
		for(int i = 1; i < playerLevel; i++)
		{
			exp *= EXPRewardScale;
		}
		exp *= multiplier;
		return (int)exp;
	}

	public void CalculateEXPNext()
	{
		// The requirement is 500 × 1.2 raised to (level − 1), truncated: level 2 needs 600, level
		// 3 needs 720.
		float exp = baseEXPReq;
		for(int i = 1; i < playerLevel; i++)
		{
			exp *= EXPNextScale;
		}

		playerExpNextLevel = (int)exp;
		PlayerPrefs.SetInt("playerEXPNextLevel", playerExpNextLevel);
	}

	public void FireTankTurret()
	{
		// Calls made while the cooldown coroutine is running are ignored.
		if(tankCooldownRemaining == 0)
		{
			// Main fire
			tank.FireTurret();
			tankCooldownRemaining = tankCooldown;
			StartCoroutine(TurretCooldown());
		}
	}

	// Called when a hidden package is initialized. If its already collected then it is added. 
	// This way the packages will still show up even if the player has already collected them all
	public void InitPackage(bool alreadyCollected)
	{
		// Each package calls this once as it starts, so the total is complete only after all of
		// them have done so.
		hiddenPackagesTotal++;
		hiddenPackagesCollected += (alreadyCollected ? 1 : 0);
	}

	public void CollectHiddenPackage()
	{
		hiddenPackagesCollected++;
		hiddenPackagesPopup.GetComponent<Text>().text = ("Hidden package collected " + hiddenPackagesCollected + "/" + hiddenPackagesTotal + " +$" + packageReward);
		// Rewinding first makes the popup tween replay from the start on every pickup.
		hiddenPackagesPopup.DORewind();
		hiddenPackagesPopup.DOPlay();
		SoundManager.instance.PlayCashPickupSound();
		GiveMoney(packageReward);

		// The completion popup appears on the pickup that finishes the set.
		if(hiddenPackagesCollected == hiddenPackagesTotal)
		{
			packageRewardPopup.SetActive(true);
		}
	}

	public void GiveDoublePackageReward()
	{
		// Pays 100 per package in the level, matching what collecting them all paid; 10 packages
		// give 1000.
		GiveMoney(packageReward * hiddenPackagesTotal);
		SoundManager.instance.PlayCashPickupSound();
	}

	// Refills every magazine to its maximum
	public void MaxAmmo()
	{
		PlayerAtts playerAtts = GetComponent<PlayerAtts>();
		// Sets each slot to its maximum by index, so maxMagz must be at least as long as
		// currentMagz.
		for(int i = 0; i < playerAtts.currentMagz.Length; i++)
		{
			playerAtts.currentMagz[i] = playerAtts.maxMagz[i];
		}
	}

	// Control how quickly the thing fires
	IEnumerator TurretCooldown()
	{
		while(tankCooldownRemaining > 0)
		{
			tankCooldownRemaining -= Time.deltaTime;
			// The fill amount is the remaining seconds, so with the default 1-second cooldown the
			// bar runs from 1 down to 0.
			enterVehicle.tankFireCooldown.fillAmount = tankCooldownRemaining;
			yield return null;
		}
		// Clears the negative remainder so the exact zero check in FireTankTurret passes.
		tankCooldownRemaining = 0;
	}
}
