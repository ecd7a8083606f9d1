using System;

/// <summary>
/// One configured window of an activity, e.g. a festival running from startTime to endTime.
/// </summary>
public class BasicActivityCfgPeriod
{
    public int id;

    public string tag;

    public DateTime startTime;

    public DateTime endTime;
}
