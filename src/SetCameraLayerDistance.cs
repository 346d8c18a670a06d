/*
 * Gives every layer outside ignoreLayers a cull distance of renderDistance.
 */
using UnityEngine;

public class SetCameraLayerDistance : MonoBehaviour {

    public LayerMask ignoreLayers;
    public float renderDistance;

	// Use this for initialization
	void Start () {
        Camera camera = GetComponent<Camera>();

        float[] distance = new float[32];
        for (int i = 0; i < 32; i++)
        {
            // True when bit i is not in the mask. Ignored layers keep 0, which Unity treats as the
            // camera's far clip plane.
            if (ignoreLayers != (ignoreLayers | (1 << i)))
            {
                distance[i] = renderDistance;
            }
        }
        camera.layerCullDistances = distance;
	}
}
