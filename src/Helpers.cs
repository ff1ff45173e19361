using UnityEngine;

public static class Helpers
{
    /// <summary>
    /// The facing for a stick or move direction on the XZ plane.
    /// </summary>
    public static Quaternion ConvertRotation(float x, float y)
    {
        return Quaternion.LookRotation(new Vector3(x, 0, y));
    }
}
