using UnityEngine;

/// <summary>
/// Sets one component of a transform and keeps the others.
/// </summary>
public static class DateSetting
{
    public static void SetEulerAnglesY(Transform t, float y)
    {
        Vector3 angles = t.eulerAngles;
        angles.y = y;
        t.eulerAngles = angles;
    }
    public static void SetPositionY(Transform t, float y)
    {
        Vector3 position = t.position;
        position.y = y;
        t.position = position;
    }
}
