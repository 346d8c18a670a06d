/*
 * The player's attributes read by the cover states and weapon scripts: guns, magazines, HUD,
 * the cover spline with the player's progress along it, and aiming state.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerAtts : MonoBehaviour
{
    public enum SplineMode
    {
        DefaultCover,
        Free
    }

    public Hud hud;
    public List<GameObject> Guns = new List<GameObject>();
    public GunAtt cGun;
    public int[] currentMagz = new int[0];
    public int[] maxMagz = new int[0];

    public BezierSpline spline1;
    public SplineMode splineMode;
    public float progress;
    public float fixFromSpline1 = 0.5f;
    public bool autoCrouch;
    public bool canLookLeftEdge = true;
    public bool canLookRightEdge = true;
    public float coverWalkSpeed = 1.5f;
    public float coverWalkSpeedCrouch = 1f;

    public bool isAiming;
    public Transform target;
    public bool turningWithGun;
    public Vector3 curLookAt;
    public bool debugFire2Press;
}
