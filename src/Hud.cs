/*
 * The on-foot HUD: the weapon menu the player's guns are added to, the selected item, and a
 * short-lived info text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Hud : MonoBehaviour
{
    public Text infoText;
    public GameObject weaponMenu;
    public int maxItems = 10;
    public List<GameObject> menuItems = new List<GameObject>();
    public int currentItem;

    /// <summary>
    /// Adds the weapon to the menu and returns its slot, or -1 if it is there already or the
    /// menu is full.
    /// </summary>
    public int AddGoToMenu(GameObject item)
    {
        if (menuItems.Contains(item) || menuItems.Count >= maxItems)
        {
            return -1;
        }
        menuItems.Add(item);
        return menuItems.Count - 1;
    }

    public void ChangeInfoText(string text, float seconds)
    {
        infoText.text = text;
        CancelInvoke("ClearInfoText");
        Invoke("ClearInfoText", seconds);
    }

    void ClearInfoText()
    {
        infoText.text = "";
    }

    /// <summary>
    /// Selects the item in the menu slot and shows only that weapon.
    /// </summary>
    public void ItemTouch(int itemNo)
    {
        if (itemNo < 0 || itemNo >= menuItems.Count)
        {
            return;
        }
        currentItem = itemNo;
        for (int i = 0; i < menuItems.Count; i++)
        {
            menuItems[i].SetActive(i == itemNo);
        }
    }

    /// <summary>
    /// Closes the weapon menu after a choice.
    /// </summary>
    public void IndicatorTouch()
    {
        if (weaponMenu != null)
        {
            weaponMenu.SetActive(false);
        }
    }
}
