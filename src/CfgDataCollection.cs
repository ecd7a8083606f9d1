/// <summary>
/// Keeps one shared instance of each game configuration table in static fields and hands each out
/// through its own getter. On the first call, a getter builds its table through NewCfgData, which
/// runs LoadConfig only when the caller's flag asks for it. Every later call returns the cached
/// object. ReloadAll goes through every getter with the flag off and calls LoadConfig on each
/// result itself. Tables already handed out are therefore refreshed on the same object, and tables
/// never requested are created and loaded once. No code here sets a field back to null, so each
/// table keeps one object for the life of the class.
/// </summary>
public class CfgDataCollection
{
    /// <summary>
    /// Each static field caches the single instance of one table. It is null until its getter first
    /// runs and is only ever assigned inside that getter. References that callers hold therefore
    /// stay valid across ReloadAll.
    /// </summary>
    private static IExpCfgData _ExpCfgData;
    private static IDailyGiftCfgData _DailyGiftCfgData;
    private static ICommonTaskCfgData _CommonTaskCfgData;

    private static IMiscCfgData _MiscCfgData;

    private static ITankAttrCfgData _TankAttrCfgData;
    private static ITankEtcInfoCfgData _TankEtcInfoCfgData;
    private static ITankMiscCfgData _TankMiscCfgData;
    private static ITankSubassemblyCfgData _TankSubassemblyCfgData;
    private static ITankModuleCfgData _TankModuleCfgData;
    private static ITankTechnologyCfgData _TankTechnologyCfgData;
    private static ITankPhysicalParamCfgData _TankPhysicalParamCfgData;
    private static ITankBlueprintCfgData _TankBlueprintCfgData;
    private static ITankUpgradeAttrCfgData _TankUpgradeAttrCfgData;
    private static IDailySelectionCfgData _DailySelectionCfgData;
    private static ITankCollisionCfgData _TankCollisionCfgData;
    private static ILeagueCfgData _LeagueCfgData;
    private static ILeagueSupplyBoxCfgData _LeagueSupplyBoxCfgData;
    private static IBattleSupplyBoxOrdCfgData _BattleSupplyBoxOrdCfgData;
    private static ILeagueBattleRewardCfgData _LeagueBattleRewardCfgData;
    private static ISupplyBoxCfgData _SupplyBoxCfgData;
    /// <summary>
    /// Only GetPvpMathcCfgData reads and writes this field. The class it stores is PvpMatchCfgData,
    /// so the null check and the assignment in that getter must both name this field for caching to
    /// work.
    /// </summary>
    private static IPvpMatchCfgData _PvpMathcCfgData;
    private static IBasicAttrCfgData _BasicAttrCfgData;
    private static ITankFixedAttrCfgData _TankFixedAttrCfgData;
    private static IAICfgData _AICfgData;
    private static IBattlefiledEtcCfgData _BattlefiledEtcCfgData;

    private static IIapCfgData _IapCfgData;
    private static IWeaponCfgData _WeaponCfgData;
    private static ITurretCfgData _TurretCfgData;
    /// <summary>
    /// This field holds an IUnlockLimitData built as UnlockLimitData, but it is reached through
    /// GetUtilArgsData. Searching by type, not by field name, finds where it is used.
    /// </summary>
    private static IUnlockLimitData _UtilArgsData;
    private static IBarrelCfgData _BarrelCfgData;
    private static ITankParamScaleCfgData _TankParamScaleCfgData;
    private static ICoatCfgData _CoatCfgData;
    private static ITankArmorCfgData _TankArmorCfgData;

    private static ITeamPvpBonusCfgData _TeamPvpBonusCfgData;

    private static IActModeCfgData _ActModeCfgData;
    private static IGoldPackageCfgData _GoldPackageCfgData;
    private static ISeniorAccountCfgData _SeniorAccountCfgData;
    private static ILuckyGiftCfgData _LuckyGiftCfgData;

    private static IVipCfgData _VipCfgData;

    private static IAvatarCfgData _AvatarCfgData;

    private static IRegisterRewardCfgData _RegisterRewardCfgData;

    /// <summary>
    /// The explicit null is the same value every other field starts with by default, so this table
    /// follows the same first-call creation as the rest.
    /// </summary>
    private static IPropCfgData _PropCfgData = null;

