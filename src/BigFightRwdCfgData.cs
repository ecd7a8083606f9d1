/*
 * Differs from CommonActivityFightRwdCfgData only by returning "bigFightRwd" as its config file
 * name.
 */
using UnityEngine;

public class BigFightRwdCfgData : CommonActivityFightRwdCfgData
{
    protected override string GetConfigFileName()
    {
        return "bigFightRwd";
    }
}
