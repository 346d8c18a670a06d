/*
 * Scrolls a RawImage's texture by shifting its UV rectangle each frame while animateNow is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimateRawImage : MonoBehaviour
{
	public float speedX = 1f;

	public float speedY;

	private RawImage image;

	public bool animateNow;

	private void Start()
	{
		image = GetComponent<RawImage>();
	}

	private void Update()
	{
		if (animateNow)
		{
			Rect uvRect = image.uvRect;
			// The "% 1f" wraps each offset, so x = 0.99 plus a step of 0.02 becomes 0.01.
			image.uvRect = new Rect((uvRect.x + speedX * Time.deltaTime) % 1f, (uvRect.y + speedY * Time.deltaTime) % 1f, uvRect.width, uvRect.height);
		}
	}
}
