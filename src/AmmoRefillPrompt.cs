/*
 * Offers to refill ammo by watching a reward video or by paying 150 cash, then hides the prompt.
 */
using UnityEngine;

public class AmmoRefillPrompt : MonoBehaviour
{
	public void RefillAmmoByVideoReward()
	{
		AdsMaster.instance.RewardVideo(AdsMaster.RewardType.RefillAmmo);
		CloseMenu();
	}

	public void RefillAmmoByCash()
	{
		// The refill and the close happen only when SpendMoney reports the 150 was paid. Otherwise
		// the prompt stays open.
		if (PlayerManager.instance.SpendMoney(150))
		{
			for (int i = 0; i < 10; i++)
			{
				if (PlayerPrefs.HasKey("playerAmmo" + i))
				{
					PlayerPrefsHelper.SetInt("playerAmmo" + i, PlayerPrefsHelper.GetInt("playerAmmoMax" + i));
				}
			}
			if (PlayerManager.instance != null)
			{
				PlayerManager.instance.MaxAmmo();
			}
			CloseMenu();
		}
	}

	public void CloseMenu()
	{
		// Scaling to zero hides the prompt while leaving the object active.
		transform.localScale = Vector3.zero;
	}
}
