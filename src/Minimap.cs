/*
 * The minimap shows the targets of the map's icons; CreateIcons rebuilds that list.
 */
using System.Collections.Generic;
using UnityEngine;

public class Minimap : MonoBehaviour
{
    public Map map;
    public List<Transform> iconTargets = new List<Transform>();

    /// <summary>
    /// Without reset, targets from earlier calls are kept and new ones are appended.
    /// </summary>
    public void CreateIcons(bool reset)
    {
        if (map == null)
        {
            map = FindObjectOfType<Map>();
        }
        if (reset)
        {
            iconTargets.Clear();
        }
        // Icons whose objects were destroyed compare equal to null and are removed. The loop runs
        // backwards so that removing an icon does not skip the next one.
        for (int i = map.icons.Count - 1; i >= 0; i--)
        {
            if (map.icons[i] == null)
            {
                map.icons.RemoveAt(i);
            }
        }
        foreach (MapIcon icon in map.icons)
        {
            // Each target is added once, so two icons following one transform give a single entry.
            if (!iconTargets.Contains(icon.target))
            {
                iconTargets.Add(icon.target);
            }
        }
    }
}
