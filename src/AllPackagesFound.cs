/*
 * Lets the all-packages-found panel start a double-package reward video, or simply close itself.
 */
using UnityEngine;

public class AllPackagesFound : MonoBehaviour
{
	public void DoubleReward()
	{
		AdsMaster.instance.RewardVideo(AdsMaster.RewardType.DoublePackages);
		ContinueClick();
	}

	public void ContinueClick()
	{
		gameObject.SetActive(false);
	}
}
