/*
 * Gives the player their saved owned weapons and then a wrench at Start. Weapons are read in
 * groups of three indices. Within a group, an owned weapon is given only when the next index isn't
 * owned, while the last weapon of each group is given whenever it is owned. Each weapon given is
 * registered with the HUD menu. If that succeeds, it is added to the PlayerAtts Guns list, and for
 * guns its rigidbody is made kinematic and its colliders are turned off.
 */
using UnityEngine;

public class GivePlayerWeapon : MonoBehaviour {

	public GameObject[] weaponObjects;

	public GameObject wrenchObject;

	private SetupAndUserInput userInput;
	private PlayerAtts plAtts;

	void Start () {
		
		userInput = GetComponent<SetupAndUserInput>();
		plAtts = GetComponent<PlayerAtts>();
		// For indices 0 to 2 with 0 and 1 owned: 0 is skipped because 1 is owned, and 1 is given
		// because 2 is not.
		for(int i = 0; i < weaponObjects.Length; i++)
		{
			if(PlayerPrefs.HasKey("ownedWeapons" + i))
			{
				// Always display this one
				if((i+1) % 3 == 0)
				{
					GiveWeapon(i);
				}
				// Display this one only if the one after it isn't owned
				else if((i+1) % 3 == 2)
				{
					if(PlayerPrefs.HasKey("ownedWeapons" + (i+1))){}
					else
						GiveWeapon(i);
				}
				else
				{
					// Only display if the one after it isn't owned
					if(PlayerPrefs.HasKey("ownedWeapons" + (i+1))){}
					else
					{
						GiveWeapon(i);
					}
				}
			}
		}
		GiveWrench();
	}

	void GiveWrench () 
	{
		if(plAtts.hud.AddGoToMenu(wrenchObject) != -1)
		{
			// Add the gun to the list of guns available for this player
			plAtts.Guns.Add(wrenchObject);
			if(wrenchObject.GetComponent<GunAtt>())
			{
				wrenchObject.GetComponent<Rigidbody>().isKinematic = true;
				wrenchObject.GetComponent<BoxCollider>().enabled = false;
				wrenchObject.GetComponent<SphereCollider>().enabled = false;
			}
		}
	}

	void GiveWeapon(int i)
	{
		weaponObjects[i].SetActive(true);
		if(plAtts.hud.AddGoToMenu(weaponObjects[i]) != -1)
		{
			// Add the gun to the list of guns available for this player
			plAtts.Guns.Add(weaponObjects[i]);
			if(weaponObjects[i].GetComponent<GunAtt>())
			{
				weaponObjects[i].GetComponent<Rigidbody>().isKinematic = true;
				weaponObjects[i].GetComponent<BoxCollider>().enabled = false;
				weaponObjects[i].GetComponent<SphereCollider>().enabled = false;
			}
		}
	}
}
