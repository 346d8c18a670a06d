/*
 * Sets the camera viewport once at startup to keep aspectRatio, with bars on the top and bottom or
 * on the sides.
 */
using UnityEngine;

public class CameraAspect : MonoBehaviour
{
    public Vector2 aspectRatio;

    void Start()
    {
        float targetaspect = this.aspectRatio.x / this.aspectRatio.y;
        float windowaspect = (float)Screen.width / Screen.height;
        // For a 16:9 target on a 4:3 screen, scaleheight is 1.33 / 1.78 = 0.75. That gives a
        // viewport height of 0.75 with y = 0.125, leaving a bar above and below.
        float scaleheight = windowaspect / targetaspect;
        Camera camera = GetComponent<Camera>();
        if (scaleheight < 1.0f)
        {
            Rect rect = camera.rect;
            rect.width = 1.0f;
            rect.height = scaleheight;
            rect.x = 0;
            rect.y = (1.0f - scaleheight) / 2.0f;
            camera.rect = rect;
        }
        else
        {
            float scalewidth = 1.0f / scaleheight;
            Rect rect = camera.rect;
            rect.width = scalewidth;
            rect.height = 1.0f;
            rect.x = (1.0f - scalewidth) / 2.0f;
            rect.y = 0;
            camera.rect = rect;
        }
    }
}