    private static IFestivalLoginRwdCfgData _FestivalLoginRwdCfgData;
    private static IDailyLoginRwdCfgData _DailyLoginRwdCfgData;
    private static IDailyPeriodRwdCfgData _DailyPeriodRwdCfgData;
    /// <summary>
    /// The four fields starting here share ICommonActivityResRwdCfgData. Each one is filled with
    /// its own concrete class by its own getter, so they are four separate objects loaded
    /// independently. Because all four classes meet the same interface, changing the type argument
    /// in one getter would change what that field returns without any compile error.
    /// </summary>
    private static ICommonActivityResRwdCfgData _DailyRechargeRwdCfgData;
    private static ICommonActivityResRwdCfgData _SumRechargeRwdCfgData;
    private static ICommonActivityResRwdCfgData _DailyConsumeRwdCfgData;
    private static ICommonActivityResRwdCfgData _SumConsumeRwdCfgData;
    /// <summary>
    /// These three fields share ICommonActivityFightRwdCfgData in the same way. Each is backed by a
    /// distinct concrete class created in its own getter and cached apart from the others.
    /// </summary>
    private static ICommonActivityFightRwdCfgData _DailyFestivalFightRwdCfgData;
    private static ICommonActivityFightRwdCfgData _SumFestivalFightRwdCfgData;
    private static ICommonActivityFightRwdCfgData _BigFightRwdCfgData;
    /// <summary>
    /// This field is filled and returned by GetFestivalShareRwdCfgData, whose name differs from the
    /// field's. ReloadAll reaches it through that getter.
    /// </summary>
    private static IShareRwdCfg _FestivalShareCfgData;
    
    private static IFestivalExchangeCfgData _FestivalExchangeCfgData;
    
    private static IBulletinCfgData _BulletinCfgData;

    private static IAchievementCfgData _AchievementCfgData;

    private static IFestivalOverviewCfgData _FestivalOverviewCfgData;

    private static IGiftCodeExchangeCfgData _GiftCodeExchangeCfgData;

    private static IEventsLimitData _EventsLimitData;

    private static IPhotonCfgData _PhotonCfgData;

    private static IAnimationCfgData _AnimationCfgData;

    /// <summary>
    /// reloadIfNew is only consulted on the call that creates the table. Example: a first call with
    /// false stores an unloaded LuckyGiftCfgData. A later call with true fails the null check and
    /// returns that same unloaded object without loading it. After that, only ReloadAll or an
    /// explicit LoadConfig fills it.
    /// </summary>
    public static ILuckyGiftCfgData GetLuckyGiftCfgData(bool reloadIfNew = true)
    {
        if (_LuckyGiftCfgData == null)
        {
            // If LoadConfig throws inside NewCfgData, this assignment never runs and the field
            // stays null. The next call then starts over with a fresh instance, so a failed first
            // load is not cached.
            _LuckyGiftCfgData = NewCfgData<LuckyGiftCfgData>(reloadIfNew);
        }

        return _LuckyGiftCfgData;
    }

    public static ISeniorAccountCfgData GetSeniorAccountCfgData(bool reloadIfNew = true)
    {
        if (_SeniorAccountCfgData == null)
        {
            _SeniorAccountCfgData = NewCfgData<SeniorAccountCfgData>(reloadIfNew);
        }

        return _SeniorAccountCfgData;
    }

    public static IGoldPackageCfgData GetGoldPackageCfgData(bool reloadIfNew = true)
    {
        if (_GoldPackageCfgData == null)
        {
            _GoldPackageCfgData = NewCfgData<GoldPackageCfgData>(reloadIfNew);
        }

        return _GoldPackageCfgData;
    }
    
    public static IUnlockLimitData GetUtilArgsData(bool reloadIfNew = true)
    {
        if (_UtilArgsData == null)
        {
            // The concrete UnlockLimitData is created here and stored under the interface type, so
            // callers only see IUnlockLimitData members.
            _UtilArgsData = NewCfgData<UnlockLimitData>(reloadIfNew);
        }

        return _UtilArgsData;
    }

    public static IPropCfgData GetPropCfgData(bool reloadIfNew = true)
    {
        if (_PropCfgData == null)
        {
            _PropCfgData = NewCfgData<PropCfgData>(reloadIfNew);
        }

        return _PropCfgData;
    }

