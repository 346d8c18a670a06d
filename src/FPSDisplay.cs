/*
 * Draws the smoothed frame time and frame rate in black at the top left using immediate-mode GUI.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
    float deltaTime = 0.0f;

    public int fontSizeValue = 1;

    void Update()
    {
        // Moves 10% toward each new frame time; a jump from 16 to 33 ms reads 17.7 ms after one
        // frame.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;

        GUIStyle style = new GUIStyle();

        Rect rect = new Rect(0, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        // Font size is fontSizeValue times 2% of the screen height in integer math, so a height of
        // 1080 gives 21.
        style.fontSize = fontSizeValue * h * 2 / 100;
        style.normal.textColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);
    }
}
