/*
 * Flies the helicopter with a rigidbody that has gravity off and rotation frozen. While the player
 * is aboard, UserInput reads the axes and buttons every frame. It yaws the craft with MoveRotation
 * and pushes the local velocity toward ±maxSpeed on each axis. Drag forces and a tilt of the
 * visible body then follow from the result. While the helicopter is empty, a downward force brings
 * it down. Hitting a trigger tagged "Destructible" makes that object physical, and a collision
 * after a fast trigger entry destroys the helicopter.
 */
using UnitySampleAssets.CrossPlatformInput;
using UnityEngine;

public class ApacheUserController : MonoBehaviour
{
    private Apache apache;
    private ApacheData apacheData;
    private Vector3 impactVelocity;
    public float minHeight;
    private IDamageable damageable;
    private RaycastHit rayCastHit;
    public float rof2;
    public float currentRof2;
    private int currentLauncher = 1;
    private float deltaTime;
    private bool continuesX = true;
    private float maxAngle = 25f;
    private float lerpFactor = 0.7f;
    private float storedY;
    /// <summary>
    /// Target speed in local units per second on each axis, also used to scale roll, pitch and
    /// rotor sound.
    /// </summary>
    private float maxSpeed = 50f;
    /// <summary>
    /// Per-axis gain on the force that pulls the local velocity toward its target.
    /// </summary>
    public Vector3 accelerationMultiplier = new Vector3(1.4f, 1.4f, 1.4f);
    /// <summary>
    /// Per-axis strength of the force that opposes the current local velocity.
    /// </summary>
    public Vector3 dragMultiplier = new Vector3(0.9f, 0.95f, 0.9f);
    public float maxPitchAngle = 25f;
    public float maxRollAngle = 25f;
    public float maxHeight = 100f;
    private float horAxis;
    private float verAxis;
    private bool up;
    private bool down;
    private bool left;
    private bool right;
    private float roll;
    private float pitch;
    public float rollSpeed = 1f;
    public float pitchSpeed = 1f;
    public float audioPitchMin = 0.6f;
    public float audioPitchMax = 1f;
    private bool isDriving;
    private Camera cam;

    /// <summary>
    /// Gravity is off and rotation is frozen because lift and yaw come only from the forces and
    /// MoveRotation in this class.
    /// </summary>
    private void Start()
    {
        this.apache = base.gameObject.GetComponent<Apache>();
        this.apacheData = this.apache.apacheData;
        base.transform.eulerAngles = new Vector3(0f, base.transform.eulerAngles.y, 0f);
        this.apacheData.rotorSpeed = 1200f;
        this.apacheData.rigidBody.useGravity = false;
        this.apacheData.rigidBody.freezeRotation = true;
        this.damageable = base.GetComponentInChildren<IDamageable>();
        this.isDriving = false;
        this.apacheData.rotorSound.enabled = false;
        this.cam = Camera.main.GetComponent<Camera>();
        this.roll = 0f;
        this.pitch = 0f;
    }

    private void Update()
    {
        // Does nothing while the game is paused, so no force builds up during a pause.
        if (Time.timeScale == 0f)
            return;
        this.deltaTime = Time.deltaTime;
        if (this.isDriving)
        {
            this.UserInput();
            this.apache.UpdateSpecific();
        }
        else
        {
            // When no one is flying, the craft is pushed toward a vertical speed of -50. At rest,
            // speedDifference is -50, so the force points downward until the craft falls that fast.
            Vector3 localVelocity = base.gameObject.transform.InverseTransformDirection(this.apacheData.rigidBody.velocity);
            float speedDifference = -maxSpeed - localVelocity.y;
            Vector3 relativeForce = this.apacheData.rigidBody.mass * speedDifference * this.accelerationMultiplier.y * this.deltaTime * Vector3.up;
            this.apacheData.rigidBody.AddRelativeForce(relativeForce);
        }
    }
    private void OnTriggerEnter(Collider col)
    {
        // Records the velocity at the moment of entering a non-destructible trigger.
        // OnCollisionEnter compares this stored value, not the velocity at impact.
        if (col.transform.tag != "Destructible")
        {
            this.impactVelocity = this.apacheData.rigidBody.velocity;
        }
        else
        {
            col.isTrigger = false;
            GameObject destructible = col.gameObject;
            // Walks up the parents until it finds one with a Rigidbody or reaches the root,
            // logging an error if the root has none.
            while (!destructible.GetComponent<Rigidbody>())
            {
                if (destructible.transform == destructible.transform.root)
                {
                    break;
                }
                destructible = destructible.transform.parent.gameObject;
                if (destructible.transform == destructible.transform.root && !destructible.GetComponent<Rigidbody>())
                {
                    Debug.LogError("Destructible object: No rigidbody found in parent game objects", destructible);
                    break;
                }
            }
            // col.isTrigger was set to false above, so the object is now solid. The found body is
            // made dynamic with gravity and gets RemoveOnInvisible.
            if (destructible.GetComponent<Rigidbody>() != null)
            {
                destructible.GetComponent<Rigidbody>().isKinematic = false;
                destructible.GetComponent<Rigidbody>().useGravity = true;
                destructible.AddComponent<RemoveOnInvisible>();
            }
        }
    }

