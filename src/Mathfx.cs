public static class Mathfx
{
    /// <summary>
    /// Maps an angle in degrees into (-180, 180], e.g. 350 becomes -10.
    /// </summary>
    public static float NormalizeAngleHalf(float angle)
    {
        angle %= 360f;
        if (angle > 180f)
        {
            angle -= 360f;
        }
        else if (angle <= -180f)
        {
            angle += 360f;
        }
        return angle;
    }
}
