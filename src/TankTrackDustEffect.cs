/*
 * Shows a dust puff for one track marker: emission is on only while that side's wheel speed
 * exceeds 0.2 and points against the marker's direction. Init spawns the slip dust prefab under
 * the marker with emission off.
 */
using UnityEngine;

public class TankTrackDustEffect
{
    private WheelSide side;
    private ParticleSystem particle;
    private ParticleSystem.EmissionModule emission;
    private int direction;

    public void Init(EMark_TrackDust mark)
    {
        var prefab = MonoSingletonAC<EffectMgr>.Inst.GetPrefab(MonoSingletonAC<EffectMgr>.Inst.GetPrefabPath_TrackSlipDust());
        var go = UnityEngine.Object.Instantiate(prefab, mark.transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;

        side = mark.side;
        direction = mark.direction;
        particle = go.GetComponent<ParticleSystem>();
        emission = particle.emission;
        SetEmissionEnable(false);
    }

    public void MakeFrictionEffect(WheelSide wheelSide, float wheelMoveDelta)
    {
        // Does nothing before Init or for the other side.
        if (particle == null || wheelSide != side)
        {
            return;
        }
        var figure = true;
        var curWheelSpeed = wheelMoveDelta / Time.deltaTime;
        if (figure)
        {
            if (Mathf.Abs(curWheelSpeed) > 0.2f)
            {
                // Example: direction -1 with wheel speed 0.5 gives -0.5, so dust shows; a wheel
                // speed of -0.5 turns it off.
                if (direction * curWheelSpeed < 0)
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
        emission.enabled = enabled;
    }

}
