/*
 * Counts the pooled traffic cars in play.
 */
using UnityEngine;

public class CarManager : MonoBehaviour
{
    public static CarManager instance;
    public int spawnedCount;

    void Awake()
    {
        instance = this;
    }
}
