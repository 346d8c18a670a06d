/*
 * Renders this object's camera into a quarter-screen-size texture made at Awake, and shows that
 * texture on a UI RawImage.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreateBackgroundRenderTexture : MonoBehaviour {
	
	private RenderTexture tex;
	private Camera cam;
	
	public RawImage RenderTexCanvasImage;
	
	void Awake ()
	{
		cam = GetComponent<Camera>();
		tex = new RenderTexture((int)(Screen.width*0.25f), (int)(Screen.height*0.25f), 16, RenderTextureFormat.ARGB32);
		cam.targetTexture = tex;
		RenderTexCanvasImage.texture = tex;
	}
}
