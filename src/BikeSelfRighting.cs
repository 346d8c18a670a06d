/*
 * Eases the object back upright whenever its roll or pitch goes more than 45° from level, checking
 * roll first and then pitch.
 */
using UnityEngine;

public class BikeSelfRighting : MonoBehaviour
{
	Vector3 bikeAngle;
	public float lerpSpeed = 1;

	void Update()
	{
		bikeAngle = transform.eulerAngles;
		// Euler angles are read in 0 to 360, so a tilt to the other side shows as 180 to 315. Its
		// target is 360 rather than 0, so the lerp goes the short way back to level.
		if (bikeAngle.z > 45 && bikeAngle.z <= 180)
			transform.eulerAngles = Vector3.Lerp(bikeAngle, new Vector3(bikeAngle.x, bikeAngle.y, 0), lerpSpeed * Time.deltaTime);
		else if (bikeAngle.z < 315 && bikeAngle.z > 180)
			transform.eulerAngles = Vector3.Lerp(bikeAngle, new Vector3(bikeAngle.x, bikeAngle.y, 360), lerpSpeed * Time.deltaTime);
		bikeAngle = transform.eulerAngles;
		if (bikeAngle.x > 45 && bikeAngle.x <= 180)
			transform.eulerAngles = Vector3.Lerp(bikeAngle, new Vector3(0, bikeAngle.y, bikeAngle.z), lerpSpeed * Time.deltaTime);
		else if (bikeAngle.x < 315 && bikeAngle.x > 180)
			transform.eulerAngles = Vector3.Lerp(bikeAngle, new Vector3(360, bikeAngle.y, bikeAngle.z), lerpSpeed * Time.deltaTime);
	}
}