    public static IExpCfgData GetExpCfgData(bool reloadIfNew = true)
    {
        if (_ExpCfgData == null)
        {
            _ExpCfgData = NewCfgData<ExpCfgData>(reloadIfNew);
        }

        return _ExpCfgData;
    }

    public static IDailyGiftCfgData GetDailyGiftCfgData(bool reloadIfNew = true)
    {
        if (_DailyGiftCfgData == null)
        {
            _DailyGiftCfgData = NewCfgData<DailyGiftCfgData>(reloadIfNew);
        }

        return _DailyGiftCfgData;
    }

    public static ICommonTaskCfgData GetCommonTaskCfgData(bool reloadIfNew = true)
    {
        if (_CommonTaskCfgData == null)
        {
            _CommonTaskCfgData = NewCfgData<CommonTaskCfgData>(reloadIfNew);
        }

        return _CommonTaskCfgData;
    }

    /// <summary>
    /// Typical sequence: the first call with the default true builds MiscCfgData and runs its
    /// LoadConfig once. Every later call returns that same object with no further loading, whatever
    /// flag it passes, until ReloadAll reloads it in place.
    /// </summary>
    public static IMiscCfgData GetMiscCfgData(bool reloadIfNew = true)
    {
        if (_MiscCfgData == null)
        {
            _MiscCfgData = NewCfgData<MiscCfgData>(reloadIfNew);
        }

        return _MiscCfgData;
    }

    public static ITankAttrCfgData GetTankAttrCfgData(bool reloadIfNew = true)
    {
        if (_TankAttrCfgData == null)
        {
            _TankAttrCfgData = NewCfgData<TankAttrCfgData>(reloadIfNew);
        }

        return _TankAttrCfgData;
    }

    public static ITankEtcInfoCfgData GetTankEtcInfoCfgData(bool reloadIfNew = true)
    {
        if (_TankEtcInfoCfgData == null)
        {
            _TankEtcInfoCfgData = NewCfgData<TankEtcInfoCfgData>(reloadIfNew);
        }

        return _TankEtcInfoCfgData;
    }

    public static ITankMiscCfgData GetTankMiscCfgData(bool reloadIfNew = true)
    {
        if (_TankMiscCfgData == null)
        {
            _TankMiscCfgData = NewCfgData<TankMiscCfgData>(reloadIfNew);
        }

        return _TankMiscCfgData;
    }

    public static ITankSubassemblyCfgData GetTankSubassemblyCfgData(bool reloadIfNew = true)
    {
        if (_TankSubassemblyCfgData == null)
        {
            _TankSubassemblyCfgData = NewCfgData<TankSubassemblyCfgData>(reloadIfNew);
        }

        return _TankSubassemblyCfgData;
    }

    public static ITankModuleCfgData GetTankModuleCfgData(bool reloadIfNew = true)
    {
        if (_TankModuleCfgData == null)
        {
            _TankModuleCfgData = NewCfgData<TankModuleCfgData>(reloadIfNew);
        }

        return _TankModuleCfgData;
    }

    public static ITankTechnologyCfgData GetTankTechnologyCfgData(bool reloadIfNew = true)
    {
        if (_TankTechnologyCfgData == null)
        {
            _TankTechnologyCfgData = NewCfgData<TankTechnologyCfgData>(reloadIfNew);
        }

        return _TankTechnologyCfgData;
    }

    /// <summary>
    /// Reading the field and assigning it are separate steps with nothing between the check and the
    /// store. Creation is therefore a single step only as long as calls to this getter do not
    /// overlap.
    /// </summary>
    public static ITankPhysicalParamCfgData GetTankPhysicalParamCfgData(bool reloadIfNew = true)
    {
        if (_TankPhysicalParamCfgData == null)
        {
            _TankPhysicalParamCfgData = NewCfgData<TankPhysicalParamCfgData>(reloadIfNew);
        }

        return _TankPhysicalParamCfgData;
    }

    public static ITankBlueprintCfgData GetTankBlueprintCfgData(bool reloadIfNew = true)
    {
        if (_TankBlueprintCfgData == null)
        {
            _TankBlueprintCfgData = NewCfgData<TankBlueprintCfgData>(reloadIfNew);
        }

        return _TankBlueprintCfgData;
    }

    public static ITankUpgradeAttrCfgData GetTankUpgradeAttrCfgData(bool reloadIfNew = true)
    {
        if (_TankUpgradeAttrCfgData == null)
        {
            _TankUpgradeAttrCfgData = NewCfgData<TankUpgradeAttrCfgData>(reloadIfNew);
        }

        return _TankUpgradeAttrCfgData;
    }

