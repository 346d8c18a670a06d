/*
 * Deactivates every listed mission panel whenever this component or its GameObject is disabled.
 */
using UnityEngine;

public class DeactivateMissionPanels : MonoBehaviour
{
    public GameObject[] missionPanels;

    private void OnDisable()
    {
        foreach (GameObject go in missionPanels)
        {
            go.SetActive(false);
        }
    }

}
