/*
 * Knows whether a mission is under way and ends it on abort, stopping the mission timer.
 */
using UnityEngine;

public class MissionManager : MonoBehaviour
{
    public static MissionManager instance;
    public bool IsCurrentlyOnAMission;
    public Mission currentMission;
    public Timer timer;

    void Awake()
    {
        instance = this;
    }

    public void Abort()
    {
        if (currentMission != null)
        {
            currentMission.gameObject.SetActive(false);
        }
        if (timer != null)
        {
            timer.ResetTimer();
        }
        currentMission = null;
        IsCurrentlyOnAMission = false;
        Debug.Log("Mission aborted");
    }
}