    private void OnCollisionEnter(Collision col)
    {
        // sqrMagnitude is squared speed, so speedThreshold is in squared units: a threshold of 400
        // trips above a speed of 20. The large damage value is meant to destroy the craft
        // outright.
        if (this.impactVelocity.sqrMagnitude > this.apacheData.speedThreshold)
        {
            this.damageable.Damage(100000f, Vector3.zero, false, Vector3.zero);
        }
    }

    public bool GetIsDriving()
    {
        return this.isDriving;
    }

    private void UserInput()
    {
        this.horAxis = CrossPlatformInputManager.GetAxis("HorizontalHeli");
        this.verAxis = CrossPlatformInputManager.GetAxis("VerticalHeli");
        this.up = CrossPlatformInputManager.GetButton("HeliUp");
        this.down = CrossPlatformInputManager.GetButton("HeliDown");
        this.left = CrossPlatformInputManager.GetButton("HeliLeft");
        this.right = CrossPlatformInputManager.GetButton("HeliRight");

        // Squaring while keeping the sign softens small inputs: an axis of 0.5 becomes 0.25, and
        // -0.5 becomes -0.25.
        this.horAxis = Mathf.Sign(this.horAxis) * this.horAxis * this.horAxis;
        this.verAxis = Mathf.Sign(this.verAxis) * this.verAxis * this.verAxis;

        float yawRate = 0.5f * this.horAxis;
        // The yaw rate is half the horizontal axis plus a full ±1 from the left and right buttons,
        // clamped to [-1, 1].
        yawRate = Mathf.Clamp(yawRate + (left ? -1f : right ? 1f : 0f), -1f, 1f);
        Vector3 eulerAngles = base.gameObject.transform.localEulerAngles + new Vector3(0f, yawRate * this.apacheData.rotationSpeed * this.deltaTime, 0f);
        Quaternion rot = Quaternion.Euler(eulerAngles);
        this.apacheData.rigidBody.MoveRotation(rot);
        Vector3 localVelocity = base.gameObject.transform.InverseTransformDirection(this.apacheData.rigidBody.velocity);
        if (horAxis > 0f)
        {
            // The force shrinks as the sideways speed nears 50 and reverses if it goes past. In
            // the negative branch, the negative axis times the negative speedDifference times
            // Vector3.left gives a leftward push.
            float speedDifference = this.maxSpeed - localVelocity.x;
            Vector3 relativeForce = this.horAxis * this.apacheData.rigidBody.mass * speedDifference * this.accelerationMultiplier.x * this.deltaTime * Vector3.right;
            this.apacheData.rigidBody.AddRelativeForce(relativeForce);
        }
        else if (horAxis < 0f)
        {
            float speedDifference = -this.maxSpeed - localVelocity.x;
            Vector3 relativeForce = this.horAxis * this.apacheData.rigidBody.mass * speedDifference * this.accelerationMultiplier.x * this.deltaTime * Vector3.left;
            this.apacheData.rigidBody.AddRelativeForce(relativeForce);
        }
        if (up)
        {
            // Climbing is allowed only below maxHeight, and descending only above minHeight. Each
            // one drives the vertical speed toward ±50.
            if (base.transform.position.y < this.maxHeight)
            {
                float speedDifference = this.maxSpeed - localVelocity.y;
                Vector3 relativeForce = this.apacheData.rigidBody.mass * speedDifference * this.accelerationMultiplier.y * this.deltaTime * Vector3.up;
                this.apacheData.rigidBody.AddRelativeForce(relativeForce);
            }
        }
        if (down)
        {
            if (base.transform.position.y > this.minHeight)
            {
                float speedDifference = -this.maxSpeed - localVelocity.y;
                Vector3 relativeForce = this.apacheData.rigidBody.mass * speedDifference * this.accelerationMultiplier.y * this.deltaTime * Vector3.up;
                this.apacheData.rigidBody.AddRelativeForce(relativeForce);
            }
        }
        if (verAxis > 0f)
        {
            float speedDifference = this.maxSpeed - localVelocity.z;
            Vector3 relativeForce = this.verAxis * this.apacheData.rigidBody.mass * speedDifference * this.accelerationMultiplier.z * this.deltaTime * Vector3.forward;
            this.apacheData.rigidBody.AddRelativeForce(relativeForce);
        }
        else if (verAxis < 0f)
        {
            float speedDifference = -this.maxSpeed - localVelocity.z;
            Vector3 relativeForce = this.verAxis * this.apacheData.rigidBody.mass * speedDifference * this.accelerationMultiplier.z * this.deltaTime * Vector3.back;
            this.apacheData.rigidBody.AddRelativeForce(relativeForce);
        }
        // Each drag term opposes its own velocity component in proportion to dragMultiplier, for
        // example 0.9 × vx × mass × dt against sideways motion.
        Vector3 dragForce = localVelocity.x * this.dragMultiplier.x * this.apacheData.rigidBody.mass * this.deltaTime * Vector3.left;
        this.apacheData.rigidBody.AddRelativeForce(dragForce);
        dragForce = localVelocity.y * this.dragMultiplier.y * this.apacheData.rigidBody.mass * this.deltaTime * Vector3.down;
        this.apacheData.rigidBody.AddRelativeForce(dragForce);
        dragForce = localVelocity.z * this.dragMultiplier.z * this.apacheData.rigidBody.mass * this.deltaTime * Vector3.back;
        this.apacheData.rigidBody.AddRelativeForce(dragForce);
        // The roll target is -vx/50 with a lower bound of -1. A sideways speed of 25 gives -0.5,
        // which is -12.5° with maxRollAngle at 25.
        float rollTarget = Mathf.Max(-1f, -localVelocity.x / maxSpeed);
        this.roll = Mathf.Lerp(this.roll, rollTarget, this.rollSpeed * this.deltaTime);
        // The pitch target is vz/50 with an upper bound of 1, so forward speed of 50 or more tilts
        // the body the full 25°. Only the child body is rotated, not the rigidbody.
        float pitchTarget = Mathf.Min(1f, localVelocity.z / maxSpeed);
        this.pitch = Mathf.Lerp(this.pitch, pitchTarget, this.pitchSpeed * this.deltaTime);
        Vector3 localEulerAngles = this.apacheData.body.transform.localEulerAngles;
        this.apacheData.body.transform.localEulerAngles = new Vector3(this.maxPitchAngle * this.pitch, localEulerAngles.y, this.maxRollAngle * this.roll);
        // Rotor pitch rises with speed: at a speed of 20, 0.6 + 0.4 reaches the 1.0 cap.
        float speedFraction = localVelocity.magnitude / maxSpeed;
        this.apacheData.rotorSound.pitch = Mathf.Min(this.audioPitchMax, this.audioPitchMin + speedFraction);

    }

    /// <summary>
    /// Switching isDriving here is what moves Update from the descent force to UserInput. The fog
    /// and rotor sound are switched on or off together with it.
    /// </summary>
    public void EnterHelicopter()
    {
        this.isDriving = true;
        this.apacheData.heliCam.SetCustomFog();
        this.apacheData.rotorSound.enabled = true;
        this.apacheData.rotorSound.Play();
    }

    public void ExitHelicopter()
    {
        this.isDriving = false;
        this.apacheData.heliCam.RestoreFogSettings();
        this.apacheData.rotorSound.Stop();
        this.apacheData.rotorSound.enabled = false;

    }

    private void Aim()
    {
        float distance = (cam.transform.position - gameObject.transform.position).magnitude + 3f;
        Vector3 pos = cam.transform.position + (cam.transform.forward * distance);
        Ray ray = new Ray(pos, cam.transform.forward);
        Vector3 target = Vector3.zero;

        if (Physics.Raycast(ray, out rayCastHit, 1000f))
        {
            target = rayCastHit.point;
        }
        else
        {
            target = ray.origin + ray.direction * 1000f;
        }
        apacheData.gun.transform.LookAt(target);
    }
}
