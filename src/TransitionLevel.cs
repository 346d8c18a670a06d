/*
 * Starts loading, in the background, the level named by the LevelToLoad preference as soon as this
 * scene starts.
 */
using UnityEngine;

public class TransitionLevel : MonoBehaviour
{
    public GameObject LoadingImage;
    void Start ()
    {
        Application.LoadLevelAsync(PlayerPrefs.GetString("LevelToLoad"));
    }
}