    public static IDailySelectionCfgData GetDailySelectionCfgData(bool reloadIfNew = true)
    {
        if (_DailySelectionCfgData == null)
        {
            _DailySelectionCfgData = NewCfgData<DailySelectionCfgData>(reloadIfNew);
        }

        return _DailySelectionCfgData;
    }

    /// <summary>
    /// ReloadAll calls this getter by exactly this name, so renaming it means updating that call as
    /// well.
    /// </summary>
    public static ITankCollisionCfgData GeTankCollisionCfgData(bool reloadIfNew = true)
    {
        if (_TankCollisionCfgData == null)
        {
            _TankCollisionCfgData = NewCfgData<TankCollisionCfgData>(reloadIfNew);
        }

        return _TankCollisionCfgData;
    }

    public static ILeagueCfgData GetLeagueCfgData(bool reloadIfNew = true)
    {
        if (_LeagueCfgData == null)
        {
            _LeagueCfgData = NewCfgData<LeagueCfgData>(reloadIfNew);
        }

        return _LeagueCfgData;
    }

    public static ILeagueSupplyBoxCfgData GetLeagueSupplyBoxCfgData(bool reloadIfNew = true)
    {
        if (_LeagueSupplyBoxCfgData == null)
        {
            _LeagueSupplyBoxCfgData = NewCfgData<LeagueSupplyBoxCfgData>(reloadIfNew);
        }

        return _LeagueSupplyBoxCfgData;
    }

    public static IBattleSupplyBoxOrdCfgData GetBattleSupplyBoxOrdCfgData(bool reloadIfNew = true)
    {
        if (_BattleSupplyBoxOrdCfgData == null)
        {
            _BattleSupplyBoxOrdCfgData = NewCfgData<BattleSupplyBoxOrdCfgData>(reloadIfNew);
        }

        return _BattleSupplyBoxOrdCfgData;
    }

    public static ILeagueBattleRewardCfgData GetLeagueBattleRewardCfgData(bool reloadIfNew = true)
    {
        if (_LeagueBattleRewardCfgData == null)
        {
            _LeagueBattleRewardCfgData = NewCfgData<LeagueBattleRewardCfgData>(reloadIfNew);
        }

        return _LeagueBattleRewardCfgData;
    }

    public static ISupplyBoxCfgData GetSupplyBoxCfgData(bool reloadIfNew = true)
    {
        if (_SupplyBoxCfgData == null)
        {
            _SupplyBoxCfgData = NewCfgData<SupplyBoxCfgData>(reloadIfNew);
        }

        return _SupplyBoxCfgData;
    }

    /// <summary>
    /// ReloadAll calls this getter by exactly this name. Like the others, it returns the cached
    /// PvpMatchCfgData after the first call.
    /// </summary>
    public static IPvpMatchCfgData GetPvpMathcCfgData(bool reloadIfNew = true)
    {
        if (_PvpMathcCfgData == null)
        {
            _PvpMathcCfgData = NewCfgData<PvpMatchCfgData>(reloadIfNew);
        }

        return _PvpMathcCfgData;
    }

    public static IBasicAttrCfgData GetBasicAttrCfgData(bool reloadIfNew = true)
    {
        if (_BasicAttrCfgData == null)
        {
            _BasicAttrCfgData = NewCfgData<BasicAttrCfgData>(reloadIfNew);
        }

        return _BasicAttrCfgData;
    }

    public static ITankFixedAttrCfgData GetTankFixedAttrCfgData(bool reloadIfNew = true)
    {
        if (_TankFixedAttrCfgData == null)
        {
            _TankFixedAttrCfgData = NewCfgData<TankFixedAttrCfgData>(reloadIfNew);
        }

        return _TankFixedAttrCfgData;
    }

    public static IAICfgData GetAICfgData(bool reloadIfNew = true)
    {
        if (_AICfgData == null)
        {
            _AICfgData = NewCfgData<AICfgData>(reloadIfNew);
        }

        return _AICfgData;
    }

