/*
 * Cycles the player's car radio to the next station from a UI button. Each press mutes the
 * player's radio, plays a static clip and moves the highlight to the next state. Once the clip's
 * length has passed, it steps the receiver forward one station and shows that station's name
 * fading out. It also copies the station to the receiver on the current traffic car.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class RadioButton : MonoBehaviour
{

    public GameObject[] SelectedStates;
    RadioReciever playerRadio;
    int selected = 0;
    public Text RadioName;

    // Use this for initialization
    void Start()
    {
        playerRadio = RadioTransmitter.instance.PlayerRadio;

        selected = RadioTransmitter.instance.PlayerRadio.CurrStationId;

        foreach (GameObject go in SelectedStates)
        {
            go.SetActive(false);
        }

        // SelectedStates must have more entries than the starting station id, or this indexing
        // throws.
        SelectedStates[selected].SetActive(true);
    }

    public void SetSelected()
    {
        StartCoroutine(RadioSwitch());
    }

    public IEnumerator RadioSwitch()
    {
        RadioTransmitter.instance.PlayerRadio.SetVolume(0);
        SoundManager.instance.PlayRadioNoise();

        selected++;

        // Wraps around after the last state; with four states, index 4 goes back to 0.
        if (selected > SelectedStates.Length - 1)
        {
            selected = 0;
        }
        else if (selected < 0)
        {
            selected = SelectedStates.Length - 1;
        }

        foreach (GameObject go in SelectedStates)
        {
            go.SetActive(false);
        }

        SelectedStates[selected].SetActive(true);

        // The station only changes after the static clip has had its full length to play.
        yield return new WaitForSeconds(SoundManager.instance.RadioNoise.length);

        playerRadio.NextRadio(1);

        foreach (GameObject go in SelectedStates)
        {
            go.SetActive(false);
        }

        SelectedStates[selected].SetActive(true);


        SetText(RadioTransmitter.instance.AllStations[playerRadio.CurrStationId].StationName);

        if(PlayerManager.instance.GetCurrentTrafficCar())
        {
            Debug.Log("set");
            PlayerManager.instance.GetCurrentTrafficCar().SpawnedCar.GetComponent<RadioReciever>().SetRadio(RadioTransmitter.instance.PlayerRadio.CurrStationId);
        }
        
    }

    public void SetText(string name)
    {
        RadioName.text = name;
        RadioName.color = Color.black;
        // DOTween fades the name from black to transparent over 1.5 seconds.
        RadioName.DOColor(Color.clear, 1.5f);
    }
}
