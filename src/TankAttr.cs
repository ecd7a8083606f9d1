/*
 * Holds a tank's attribute values as plain public float fields, all 0 when created. CoverValueFrom
 * overlays values from a TankAttrType-keyed dictionary by matching each enum member's name to a
 * field through reflection, so a field keeps its old value when its key is absent.
 */
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// A tank's attributes, one public field per TankAttrType member of the same name.
/// </summary>
public class TankAttr
{
    public float MaxAngularVelocity;

    public float MaxSpeed;

    public float MaxReverseSpeed;

    public float TurretRotateSpeed;

    public float BarrelRotateSpeed;

    public float Mass;

    public float EngineTorque;

    public float HP;

    public float DmgReduce;

    public float Damage;

    public float RateOfFire;

    public float FireRange;

    public float BulletVelocity;

    public float BarrelTiltMin;

    public float BarrelTiltMax;

    public float PierceAbility;

    public float CRI;

    public float TargetingDuration;

    public float MaxTPM;

    public float BaseTPM;

    public float InitTPM;

    public float MinTPM;

    public float FirePrecisionP1;

    public float FirePrecisionP2;

    public float FireModulusInSniperMode;

    public float MaxTPMAfterFire;

    public float RotateModulus;

    public float MaxTPMAfterRotate;

    public float MoveModulus;

    public float MaxTPMAfterMove;

    public float TurretRotateModulus;

    public float MaxTPMAfterTurretRotate;

    public float PropColdSPD;

    public float LowArmorROF;

    public float LowArmorDR;

    public float LowArmorDMG;

    public float LowArmorSPD;

    public float NearTarRotSPD;

    public float MutiTarSPD;

    public float NearTarTurretSPD;

    public float SightRange;

    public float HiddenDegree;

    public float SPDmg;

    /// <summary>
    /// Copies every value onto the field named after its key; keys without a field are skipped.
    /// </summary>
    public void CoverValueFrom(IDictionary<TankAttrType, float> attrDic)
    {
        foreach (var kv in attrDic)
        {
            // The lookup is by exact, case-sensitive name among public instance fields; renaming a
            // field or an enum member without the other makes its values skip silently.
            FieldInfo field = typeof(TankAttr).GetField(kv.Key.ToString(), BindingFlags.Instance | BindingFlags.Public);
            if (field != null)
            {
                // The value arrives as a boxed float, so every matched field must stay float; a
                // field of another type would make SetValue throw.
                field.SetValue(this, kv.Value);
            }
        }
    }
}
