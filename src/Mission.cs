/*
 * A mission that runs against the Timer: extra time can be bought by video, and running out of
 * time fails and ends it.
 */
using UnityEngine;

public class Mission : MonoBehaviour
{
    public int extraTimeCount;
    public bool failed;

    public void ExtraTime()
    {
        extraTimeCount++;
    }

    public void TimerIsDone()
    {
        failed = true;
        Debug.Log("Mission failed: out of time");
        MissionManager.instance.Abort();
    }
}
