/*
 * Turns one clods marker into a particle effect that sprays while its side's track moves against
 * the marker's direction. Init instantiates the prefab under the marker and starts with emission
 * off. MakeTrackClodsEffect is then called for each side on every update and switches emission on
 * or off.
 */
using UnityEngine;

public class TankTrackClodsEffect
{
    private WheelSide side;

    private ParticleSystem[] particleArr;
    private ParticleSystem.EmissionModule[] emissionArr;

    private int direction;

    public void Init(EMark_TrackClods mark)
    {
        var prefab = MonoSingletonAC<EffectMgr>.Inst.GetPrefab("TrackClods");
        var go = UnityEngine.Object.Instantiate(prefab, mark.transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;

        side = mark.side;
        direction = mark.direction;
        particleArr = go.GetComponentsInChildren<ParticleSystem>();
        // EmissionModule is a struct that forwards to its ParticleSystem, so the stored copies can
        // switch emission later.
        emissionArr = new ParticleSystem.EmissionModule[particleArr.Length];
        for (int i = 0; i < emissionArr.Length; i++)
        {
            emissionArr[i] = particleArr[i].emission;
            emissionArr[i].enabled = false;
        }
    }

    public void MakeTrackClodsEffect(WheelSide wheelSide, float wheelMoveDelta, float tankMoveVelocity)
    {
        if (wheelSide != side)
        {
            return;
        }

        var figure = true;
        // Wheel speed per second, from this frame's travel.
        var curWheelSpeed = wheelMoveDelta / Time.deltaTime;
        if (figure)
        {
            // Wheel speed decides when it is above 0.2; otherwise tank velocity above 3 decides.
            // For example, direction 1 with velocity -4 enables emission and velocity +4 disables
            // it. Below both thresholds, emission is off.
            if (Mathf.Abs(curWheelSpeed) > 0.2f)
            {
                if (direction * curWheelSpeed < 0f)
                {
                    SetEmissionEnable(true);
                }
                else
                {
                    SetEmissionEnable(false);
                }
            }
            else if (Mathf.Abs(tankMoveVelocity) > 3f)
            {
                if (direction * tankMoveVelocity < 0f)
                {
                    SetEmissionEnable(true);
                }
                else
                {
                    SetEmissionEnable(false);
                }
            }
            else
            {
                SetEmissionEnable(false);
            }
        }
        else
        {
            SetEmissionEnable(false);
        }
    }

    private void SetEmissionEnable(bool enabled)
    {
        for (int i = 0; i < emissionArr.Length; i++)
        {
            emissionArr[i].enabled = enabled;
        }
    }
}
