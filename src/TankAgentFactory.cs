/*
 * Creates a GameObject named TankAgent_ plus the actor number, carrying an online or offline agent
 * component and hidden from the hierarchy; no Init is run here.
 */
using UnityEngine;

public static class TankAgentFactory
{
    public static GameObject CreateTankAgent(int actorNr, bool isOnline)
    {
        GameObject obj = null;
        if(isOnline)
        {
            obj = new GameObject("TankAgent_" + actorNr, new System.Type[] { typeof(TankAgent_Online) }) { hideFlags = HideFlags.HideInHierarchy };
        }    
        else
        {
            obj = new GameObject("TankAgent_" + actorNr, new System.Type[] { typeof(TankAgent_Offline) }) { hideFlags = HideFlags.HideInHierarchy };
        }
        return obj;
    }
}
