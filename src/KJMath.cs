using UnityEngine;

/// <summary>
/// Small numeric and placement helpers.
/// </summary>
public static class KJMath
{
    public static void Cap(ref float value, float min, float max)
    {
        if (value < min) value = min;
        if (value > max) value = max;
    }

    public static void Cap(ref int value, int min, int max)
    {
        if (value < min) value = min;
        if (value > max) value = max;
    }

    /// <summary>
    /// Moves value the given fraction of the way to target; within snap of it, lands on target.
    /// </summary>
    public static void ConvergeToTarget(ref float value, float target, float factor, float snap)
    {
        value += (target - value) * factor;
        if (Mathf.Abs(target - value) < snap)
        {
            value = target;
        }
    }

    public static void SetX(Component component, float x)
    {
        Vector3 p = component.transform.localPosition;
        p.x = x;
        component.transform.localPosition = p;
    }

    public static void SetY(Component component, float y)
    {
        Vector3 p = component.transform.localPosition;
        p.y = y;
        component.transform.localPosition = p;
    }
}
