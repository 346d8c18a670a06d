/*
 * Drives a traffic car. Each physics step it aims three rays toward endPos, brakes according to
 * how close a hit lies, and eases curSpeed toward MoveSpeed or zero along brakeCurve. LateUpdate
 * turns the wheel meshes using the car's measured frame-to-frame motion. A CheckInvisible loop
 * deactivates the car once it stays off screen, lowering CarManager's spawned count for pooled
 * cars. Start prepares a car placed in the scene, and Init readies a pooled car, resetting its
 * health and starting its own visibility check.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrafficCar : NPC
{
    public int DestroyTime = 5;
    public bool CanEnter = true;
    public bool CannotDestroy;
    public bool usingUnityCar;
    MeshRenderer objRenderer;
    RaycastHit hit;
    public Transform RayCastTransform;
    private Rigidbody rb;
    public bool pooledCar;
    private Vector3 calculatedVelocity;
    private Vector3 lastPos;
    private Vector3 currentPos;

    private GameObject rotationTarget;
    public Transform rayLeft;
    public Transform rayRight;
    public Transform rayForward;
    private float rayLength = 10.0f;
    /// <summary>
    /// Squared ray length (100 for the 10-unit rays), used to normalise squared hit distances.
    /// </summary>
    private float rayLengthSqr;
    public Transform[] wheels;
    /// <summary>
    /// Accumulated X rotation per wheel, seeded from each wheel's starting angle.
    /// </summary>
    private float[] currentRotation;
    public float _accelerationRate = 30.0f;
    private float hitDistance = 0.0f;
    private float normalisedHitDist = 0.0f;
    /// <summary>
    /// Seconds taken to traverse brakeCurve, set from accelerationRate and the latest ray hit; it
    /// keeps its last value once the rays come back clear. While it is 0, any elapsed time gives
    /// mix 1, and zero elapsed time gives NaN.
    /// </summary>
    private float breakFactor = 0.0f;

    public RadioReciever myRadio;

    void Start()
    {
        accelerationRate = _accelerationRate;
        rayLengthSqr = rayLength * rayLength;
        currentRotation = new float[wheels.Length];

        for (int i = 0, lim = wheels.Length; i < lim; i++)
        {
            currentRotation[i] = wheels[i].transform.localEulerAngles.x;
        }

        // Helper child that exists only to compute a LookAt yaw toward endPos for the ray pivot.
        rotationTarget = new GameObject();
        rotationTarget.transform.SetParent(transform, false);
        objRenderer = GetComponent<MeshRenderer>();

        myRadio = GetComponent<RadioReciever>();

        StartCoroutine(CheckInvisible());
    }

    public void Init()
    {
        rb = GetComponent<Rigidbody>();
        currentPos = transform.position;

        currentRotation = new float[wheels.Length];

        for (int i = 0, lim = wheels.Length; i < lim; i++)
        {
            currentRotation[i] = wheels[i].transform.localEulerAngles.x;
        }

        pooledCar = true;
        usingUnityCar = false;
        GetComponent<CarHealth>().parent.Reset();
        StartCoroutine(CheckInvisible());
    }

    void LateUpdate()
    {
        if (Time.timeScale != 0)
        {
            accelerationRate = _accelerationRate;
            // Velocity is measured from the change in position over the frame, not read from a
            // Rigidbody.
            lastPos = currentPos;
            currentPos = transform.position;
            calculatedVelocity = (currentPos - lastPos) / Time.deltaTime;
            // Each axis is scaled by the matching forward component, so sideways motion counts for
            // little. Moving 5 units per second along z while facing +z keeps (0, 0, 5), whose
            // squared magnitude is 25.
            calculatedVelocity = new Vector3(calculatedVelocity.x * transform.forward.x, calculatedVelocity.y * transform.forward.y, calculatedVelocity.z * transform.forward.z);
            float sqrCalcVelocity = calculatedVelocity.sqrMagnitude;

			// A zero deltaTime yields NaN or infinity; the frame is skipped so the wheel angles
			// stay finite.
			if (float.IsNaN(sqrCalcVelocity) || float.IsInfinity(sqrCalcVelocity))
			{
				return;
			}

            //Rotate wheels

            for (int i = 0, lim = wheels.Length; i < lim; i++)
            {
                // Wheels advance by the squared speed in degrees per frame, so the 25 from the
                // example above turns each wheel 25 degrees.
                wheels[i].transform.localEulerAngles = new Vector3(currentRotation[i] + sqrCalcVelocity, 0, 0);
                currentRotation[i] += sqrCalcVelocity;
            }


        }
    }

    void ResetRotation(int i)
    {
        wheels[i].transform.localEulerAngles = new Vector3(0, wheels[i].transform.localEulerAngles.y, wheels[i].transform.localEulerAngles.z);
        currentRotation[i] = 0;
    }

    public override void FixedUpdate()
    {


        if (Time.timeScale != 0)
        {


            // A positive dot product means endPos lies ahead; only then is the ray pivot turned
            // toward it, otherwise the rays point along the car.
            Vector3 lDirection = transform.forward;
            Vector3 lEnd = endPos;
            lEnd.y = transform.position.y;
            Vector3 lTarget = lEnd - transform.position;
            float lDot = Vector3.Dot(lDirection, Vector3.Normalize(lTarget));
            if (lDot > 0)
            {
                rotationTarget.transform.position = transform.position;
                rotationTarget.transform.LookAt(lEnd);
                // Yaw comes from the helper's LookAt, pitch from the car, and roll is zeroed.
                RayCastTransform.eulerAngles = new Vector3(transform.localEulerAngles.x, rotationTarget.transform.eulerAngles.y, 0);
            }
            else
            {
                RayCastTransform.localEulerAngles = Vector3.zero;
            }

            if (Application.isEditor)
            {
                Debug.DrawRay(RayCastTransform.position + new Vector3(0, 0, 0), rayForward.forward * rayLength, Color.green);
                Debug.DrawRay(RayCastTransform.position + new Vector3(0, 0, 0), rayRight.forward * rayLength, Color.green);
                Debug.DrawRay(RayCastTransform.position + new Vector3(0, 0, 0), rayLeft.forward * rayLength, Color.green);
            }


            // The rays are tried in the order forward, right, left; the first one that hits skips
            // the rest and leaves its result in hit.
            if (Physics.Raycast(RayCastTransform.position + new Vector3(0, 0, 0), rayForward.forward, out hit, rayLength, RayCastLayers)
                || Physics.Raycast(RayCastTransform.position + new Vector3(0, 0, 0), rayRight.forward, out hit, rayLength, RayCastLayers)
                || Physics.Raycast(RayCastTransform.position + new Vector3(0, 0, 0), rayLeft.forward, out hit, rayLength, RayCastLayers))
            {

                if (hit.transform == null)
                {
                    SwitchCanMove(true);
                }
                else if (hit.transform != null)
                {
                    // A hit 5 units away gives (100 - 25) / 100 = 0.75, so breakFactor becomes
                    // 22.5 seconds at the default rate of 30; nearer hits give larger values.
                    hitDistance = hit.distance * hit.distance;
                    normalisedHitDist = (rayLengthSqr - hitDistance) / rayLengthSqr;
                    breakFactor = accelerationRate * normalisedHitDist;
                    SwitchCanMove(false);
                }

            }
            else
            {
                SwitchCanMove(true);
            }


            // Speeding up: mix runs from 0 to 1 over breakFactor seconds after moveStart, and
            // curSpeed follows MoveSpeed times brakeCurve at that point; a NaN mix leaves the
            // speed unchanged.
            if (canMove && curSpeed < MoveSpeed)
            {
                float mix = Mathf.Clamp01((Time.time - moveStart) / breakFactor);
                if (!float.IsNaN(mix))
                {
                    curSpeed = MoveSpeed * brakeCurve.Evaluate(mix);
                }
            }
            // Slowing down mirrors this with the curve inverted, so curSpeed falls toward 0 as mix
            // nears 1.
            if (!canMove && curSpeed > 0.0f)
            {
                float mix = Mathf.Clamp01((Time.time - moveStart) / breakFactor);
                curSpeed = MoveSpeed * (1 - brakeCurve.Evaluate(mix));
            }
        }
    }
    /// <summary>
    /// Removes an exploded car from play: a pooled car is subtracted from CarManager's count before
    /// it is deactivated, and destroyLater is cleared.
    /// </summary>
    public void CarExploded()
    {

        if (pooledCar)
        {
            CarManager.instance.spawnedCount--;
        }
        gameObject.SetActive(false);
        destroyLater = false;

        StopCoroutine(CheckInvisible());
    }

    /// <summary>
    /// Checks visibility twice, 1.5 seconds apart. Only a car that is unseen at both checks and
    /// allowed to despawn is deactivated; otherwise a new check starts. Deactivation ends the loop,
    /// because Unity stops the object's coroutines.
    /// </summary>
    IEnumerator CheckInvisible()
    {
        yield return new WaitForSeconds(1.5f);
        if (!objRenderer.isVisible)
        {
            yield return new WaitForSeconds(1.5f);
            if (!objRenderer.isVisible)
            {
                // CannotDestroy on the car and cantDespawn on the parent CarStats each keep the
                // car from despawning.
                if (!CannotDestroy && !(GetComponentInParent<CarStats>().cantDespawn))
                {
                    if (pooledCar)
                    {
                        CarManager.instance.spawnedCount--;
                    }
                    gameObject.SetActive(false);
                }
                else
                {
                    StartCoroutine(CheckInvisible());
                }
            }
            else
            {
                StartCoroutine(CheckInvisible());
            }
        }
        else
        {
            StartCoroutine(CheckInvisible());
        }
    }

    /// <summary>
    /// Matches this car's speed to the other car's current speed.
    /// </summary>
    void HitCar(TrafficCar car)
    {
        curSpeed = car.curSpeed;
    }
}
