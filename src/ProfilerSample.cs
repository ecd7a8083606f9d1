/*
 * Marks the start and end of named profiling samples; the Conditional attribute strips every call
 * site at compile time unless the ENABLE_ProfilerSample symbol is defined.
 */
using System.Diagnostics;

public static class ProfilerSample
{

    //---------------------------------------------------------------------
    [Conditional("ENABLE_ProfilerSample")]
    public static void BeginSample(string name)
    {

    }

    //---------------------------------------------------------------------
    [Conditional("ENABLE_ProfilerSample")]
    public static void EndSample()
    {

    }


}
