/*
 * At Awake, maps the camera's aspect ratio to a fixed fullscreen resolution and switches only when
 * the screen is taller than that target.
 */
using UnityEngine;

public class ForceResolution : MonoBehaviour
{

    public Camera cam;

    void Awake()
    {
        // Checked from the widest ratio down, and the first match wins. For example, aspect 1.78
        // at height 1080 becomes 1280x720, and 1.6 at 1200 becomes 1280x800. Aspect 1.78 at height
        // 720 matches no branch and is left unchanged.
        if(cam.aspect >= 1.7 && Screen.height > 720)
        {
            Debug.Log("16:9");
            Screen.SetResolution(1280, 720, true);
        }
        else if(cam.aspect >= 1.65 && Screen.height > 768)
        {
            Debug.Log("5:3");
            Screen.SetResolution(1280, 768, true);
        }
        else if (cam.aspect >= 1.6 && Screen.height > 800)
        {
            Debug.Log("16:10");
            Screen.SetResolution(1280, 800, true);
        }
        else if(cam.aspect >= 1.5 && Screen.height > 768)
        {
            Debug.Log("3:2");
            Screen.SetResolution(1152 , 768, true);
        }
        else if(cam.aspect >= 1.3 && Screen.height > 864)
        {
            Debug.Log("4:3");
            Screen.SetResolution(1152, 864, true);
        }
    }
}
