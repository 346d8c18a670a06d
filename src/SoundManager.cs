/*
 * Plays interface and mission sounds through one cached AudioSource, reached through the static
 * instance. Awake sets instance, and a later manager replaces it. Start caches AudioPlayer, so the
 * play calls need Start to have run. Car explosions instead play on a source the caller supplies,
 * whose GameObject is destroyed once the clip ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;
    public AudioClip MissionWinSound;
    public AudioClip BoughtSound;
    public AudioClip CashPickupSound;
    public AudioClip ButtonClick;
    public AudioClip ButtonSwitch;
    public AudioClip CarExplosion;
    public AudioClip RadioNoise;
    public List<MissionSounds> MissionType = new List<MissionSounds>();
    private AudioSource AudioPlayer;

    void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {
        AudioPlayer = GetComponent<AudioSource>();

    }

    //Use this for sounds from missions
    public void PlayMissionSound(int MissionSort)
    {
        // Picks a random clip from the given mission group. The int overload of Random.Range
        // excludes its maximum, so three clips give an index from 0 to 2.
        AudioPlayer.PlayOneShot(MissionType[MissionSort].Clip[Random.Range(0, MissionType[MissionSort].Clip.Length)]);
    }

    public void PlayMissionWinSound()
    {
        AudioPlayer.PlayOneShot(MissionWinSound);
    }

    public void PlayBoughtSound()
    {
        AudioPlayer.PlayOneShot(BoughtSound);
    }

    public void PlayCashPickupSound()
    {
        AudioPlayer.PlayOneShot(CashPickupSound, 0.65f);
    }

    public void PlayButtonSound()
    {
        AudioPlayer.PlayOneShot(ButtonClick, 0.8f);
    }

    public void PlayButtonSwitchSound()
    {
        AudioPlayer.PlayOneShot(ButtonSwitch, 0.85f);
    }

    public void PlayRadioNoise()
    {
        AudioPlayer.PlayOneShot(RadioNoise, 0.5f);
    }

    public void PlayCarExplosionSound(AudioSource player)
    {
        player.PlayOneShot(CarExplosion);
        // The passed source's whole GameObject is destroyed after the clip's length, measured in
        // scaled time.
        StartCoroutine(DestroySoundObject(CarExplosion, player.gameObject));
    }

    IEnumerator DestroySoundObject(AudioClip clip,GameObject soundObject)
    {
        yield return new WaitForSeconds(clip.length);
        Destroy(soundObject);
    }

}

/// <summary>
/// A named group of clips for one mission type, selected by index in PlayMissionSound.
/// </summary>
[System.Serializable]
public class MissionSounds
{
    public string name;
    public AudioClip[] Clip;
}
