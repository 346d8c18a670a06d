/*
 * Lets the player pick up the weapon this trigger belongs to. Start finds the input and attribute
 * components on the Player-tagged object. While the player stays inside the trigger, each physics
 * step shows a pickup message and tries to add the weapon to the HUD menu.
 */
using UnityEngine;


[RequireComponent(typeof(BoxCollider))]
public class WeaponTakeSimple : MonoBehaviour 
{
    private SetupAndUserInput userInput;
    private PlayerAtts plAtts;
    
    void Start ()
    {
        userInput = GameObject.FindGameObjectWithTag ("Player").GetComponent<SetupAndUserInput> ();
        plAtts = userInput.GetComponent<PlayerAtts> ();
    }
    
    public void OnTriggerStay (Collider col)
    {
        if (!col.CompareTag ("Player")) 
        {
            return;
        }
        
        plAtts.hud.ChangeInfoText ("Picked up " + GetComponent<GunAtt>().weaponName, 0.2f);
        
        // A result other than -1 means the HUD accepted the weapon. It then joins the player's
        // guns and is parked far below the level with physics and both colliders off, which also
        // ends further trigger calls; the message above appears even when the menu refuses.
        if (plAtts.hud.AddGoToMenu (this.gameObject) != -1)
        {
            plAtts.Guns.Add (this.gameObject);
            
            if (this.gameObject.GetComponent<GunAtt>())
            {
                this.gameObject.GetComponent<Rigidbody>().isKinematic = true;
                this.gameObject.GetComponent<BoxCollider>().enabled = false;
                this.gameObject.GetComponent<SphereCollider>().enabled = false;
                this.gameObject.transform.position = new Vector3 (0, -300, 0);
            }
        }
    }
}
