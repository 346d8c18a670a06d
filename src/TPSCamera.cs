/*
 * The third-person camera; moveReference is the transform player movement is measured against.
 */
using UnityEngine;

public class TPSCamera : MonoBehaviour
{
    public Transform moveReference;
}
