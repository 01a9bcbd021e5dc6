using UnityEngine;

/// <summary>
/// Easing curves that map a value in 0..1 to a point between start and end.
/// </summary>
public static class Easings
{
    /// <summary>
    /// Exponential ease-in: flat near 0, steep near 1. Gives start at 0 and end at 1.
    /// </summary>
    public static float ExpoEaseIn(float start, float end, float value)
    {
        if (value == 0)
            return start;
        return (end - start) * Mathf.Pow(2, 10 * (value - 1)) + start;
    }
}
