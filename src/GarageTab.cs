/*
 * SetTab activates the tab at index t and tints its button selectedColor, hiding and tinting all
 * others deselectedColor; an index outside the array hides every tab.
 */
using UnityEngine;
using UnityEngine.UI;

public class GarageTab : MonoBehaviour
{
    public GameObject[] tabs;
    public Image[] tabButtons;
    public Color selectedColor;
    public Color deselectedColor;
    public void SetTab(int t)
    {
        for (int i = 0; i < tabs.Length; i++)
        {
            if (i == t)
            {
                tabs[i].SetActive(true);
                tabButtons[i].color = selectedColor;
            }
            else
            {
                tabs[i].SetActive(false);
                tabButtons[i].color = deselectedColor;
            }
        }
    }
}
