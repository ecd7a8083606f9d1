public static class Hit
{
    /// <summary>
    /// The parts a hit counts on, as the bits of a tank's Crit (1 main gun, 2 body).
    /// </summary>
    public enum Dead
    {
    }
}
