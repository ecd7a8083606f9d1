namespace UIBinding
{
    /// <summary>
    /// Data types
    /// </summary>
    public enum SupportType
    {
        /// <summary>
        /// Order sets the underlying values, so insert new types at the end to keep stored values
        /// valid.
        /// </summary>
        Int,
        Float,
        String,
        Vector3,
        Vector2,
        Vector4
    }
}
