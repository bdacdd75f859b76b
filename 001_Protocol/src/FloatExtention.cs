/// <summary>
/// Treats two floats as equal when they differ by under 0.00001.
/// </summary>
public static class FloatExtention
{
    public static bool IsEquals(float a, float b) => System.Math.Abs(a - b) < 1e-5f;
}
