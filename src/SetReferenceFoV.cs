using UnityEngine;

public class SetReferenceFoV : MonoBehaviour {
    public Camera mainCam;
    private Camera cam;
	
    // Use this for initialization
	void Start () {
        cam = GetComponent<Camera>();
        cam.fieldOfView = mainCam.fieldOfView;
	}
	
	// Update is called once per frame
	void Update () {
        cam.fieldOfView = mainCam.fieldOfView;
	}
}
