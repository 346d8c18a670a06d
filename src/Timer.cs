/*
 * Counts a mission's time down on screen as mm:ss text and a draining fill image, and tells the
 * mission when the time runs out. StartTimer arms the timer and keeps maxTime as the full span.
 * The extend callback restarts that same span and notifies the mission, while the failure callback
 * aborts the mission.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    public Text timer;
    public Image timerImg;
    [HideInInspector]
    bool canTime;
    Mission MissionHandler;
    float timeLeft;
    float timeStep;
    [HideInInspector]
    public bool reachedZero;

    public void StartTimer(float maxTime, Mission mission)
    {
        gameObject.SetActive(true);
        timeLeft = maxTime;
        timeStep = maxTime;
        canTime = true;
        MissionHandler = mission;
    }

    public void CallBackExtendTimer()
    {
        StartTimer(timeStep, MissionHandler);
        MissionHandler.ExtraTime();
    }

    public void CallBackExtendTimerFailed()
    {
        Debug.Log("FAILED AD");
        MissionManager.instance.Abort();
    }

    public void ResetTimer()
    {
        canTime = false;
        gameObject.SetActive(false);
    }

    void Update()
    {
        // At zero the text is fixed at 00:00, the mission's TimerIsDone runs, and the object
        // deactivates, so Update stops until StartTimer reactivates it.
        if (timeLeft <= 0.0f)
        {
            reachedZero = !reachedZero;
            timeLeft = 0.0f;
            timer.text = string.Format("{00:00}:{01:00}", Mathf.Floor(timeLeft % 3600f / 60), Mathf.Floor(timeLeft % 3600f % 60));
            canTime = false;
            if (MissionHandler != null)
            {
                MissionHandler.TimerIsDone();
            }
            gameObject.SetActive(false);
        }

        if (canTime)
        {
            timeLeft -= Time.deltaTime;
            // Minutes and seconds are each padded to two digits; 125.4 seconds left shows 02:05.
            timer.text = string.Format("{00:00}:{01:00}", Mathf.Floor(timeLeft % 3600f / 60), Mathf.Floor(timeLeft % 3600f % 60));
            // The fill runs from 1 at the start to 0 at expiry; 30 seconds left of 60 gives 0.5.
            timerImg.fillAmount = timeLeft / timeStep;
        }
        if (timer.text.StartsWith("-"))
        {
            timer.text = "00:00";
        }
    }
}