    public static IBattlefiledEtcCfgData GetBattlefiledEtcCfgData(bool reloadIfNew = true)
    {
        if (_BattlefiledEtcCfgData == null)
        {
            _BattlefiledEtcCfgData = NewCfgData<BattlefiledEtcCfgData>(reloadIfNew);
        }

        return _BattlefiledEtcCfgData;
    }

    /// <summary>
    /// A caller that wants a loaded table must make sure the first call to this getter passes true,
    /// or leaves the default. Otherwise the table stays empty until ReloadAll runs.
    /// </summary>
    public static IIapCfgData GetIapCfgData(bool reloadIfNew = true)
    {
        if (_IapCfgData == null)
        {
            _IapCfgData = NewCfgData<IapCfgData>(reloadIfNew);
        }

        return _IapCfgData;
    }

    public static IWeaponCfgData GetWeaponCfgData(bool reloadIfNew = true)
    {
        if (_WeaponCfgData == null)
        {
            _WeaponCfgData = NewCfgData<WeaponCfgData>(reloadIfNew);
        }

        return _WeaponCfgData;
    }

    public static ITurretCfgData GetTurretCfgData(bool reloadIfNew = true)
    {
        if (_TurretCfgData == null)
        {
            _TurretCfgData = NewCfgData<TurretCfgData>(reloadIfNew);
        }

        return _TurretCfgData;
    }

    public static IBarrelCfgData GetBarrelCfgData(bool reloadIfNew = true)
    {
        if (_BarrelCfgData == null)
        {
            _BarrelCfgData = NewCfgData<BarrelCfgData>(reloadIfNew);
        }

        return _BarrelCfgData;
    }

    public static ITankParamScaleCfgData GetTankParamScaleCfgData(bool reloadIfNew = true)
    {
        if (_TankParamScaleCfgData == null)
        {
            _TankParamScaleCfgData = NewCfgData<TankParamScaleCfgData>(reloadIfNew);
        }

        return _TankParamScaleCfgData;
    }

    public static ICoatCfgData GetCoatCfgData(bool reloadIfNew = true)
    {
        if (_CoatCfgData == null)
        {
            _CoatCfgData = NewCfgData<CoatCfgData>(reloadIfNew);
        }

        return _CoatCfgData;
    }

    public static ITankArmorCfgData GetTankArmorCfgData(bool reloadIfNew = true)
    {
        if (_TankArmorCfgData == null)
        {
            _TankArmorCfgData = NewCfgData<TankArmorCfgData>(reloadIfNew);
        }

        return _TankArmorCfgData;
    }

    public static ITeamPvpBonusCfgData GetTeamPvpBonusCfgData(bool reloadIfNew = true)
    {
        if (_TeamPvpBonusCfgData == null)
        {
            _TeamPvpBonusCfgData = NewCfgData<TeamPvpBonusCfgData>(reloadIfNew);
        }

        return _TeamPvpBonusCfgData;
    }

    public static IActModeCfgData GetActModeCfgData(bool reloadIfNew = true)
    {
        if (_ActModeCfgData == null)
        {
            _ActModeCfgData = NewCfgData<ActModeCfgData>(reloadIfNew);
        }

        return _ActModeCfgData;
    }
    /// <summary>
    /// This getter has the same lazy create-then-cache shape as its neighbours. The flag decides
    /// loading only on the call that finds _VipCfgData null.
    /// </summary>
    public static IVipCfgData GetVipCfgData(bool reloadIfNew = true)
    {
        if (_VipCfgData == null)
        {
            _VipCfgData = NewCfgData<VipCfgData>(reloadIfNew);
        }

        return _VipCfgData;
    }

    public static IAvatarCfgData GetAvatarCfgData(bool reloadIfNew = true)
    {
        if (_AvatarCfgData == null)
        {
            _AvatarCfgData = NewCfgData<AvatarCfgData>(reloadIfNew);
        }

        return _AvatarCfgData;
    }

    public static IRegisterRewardCfgData GetRegisterRewardCfgData(bool reloadIfNew = true)
    {
        if (_RegisterRewardCfgData == null)
        {
            _RegisterRewardCfgData = NewCfgData<RegisterRewardCfgData>(reloadIfNew);
        }

        return _RegisterRewardCfgData;
    }

    public static IFestivalLoginRwdCfgData GetFestivalLoginRwdCfgData(bool reloadIfNew = true)
    {
        if (_FestivalLoginRwdCfgData == null)
        {
            _FestivalLoginRwdCfgData = NewCfgData<FestivalLoginRwdCfgData>(reloadIfNew);
        }

        return _FestivalLoginRwdCfgData;
    }

