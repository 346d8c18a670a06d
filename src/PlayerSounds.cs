/*
 * Plays the player's hit and death sounds.
 */
using UnityEngine;

public class PlayerSounds : MonoBehaviour
{
    public AudioClip hitSound;
    public AudioClip deadSound;
    private AudioSource AudioPlayer;

    /// <summary>
    /// The AudioSource is taken once from the same object, so one must be attached before Awake
    /// runs.
    /// </summary>
    void Awake()
    {
        AudioPlayer = GetComponent<AudioSource>();
    }

    public void PlayHitSound()
    {
        // PlayOneShot lets a hit sound overlap a sound that is still playing.
        AudioPlayer.PlayOneShot(hitSound);
    }

    public void PlayDeadSound()
    {
        AudioPlayer.PlayOneShot(deadSound);
    }
}
