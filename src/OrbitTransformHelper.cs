/*
 * Moves a transform onto a sphere of the given radius around a target, keeping its current
 * direction. It then faces the target and orbits it to the requested yaw and pitch.
 */
using UnityEngine;

public class OrbitTransformHelper
{
    public static void OrbitRotationAndPos(ref Transform transform, Vector3 targetPos, float yaw, float pitch, float distance=10)
    {
        Vector3 transPos = (transform.position - targetPos).normalized * distance + targetPos;
        transform.position = transPos;
        transform.LookAt(targetPos);

        Vector3 angle = transform.eulerAngles;
        float offsetX = pitch - angle.x;
        float offsetY = yaw - angle.y;

        transform.RotateAround(targetPos, Vector3.up, offsetY);
        // Only the difference from the current angles is applied: a pitch of 30 with a current x
        // of 10 tilts the transform by 20 degrees about its own right axis.
        transform.RotateAround(targetPos, transform.right, offsetX);
    }
}
