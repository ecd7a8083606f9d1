/// <summary>
/// Declares a mode enum containing an alias pair, plus void callback delegates taking zero to five,
/// or seven, arguments.
/// </summary>
public enum MessengerMode
{
    DontRequireListener = 0,

    RequireListener = 1,

    /// <summary>
    /// DONT_REQUIRE_LISTENER aliases DontRequireListener. Both names carry the value 0 and compare
    /// equal.
    /// </summary>
    DONT_REQUIRE_LISTENER = DontRequireListener,

    IMMEDIATE = 2,
}

namespace Messegers
{
    /// <summary>
    /// Various delegates
    /// </summary>
    public delegate void Callback();

    public delegate void Callback<in T>(T arg1);

    public delegate void Callback<in T, U>(T arg1, U arg2);

    public delegate void Callback<in T, in U, in V>(T arg1, U arg2, V arg3);

    public delegate void Callback<in T, in U, in V, in K>(T arg1, U arg2, V arg3, K arg4);

    public delegate void Callback<in T, in U, in V, in K, in Z>(T arg1, U arg2, V arg3, K arg4, Z arg5);

    public delegate void Callback<in T, in U, in V, in K, in Z, in X, in Y>(T arg1, U arg2, V arg3, K arg4, Z arg5, X arg6, Y arg7);
}
