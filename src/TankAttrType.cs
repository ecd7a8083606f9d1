/// <summary>
/// Values are implicit and count from Null at 0 in declaration order, so SightRange is 41 and SPDmg
/// is 43. The members marked as deprecated still hold their slots. Removing one, or inserting a
/// member anywhere but the end, shifts every later value. Any value kept as a number outside the
/// code would then point at a different attribute. Null is the invalid value and is also what a
/// default TankAttrType holds.
/// </summary>
public enum TankAttrType
{
    /// <summary>
    /// 无效值
    /// </summary>
    Null,
    /// <summary>
    /// 最大旋转速度
    /// </summary>
    MaxAngularVelocity,
    /// <summary>
    /// 最大行驶速度
    /// </summary>
    MaxSpeed,
    /// <summary>
    /// 最大倒退速度
    /// </summary>
    MaxReverseSpeed,
    /// <summary>
    /// 炮塔旋转速度
    /// </summary>
    TurretRotateSpeed,
    /// <summary>
    /// 炮管旋转速度
    /// </summary>
    BarrelRotateSpeed,
    /// <summary>
    /// 质量
    /// </summary>
    Mass,
    /// <summary>
    /// 引擎扭矩
    /// </summary>
    EngineTorque,
    /// <summary>
    /// 生命值
    /// </summary>
    HP,
    /// <summary>
    /// 减伤比例
    /// </summary>
    DmgReduce,
    /// <summary>
    /// 伤害
    /// </summary>
    Damage,
    /// <summary>
    /// 射速
    /// </summary>
    RateOfFire,
    /// <summary>
    /// 射程
    /// </summary>
    FireRange,
    /// <summary>
    /// 子弹速度
    /// </summary>
    BulletVelocity,
    /// <summary>
    /// 最大上仰
    /// </summary>
    BarrelTiltMin,
    /// <summary>
    /// 最大俯角
    /// </summary>
    BarrelTiltMax,
    /// <summary>
    /// 穿甲能力
    /// </summary>
    PierceAbility,
    /// <summary>
    /// 暴击概率
    /// </summary>
    CRI,
    /// <summary>
    /// 瞄准时间
    /// </summary>
    TargetingDuration,


    /// <summary>
    /// 原精准度上限
    /// </summary>
    MaxTPM,
    /// <summary>
    /// 基础精准度
    /// </summary>
    BaseTPM,
    /// <summary>
    /// 初始精准度
    /// </summary>
    InitTPM,
    /// <summary>
    /// 最小精准度
    /// </summary>
    MinTPM,
    /// <summary>
    /// 射击精准衰减系数PI
    /// </summary>
    FirePrecisionP1,
    /// <summary>
    /// 射击精准衰减系数P2
    /// </summary>
    FirePrecisionP2,
    /// <summary>
    /// 狙击模式射击精准增益系数
    /// </summary>
    FireModulusInSniperMode,
    /// <summary>
    /// 射击开火对精准度提升限制
    /// </summary>
    MaxTPMAfterFire,

    /// <summary>
    /// 指定速度旋转对精准度衰减的影响系数
    /// </summary>
    RotateModulus,
    /// <summary>
    /// 旋转对精准度提升限制
    /// </summary>
    MaxTPMAfterRotate,

    /// <summary>
    /// 移动对精准度衰减系数
    /// </summary>
    MoveModulus,
    /// <summary>
    /// 移动对提升限制
    /// </summary>
    MaxTPMAfterMove,

    /// <summary>
    /// 炮塔旋转对精准度衰减系数
    /// </summary>
    TurretRotateModulus,
    /// <summary>
    /// 炮塔旋转对精准度提升限制
    /// </summary>
    MaxTPMAfterTurretRotate,


    /// <summary>
    /// 冷却速度(已弃用)
    /// </summary>
    PropColdSPD,
    /// <summary>
    /// 低血量射速(已弃用)
    /// </summary>
    LowArmorROF,
    /// <summary>
    /// 低血量伤害削减(已弃用)
    /// </summary>
    LowArmorDR,
    /// <summary>
    /// 低血量伤害削弱(已弃用)
    /// </summary>
    LowArmorDMG,
    /// <summary>
    /// 低血量速度(已弃用)
    /// </summary>
    LowArmorSPD,
    
    /// <summary>
    /// 近炮管转向速度(已弃用)
    /// </summary>
    NearTarRotSPD,
    /// <summary>
    /// 多目标速度增益(已弃用)
    /// </summary>
    MutiTarSPD,
    /// <summary>
    /// 近炮塔转向速度(已弃用)
    /// </summary>
    NearTarTurretSPD,



    /// <summary>
    /// 视野距离
    /// </summary>
    SightRange,
    /// <summary>
    /// 隐身度
    /// </summary>
    HiddenDegree,
    /// <summary>
    /// 射击误差(已弃用)
    /// </summary>
    SPDmg,
}
