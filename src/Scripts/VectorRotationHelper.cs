using UnityEngine;

public static class VectorRotationHelper
{

    public static void AlignRotationWithVector(Transform toRotate, Vector3 targetVector)
    {
        // Pre-multiplies a world-space turn that takes the current up axis onto targetVector,
        // keeping the rest of the rotation.
        toRotate.rotation = Quaternion.FromToRotation(toRotate.up, targetVector) * toRotate.rotation;
    }
}
