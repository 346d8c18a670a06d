/*
 * Passes an item tap to the Hud only when this object's Image has an alpha of at least 0.1, so
 * faded-out buttons ignore taps.
 */
using UnityEngine;
using UnityEngine.UI;

public class TransparentButtonCheck : MonoBehaviour {

    public Hud hud;

    public void CheckTransparency(int itemNo)
    {
        Image myImage = GetComponent<Image>();

        if(myImage.color.a >= 0.1f)
        {
            hud.ItemTouch(itemNo);
            hud.IndicatorTouch();
        }
    }
}
