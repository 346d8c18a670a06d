/*
 * Keeps one persistent set of paint and rim materials and rim objects, indexed by vehicle, for
 * customizing vehicles.
 */
using UnityEngine;

public class CarCustomization : MonoBehaviour
{
    public static CarCustomization instance;

    /// <summary>
    /// Wraps an array so the inspector can serialize an array of arrays.
    /// </summary>
    [System.Serializable]
    public class MaterialArray2D
    {
        public Material[] materialArray;
    }

    public MaterialArray2D[] vehicleMaterials;
    public MaterialArray2D[] rimMaterials;
    [SerializeField] public GameObject[] rims;

    private void Start()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(instance.gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
