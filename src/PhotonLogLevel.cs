/// <summary>
/// Defines how much information gets logged to the Debug Output.
/// </summary>
public enum PhotonLogLevel
{
    /// <summary>Shows errors only.</summary>
    ErrorsOnly,
    /// <summary>Shows some information (recommended).</summary>
    Informational,
    /// <summary>Adds warnings to information.</summary>
    Full
}