    public static IDailyLoginRwdCfgData GetDailyLoginRwdCfgData(bool reloadIfNew = true)
    {
        if (_DailyLoginRwdCfgData == null)
        {
            _DailyLoginRwdCfgData = NewCfgData<DailyLoginRwdCfgData>(reloadIfNew);
        }

        return _DailyLoginRwdCfgData;
    }

    public static IDailyPeriodRwdCfgData GetDailyPeriodRwdCfgData(bool reloadIfNew = true)
    {
        if (_DailyPeriodRwdCfgData == null)
        {
            _DailyPeriodRwdCfgData = NewCfgData<DailyPeriodRwdCfgData>(reloadIfNew);
        }

        return _DailyPeriodRwdCfgData;
    }

    /// <summary>
    /// This getter builds DailyRechargeRwdCfgData, not a class shared with the three getters below
    /// that return the same interface. Each of those caches into its own field and loads its own
    /// data.
    /// </summary>
    public static ICommonActivityResRwdCfgData GetDailyRechargeRwdCfgData(bool reloadIfNew = true)
    {
        if (_DailyRechargeRwdCfgData == null)
        {
            _DailyRechargeRwdCfgData = NewCfgData<DailyRechargeRwdCfgData>(reloadIfNew);
        }

        return _DailyRechargeRwdCfgData;
    }

    public static ICommonActivityResRwdCfgData GetSumRechargeRwdCfgData(bool reloadIfNew = true)
    {
        if (_SumRechargeRwdCfgData == null)
        {
            _SumRechargeRwdCfgData = NewCfgData<SumRechargeRwdCfgData>(reloadIfNew);
        }

        return _SumRechargeRwdCfgData;
    }

    public static ICommonActivityResRwdCfgData GetDailyConsumeRwdCfgData(bool reloadIfNew = true)
    {
        if (_DailyConsumeRwdCfgData == null)
        {
            _DailyConsumeRwdCfgData = NewCfgData<DailyConsumeRwdCfgData>(reloadIfNew);
        }

        return _DailyConsumeRwdCfgData;
    }

    public static ICommonActivityResRwdCfgData GetSumConsumeRwdCfgData(bool reloadIfNew = true)
    {
        if (_SumConsumeRwdCfgData == null)
        {
            _SumConsumeRwdCfgData = NewCfgData<SumConsumeRwdCfgData>(reloadIfNew);
        }

        return _SumConsumeRwdCfgData;
    }

    public static ICommonActivityFightRwdCfgData GetDailyFestivalFightRwdCfgData(bool reloadIfNew = true)
    {
        if (_DailyFestivalFightRwdCfgData == null)
        {
            _DailyFestivalFightRwdCfgData = NewCfgData<DailyFestivalFightRwdCfgData>(reloadIfNew);
        }

        return _DailyFestivalFightRwdCfgData;
    }

    public static ICommonActivityFightRwdCfgData GetSumFestivalFightRwdCfgData(bool reloadIfNew = true)
    {
        if (_SumFestivalFightRwdCfgData == null)
        {
            _SumFestivalFightRwdCfgData = NewCfgData<SumFestivalFightRwdCfgData>(reloadIfNew);
        }

        return _SumFestivalFightRwdCfgData;
    }

    /// <summary>
    /// This is the third getter returning ICommonActivityFightRwdCfgData. It builds
    /// BigFightRwdCfgData, separate from the daily and summed festival fight tables above.
    /// </summary>
    public static ICommonActivityFightRwdCfgData GetBigFightRwdCfgData(bool reloadIfNew = true)
    {
        if (_BigFightRwdCfgData == null)
        {
            _BigFightRwdCfgData = NewCfgData<BigFightRwdCfgData>(reloadIfNew);
        }

        return _BigFightRwdCfgData;
    }

    /// <summary>
    /// The return type is IShareRwdCfg while the concrete class is FestivalShareCfgData. Through
    /// ReloadAll, the object is loaded under the same rules as the other tables.
    /// </summary>
    public static IShareRwdCfg GetFestivalShareRwdCfgData(bool reloadIfNew = true)
    {
        if (_FestivalShareCfgData == null)
        {
            _FestivalShareCfgData = NewCfgData<FestivalShareCfgData>(reloadIfNew);
        }

        return _FestivalShareCfgData;
    }

