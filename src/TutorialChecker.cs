/*
 * Routes startup: loads the menu level if ShowedTutorial holds a nonzero value, otherwise the
 * tutorial level, since a missing key reads as 0.
 */
using UnityEngine;

public class TutorialChecker : MonoBehaviour
{
    public string tutorialLevelname;
    public string menuLevelname;

    int FirstStart;
    public void Start()
    {
        FirstStart = PlayerPrefs.GetInt("ShowedTutorial", 0);
        if (FirstStart != 0)
        {
            Application.LoadLevelAsync(menuLevelname);
        }
        else
        {
            Application.LoadLevelAsync(tutorialLevelname);
        }
    }
}
