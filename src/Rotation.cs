using UnityEngine;

public static class Rotation
{
    /// <summary>
    /// Turns the object by rotation in world space, on top of the rotation it has.
    /// </summary>
    public static void RotateGameObjectWithQuaternion(GameObject target, Quaternion rotation)
    {
        if (target == null)
        {
            return;
        }
        target.transform.rotation = rotation * target.transform.rotation;
    }
}