    public static IFestivalExchangeCfgData GetFestivalExchangeCfgData(bool reloadIfNew = true)
    {
        if (_FestivalExchangeCfgData == null)
        {
            _FestivalExchangeCfgData = NewCfgData<FestivalExchangeCfgData>(reloadIfNew);
        }
        
        return _FestivalExchangeCfgData;
    }

    public static IBulletinCfgData GetBulletinCfgData(bool reloadIfNew = true)
    {
        if (_BulletinCfgData == null)
        {
            _BulletinCfgData = NewCfgData<BulletinCfgData>(reloadIfNew);
        }

        return _BulletinCfgData;
    }
    
    /// <summary>
    /// The parameter is spelled reloadIfnew here, but it is passed to NewCfgData exactly like
    /// reloadIfNew in every other getter, so behaviour is the same.
    /// </summary>
    public static IAchievementCfgData GetAchievementCfgData(bool reloadIfnew = true)
    {
        if (_AchievementCfgData == null)
        {
            _AchievementCfgData = NewCfgData<AchievementCfgData>(reloadIfnew);
        }

        return _AchievementCfgData;
    }

    public static IFestivalOverviewCfgData GetFestivalOverviewCfgData(bool reloadIfNew = true)
    {
        if (_FestivalOverviewCfgData == null)
        {
            _FestivalOverviewCfgData = NewCfgData<FestivalOverviewCfgData>(reloadIfNew);
        }

        return _FestivalOverviewCfgData;
    }

    public static IGiftCodeExchangeCfgData GetGiftCodeExchangeCfgData(bool reloadIfNew = true)
    {
        if (_GiftCodeExchangeCfgData == null)
        {
            _GiftCodeExchangeCfgData = NewCfgData<GiftCodeExchangeCfgData>(reloadIfNew);
        }

        return _GiftCodeExchangeCfgData;
    }

    /// <summary>
    /// This getter returns the EventsLimitData table. Its getter name ends in CfgData while its
    /// field and type do not. ReloadAll uses this exact name.
    /// </summary>
    public static IEventsLimitData GetEventsLimitCfgData(bool reloadIfNew = true)
    {
        if (_EventsLimitData == null)
        {
            _EventsLimitData = NewCfgData<EventsLimitData>(reloadIfNew);
        }

        return _EventsLimitData;
    }

    public static IPhotonCfgData GetPhotonCfgData(bool reloadIfNew = true)
    {
        if (_PhotonCfgData == null)
        {
            _PhotonCfgData = NewCfgData<PhotonCfgData>(reloadIfNew);
        }

        return _PhotonCfgData;
    }

    /// <summary>
    /// This is the last lazily created table. Any table added after it needs its own field, a
    /// getter in this same shape, and a matching line in ReloadAll.
    /// </summary>
    public static IAnimationCfgData GetAnimationCfgData(bool reloadIfNew = true)
    {
        if (_AnimationCfgData == null)
        {
            _AnimationCfgData = NewCfgData<AnimationCfgData>(reloadIfNew);
        }

        return _AnimationCfgData;
    }


    /// <summary>
    /// The new() constraint lets one generic method build any table through its parameterless
    /// constructor, and the ICfgData constraint makes LoadConfig callable on the result. The method
    /// returns the object whether or not it was loaded, and it never stores it; each getter does
    /// its own caching.
    /// </summary>
    static T NewCfgData<T>(bool doReload) where T : ICfgData, new()
    {
        var ret = new T();

        // When doReload is false, the object is returned exactly as its constructor left it. This
        // lets ReloadAll create a missing table through a getter without loading it twice.
        if (doReload)
        {
            ret.LoadConfig();
        }

        return ret;
    }

