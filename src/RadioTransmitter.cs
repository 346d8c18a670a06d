/*
 * Keeps a set of radio stations playing at all times and tunes the player's car radio to them.
 * Start gives each station a random start point and plays it. FindStation hands out stations by
 * index, and SetPlayerVolume either turns the receiver up and retunes it while driving or mutes
 * it.
 */
using UnityEngine;

[System.Serializable]
public class RadioStation
{
    public string StationName;
    public AudioClip RadioClip;
    public AudioSource RadioSource;
    public float StartTime;

    /// <summary>
    /// Assigns the clip, seeks to StartTime and plays, so StartTime must lie within the clip's
    /// length.
    /// </summary>
    public void SetClip()
    {
        RadioSource.clip = RadioClip;
        RadioSource.time = StartTime;
        RadioSource.Play();
    }

    public float GetTime()
    {
        return RadioSource.time;
    }
}

public class RadioTransmitter : MonoBehaviour
{

    public static RadioTransmitter instance;
    public RadioStation[] AllStations;
    public RadioReciever PlayerRadio;
    public float initialVolume = 1f;

    void Awake()
    {
        // Only the first transmitter to wake becomes the shared instance; later ones keep running
        // but are not reachable through it.
        if (!instance)
        {
            instance = this;
        }
    }

    public void SetPlayerVolume()
    {
        if (PlayerManager.instance.IsDriving())
        {
            PlayerRadio.SetVolume(initialVolume);
            // Retunes to the saved LastPlayedRadio index, or 0 if none was saved.
            PlayerRadio.SetRadio(PlayerPrefs.GetInt("LastPlayedRadio", 0));
        }
        else {
            PlayerRadio.SetVolume(0f);
        }
    }

    // Use this for initialization
    void Start()
    {
        SetAllStations();
    }

    void SetAllStations()
    {
        for (int i = 0; i < AllStations.Length; i++)
        {
            // Each station begins at a random point in its clip, e.g. anywhere from 0 to 180 s for
            // a 180 s clip.
            AllStations[i].StartTime = Random.Range(0f, AllStations[i].RadioClip.length);
            AllStations[i].SetClip();
        }
    }

    public RadioStation FindStation(int i)
    {
        // Any index past the end falls back to station 0; with three stations, FindStation(5)
        // returns the first.
        if (i > AllStations.Length - 1)
        {
            i = 0;
        }

        return AllStations[i];
    }
}
