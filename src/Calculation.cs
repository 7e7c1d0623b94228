using UnityEngine;

public static class Calculation
{
    public static float Clamp(float value, float min, float max)
    {
        return Mathf.Clamp(value, min, max);
    }

    /// <summary>
    /// A random point inside the circle of radius around center, in the XY plane at center's depth.
    /// </summary>
    public static Vector3 GetPointFromCircle(Vector3 center, float radius)
    {
        Vector2 offset = Random.insideUnitCircle * radius;
        return new Vector3(center.x + offset.x, center.y + offset.y, center.z);
    }
}
