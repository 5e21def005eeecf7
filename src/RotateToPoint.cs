/*
 * Orbits Target's position about the z axis, RotateSpeed degrees each frame, so pace follows frame
 * rate.
 */
using UnityEngine;

public class RotateToPoint : MonoBehaviour
{
    public Transform Target;
    public float RotateSpeed = 2.5f;
    Vector3 zAxis = new Vector3(0, 0, 1);

    void Update()
    {
        transform.RotateAround(Target.position, zAxis, RotateSpeed);
    }
}
