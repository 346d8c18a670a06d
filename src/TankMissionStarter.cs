/*
 * Shows the tank mission panels and plays a mission sound on the first frame that tank input is
 * enabled after having been disabled. hasShown is cleared while input is off and set again when
 * the panels appear. It starts true, so nothing is shown until input has been off at least once.
 * Nothing is shown while a mission is under way.
 */
using UnityEngine;

public class TankMissionStarter : MonoBehaviour
{
    private AxisCarController tank;
    private TankData tankData;
    private bool canShow = true;
    private bool hasShown = true;

    void Start()
    {
        tank = GetComponent<AxisCarController>();
        canShow = true;
        hasShown = true;
        tankData = FindObjectOfType<TankData>();
    }

    void Update()
    {
        canShow = (tank.inputEnabled && !MissionManager.instance.IsCurrentlyOnAMission);

        if (!canShow && !tank.inputEnabled)
        {
            hasShown = false;
        }
        else if (canShow && !hasShown)
        {
            hasShown = true;
            tankData.MissionPanel.SetActive(true);
            tankData.TankFrenzyPanel.SetActive(true); 
            SoundManager.instance.PlayMissionSound(5);
        }
    }
}