    /// <summary>
    /// Passing false to each getter means a table that did not exist yet is built unloaded and then
    /// loaded by the LoadConfig that follows. Each table therefore gets exactly one LoadConfig per
    /// ReloadAll. A cached table is reloaded on the object callers already hold, with no new
    /// instance made.
    /// </summary>
    public static void ReloadAll()
    {
        // Calls run top to bottom with nothing catching errors. If one LoadConfig throws, tables
        // earlier in the list are already refreshed and later ones keep what they had before. A
        // table first created during this pass stays cached even when its LoadConfig throws,
        // because the getter stored it before LoadConfig ran.
        GetExpCfgData(false).LoadConfig();
        GetPropCfgData(false).LoadConfig();
        GetDailyGiftCfgData(false).LoadConfig();
        GetCommonTaskCfgData(false).LoadConfig();

        GetMiscCfgData(false).LoadConfig();

        GetTankAttrCfgData(false).LoadConfig();
        GetTankEtcInfoCfgData(false).LoadConfig();
        GetTankMiscCfgData(false).LoadConfig();
        GetTankSubassemblyCfgData(false).LoadConfig();
        GetTankModuleCfgData(false).LoadConfig();
        GetTankTechnologyCfgData(false).LoadConfig();
        GetTankPhysicalParamCfgData(false).LoadConfig();
        GetTankBlueprintCfgData(false).LoadConfig();
        GetTankUpgradeAttrCfgData(false).LoadConfig();
        GetDailySelectionCfgData(false).LoadConfig();
        // This line uses the getter's exact name, GeTankCollisionCfgData.
        GeTankCollisionCfgData(false).LoadConfig();
        GetLeagueCfgData(false).LoadConfig();
        GetLeagueSupplyBoxCfgData(false).LoadConfig();
        GetBattleSupplyBoxOrdCfgData(false).LoadConfig();
        GetLeagueBattleRewardCfgData(false).LoadConfig();
        GetSupplyBoxCfgData(false).LoadConfig();
        GetPvpMathcCfgData(false).LoadConfig();
        GetBasicAttrCfgData(false).LoadConfig();
        GetTankFixedAttrCfgData(false).LoadConfig();
        GetAICfgData(false).LoadConfig();
        GetBattlefiledEtcCfgData(false).LoadConfig();

        GetIapCfgData(false).LoadConfig();
        GetWeaponCfgData(false).LoadConfig();
        GetTurretCfgData(false).LoadConfig();
        // The unlock-limit table is reloaded through GetUtilArgsData, the getter that caches it in
        // _UtilArgsData.
        GetUtilArgsData(false).LoadConfig();
        GetBarrelCfgData(false).LoadConfig();
        GetTankParamScaleCfgData(false).LoadConfig();
        GetCoatCfgData(false).LoadConfig();
        GetTankArmorCfgData(false).LoadConfig();

        GetTeamPvpBonusCfgData(false).LoadConfig();

        GetActModeCfgData(false).LoadConfig();

        GetGoldPackageCfgData(false).LoadConfig();
        GetSeniorAccountCfgData(false).LoadConfig();
        GetLuckyGiftCfgData(false).LoadConfig();

        GetVipCfgData(false).LoadConfig();

        GetAvatarCfgData(false).LoadConfig();
        GetRegisterRewardCfgData(false).LoadConfig();
        GetFestivalLoginRwdCfgData(false).LoadConfig();
        GetDailyLoginRwdCfgData(false).LoadConfig();
        GetDailyPeriodRwdCfgData(false).LoadConfig();

        // These four calls reload four separate objects, even though their getters share
        // ICommonActivityResRwdCfgData as the return type.
        GetDailyRechargeRwdCfgData(false).LoadConfig();
        GetSumRechargeRwdCfgData(false).LoadConfig();
        GetDailyConsumeRwdCfgData(false).LoadConfig();
        GetSumConsumeRwdCfgData(false).LoadConfig();

        // These three calls reload the separate objects behind ICommonActivityFightRwdCfgData.
        GetDailyFestivalFightRwdCfgData(false).LoadConfig();
        GetSumFestivalFightRwdCfgData(false).LoadConfig();
        GetBigFightRwdCfgData(false).LoadConfig();

        GetFestivalShareRwdCfgData(false).LoadConfig();
        
        GetFestivalExchangeCfgData(false).LoadConfig();
        GetBulletinCfgData(false).LoadConfig();
        GetAchievementCfgData(false).LoadConfig();
        GetFestivalOverviewCfgData(false).LoadConfig();

        GetGiftCodeExchangeCfgData(false).LoadConfig();
        GetEventsLimitCfgData(false).LoadConfig();
        GetPhotonCfgData(false).LoadConfig();
        // Every cached field has a matching call in this list. A new table needs both a getter and
        // a line here, or ReloadAll will leave it holding whatever it loaded when it was first
        // created.
        GetAnimationCfgData(false).LoadConfig();
    }

}
