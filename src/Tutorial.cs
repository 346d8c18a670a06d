/*
 * Runs the first-run controls tutorial. On a first launch it shrinks the game controls to zero
 * scale and shows TutorialPanel. Each public step method then scales one control group back up and
 * plays its DOTween fade to draw attention to it. ObjectFader keeps one fade running at a time by
 * pausing the previous panel's tween and restoring its alpha. The finish step records
 * ShowedTutorial, restores the controls and disables the GraphicRaycaster, which is also disabled
 * at once on later launches.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour
{
    public GraphicRaycaster graphicRaycaster;

    public GameObject TutorialIntro;
    public GameObject TutorialPanel;
    public GameObject ControlSticks;
    public GameObject EnterVehicleButton;
    public GameObject ShootButtonRight;
    public GameObject ShootButtonLeft;
    public GameObject MiniMap;
    public GameObject BulletIndicators;
    public GameObject WeaponBorders;
    public GameObject TopRightMenu;
    public GameObject DrivingPanel;
    public GameObject Garage;

    /// <summary>
    /// Scales used to hide controls (zero) and show them (one); the shoot buttons use
    /// OriginalShootbuttonScale instead.
    /// </summary>
    Vector3 ScaleOne = new Vector3 (1,1,1);
    Vector3 ScaleZero = new Vector3(0,0,0);
    public Vector3 OriginalShootbuttonScale;

    public GameObject lastPanel;

    void Start()
    {
        // Only the presence of the key matters here, not its value.
        if (!PlayerPrefs.HasKey("ShowedTutorial"))
        {
            SetInActive();
            TutorialPanel.SetActive(true);
            AnalyticsHandler.instance.LogEvent("Tutorial", "Started");
        }
        else
        {
            graphicRaycaster.enabled = false;
        }
    }

    /// <summary>
    /// Hiding by zero scale keeps the objects active while they are invisible.
    /// </summary>
    void SetInActive()
    {
        ControlSticks.transform.localScale = ScaleZero;
        ShootButtonRight.transform.localScale = ScaleZero;
        ShootButtonLeft.transform.localScale = ScaleZero ;
        MiniMap.transform.localScale = ScaleZero;
        BulletIndicators.transform.localScale = ScaleZero;
        WeaponBorders.transform.localScale = ScaleZero;
        TopRightMenu.transform.localScale = ScaleZero;
        DrivingPanel.transform.localScale = ScaleZero;
        Garage.transform.localScale = ScaleZero;
        EnterVehicleButton.transform.localScale = ScaleZero;
    }

    public void StartTutorial()
    {
        TutorialIntro.SetActive(false);
        StepOneControleSticks();
    }

    public void StepOneControleSticks()
    {
        SoundManager.instance.PlayButtonSound();
        ControlSticks.transform.localScale = ScaleOne;
        ObjectFader(ControlSticks);
    }

    public void StepTwoShootButtons()
    {
        SoundManager.instance.PlayButtonSound();
        // The shoot buttons return to their configured scale rather than to one, and only the
        // right button gets the fade.
        ShootButtonRight.transform.localScale = OriginalShootbuttonScale;
        ShootButtonLeft.transform.localScale = OriginalShootbuttonScale;
        ObjectFader(ShootButtonRight);
    }

    public void StepThreeMiniMap()
    {
        SoundManager.instance.PlayButtonSound();
        MiniMap.transform.localScale = ScaleOne;
        ObjectFader(MiniMap);
    }

    public void StepFourWeapons()
    {
        SoundManager.instance.PlayButtonSound();
        BulletIndicators.transform.localScale = ScaleOne;
        WeaponBorders.transform.localScale = ScaleOne;
        ObjectFader(WeaponBorders);
    }

    public void StepFiveHealthShieldXP()
    {
        SoundManager.instance.PlayButtonSound();
        TopRightMenu.transform.localScale = ScaleOne;
        ObjectFader(TopRightMenu);
    }

    public void StepSixDriving()
    {
        SoundManager.instance.PlayButtonSound();
        // The driving step swaps the control sticks for the driving panel, and the garage step
        // swaps them back.
        ControlSticks.transform.localScale = ScaleZero;
        DrivingPanel.transform.localScale = ScaleOne;
        ObjectFader(DrivingPanel);
    }

    public void StepSevenGarage()
    {
        SoundManager.instance.PlayButtonSound();
        DrivingPanel.transform.localScale = ScaleZero;
        ControlSticks.transform.localScale = ScaleOne;
        Garage.transform.localScale = ScaleOne;
        ObjectFader(Garage);
    }

    /// <summary>
    /// Writing ShowedTutorial makes Start skip the tutorial on later launches.
    /// </summary>
    public void StepEightFinish()
    {
       
        AnalyticsHandler.instance.LogEvent("Tutorial", "Finished");
        SoundManager.instance.PlayButtonSound();
        PlayerPrefs.SetInt("ShowedTutorial", 1);
        TutorialPanel.SetActive(false);
        graphicRaycaster.enabled = false;
        StopFader();
        SetActive();
    }

    /// <summary>
    /// Restores the controls hidden by SetInActive, except DrivingPanel, which stays at zero scale.
    /// </summary>
    void SetActive()
    {
        ControlSticks.transform.localScale = ScaleOne;
        ShootButtonRight.transform.localScale = OriginalShootbuttonScale;
        ShootButtonLeft.transform.localScale = OriginalShootbuttonScale;
        MiniMap.transform.localScale = ScaleOne;
        BulletIndicators.transform.localScale = ScaleOne;
        WeaponBorders.transform.localScale = ScaleOne;
        TopRightMenu.transform.localScale = ScaleOne;
        Garage.transform.localScale = ScaleOne;
        EnterVehicleButton.transform.localScale = ScaleOne;
    }

    /// <summary>
    /// Same reset as the start of ObjectFader; both expect lastPanel to carry a DOTweenAnimation
    /// and a CanvasGroup.
    /// </summary>
    public void StopFader()
    {
        if (lastPanel != null)
        {
            lastPanel.GetComponent<DG.Tweening.DOTweenAnimation>().DOPause();
            lastPanel.GetComponent<CanvasGroup>().alpha = 1;
        }
    }

    /// <summary>
    /// Pauses the previous panel's tween and sets its alpha back to 1 so it is not left half faded,
    /// then plays the new panel's tween and remembers that panel.
    /// </summary>
    void ObjectFader(GameObject panel)
    {
        if (lastPanel != null)
        {
            lastPanel.GetComponent<DG.Tweening.DOTweenAnimation>().DOPause();
            lastPanel.GetComponent<CanvasGroup>().alpha = 1;
        }
        panel.GetComponent<DG.Tweening.DOTweenAnimation>().DOPlay();
        lastPanel = panel;
    }
}
