/*
 * Knows whether a mission is under way and ends it on abort.
 */
using UnityEngine;

public class MissionManager : MonoBehaviour
{
    public static MissionManager instance;
    public bool IsCurrentlyOnAMission;
    public Mission currentMission;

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
        currentMission = null;
        IsCurrentlyOnAMission = false;
        Debug.Log("Mission aborted");
    }
}
