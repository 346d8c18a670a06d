/*
 * Plays one of RadioTransmitter's stations through this object's AudioSource, picking up the
 * station at its current playback time.
 */
using UnityEngine;

public class RadioReciever : MonoBehaviour
{
    public int CurrStationId;
    private AudioSource source;

    void Awake()
    {
        source = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Station ids past the last station wrap to 0, as FindStation does.
    /// </summary>
    public void SetRadio(int id)
    {
        if (id > RadioTransmitter.instance.AllStations.Length - 1)
        {
            id = 0;
        }
        RadioStation station = RadioTransmitter.instance.FindStation(id);
        CurrStationId = id;
        source.clip = station.RadioClip;
        source.time = station.GetTime();
        source.Play();
    }

    /// <summary>
    /// Steps through the stations, remembers the choice for the next drive and brings the
    /// volume back as the transmitter sets it.
    /// </summary>
    public void NextRadio(int step)
    {
        SetRadio(CurrStationId + step);
        PlayerPrefs.SetInt("LastPlayedRadio", CurrStationId);
        RadioTransmitter.instance.SetPlayerVolume();
    }

    public void SetVolume(float volume)
    {
        source.volume = volume;
    }
}
