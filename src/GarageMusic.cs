/*
 * Starts the attached AudioSource at a random offset between zero and the assigned clip's length,
 * so each visit begins mid-track.
 */
using UnityEngine;

public class GarageMusic : MonoBehaviour
{
    AudioSource AudioPlayer;
    public AudioClip clip;
    private float startTime;

    void Start()
    {
        AudioPlayer = GetComponent<AudioSource>();
        startTime = Random.Range(0, clip.length);
        AudioPlayer.time = startTime;
        AudioPlayer.Play();
    }
}
