/// <summary>
/// Gives the rest of the program one shared object for each profile interface, reached through
/// static properties. Every property except PrimeProfile works the same lazy way: its getter checks
/// a private static field, fills it on the first read when it is null, and returns that same object
/// on every later read. As a result, each object is built, and its constructor runs, the first time
/// any code asks for it rather than when the program starts. PrimeProfile does not construct
/// anything; it adopts whatever UserProfile.Inst holds. Several interfaces back more than one
/// property, and each of those properties keeps its own concrete type and its own instance. This
/// class never sets a field back to null, so once an object exists it stays for as long as the
/// static fields do.
/// </summary>
public class ProfileMgr
{
    /// <summary>
    /// Backing fields for the properties below. Each starts null and is assigned only inside its
    /// matching getter. Code in this class that reads a field directly, rather than through its
    /// property, may therefore see null if that property has not been read yet.
    /// </summary>
    private static IPropProfile _propProfile;
    private static IPrimeProfile _primeProfile;
    private static IDailyGiftProfile _dailyGiftProfile;
    private static IScoreChestProfile _ScoreChestProfile;
    private static ICommonTaskProfile _CommonTaskProfile;
    private static ITankSubassemblyProfile _TankSubassemblyProfile;
    private static ITankTechnologyProfile _TankTechnologyProfile;
    private static IBlueprintProfile _BlueprintProfile;
    private static ITankLevelProfile _TankLevelProfile;
    private static ITankProfile _TankProfile;
    private static IDailySelectionProfile _DailySelectionProfile;
    private static IPlayerWalletProfile _PlayerWalletProfile;
    private static IBattleChestProfile _BattleChestProfile;
    private static IBattleRecordProfile _BattleRecordProfile;
    private static ITankMedalProfile _TankMedalProfile;
    private static ILocalUserProfile _LocalUserProfile;
    private static ILocalSettings _LocalSettings;
    private static ICoatProfile _CoatProfile;
    private static IWeaponProfile _WeaponProfile;
    private static ITurretProfile _TurretProfile;
    private static ITeamProfile _TeamProfile;
    private static ITeamPvpBonusProfile _TeamPvpBonusProfile;
    private static IDonationProfile _DonationProfile;
    private static IDonationRequestProfile _DonationRequestProfile;
    private static IActModeProfile _ActModeProfile;
    private static IVipProfile _VipProfile;
    /// <summary>
    /// _MonthlyCardProfile and _WeeklyCardProfile share the ICardProfile type, but their getters
    /// build different concrete classes. Each property therefore keeps its own separate object and
    /// state.
    /// </summary>
    private static ICardProfile _MonthlyCardProfile;
    private static IAvatarProfile _AvatarProfile;
    private static IPushTankProfile _PushTankProfile;
    private static IPushLeagueIAPProfile _PushLeagueIAPProfile;
    private static IReputationProfile _ReputationProfile;
    private static IMiscResProfile _MiscResProfile;
    private static IRegisterRewardProfile _RegisterRewardProfile;
    private static ICardProfile _WeeklyCardProfile;
    private static IFestivalLoginRwdProfile _FestivalLoginRwdProfile;
    private static IDailyLoginRwdProfile _DailyLoginRwdProfile;
    /// <summary>
    /// Declared as IIAPRecord rather than a profile interface. The IAPRecordProfile getter fills it
    /// with an IAPRecord object.
    /// </summary>
    private static IIAPRecord _IAPRecordProfile;
    private static IDailyPeriodRwdProfile _DailyPeriodRwdProfile;
    /// <summary>
    /// These seven fields share ICommonRewardTaskProfile, and each getter below builds a different
    /// concrete class. Because of that, they are separate objects with separate state even though
    /// callers see the same interface type.
    /// </summary>
    private static ICommonRewardTaskProfile _DailyRechargeRwdProfile;
    private static ICommonRewardTaskProfile _SumRechargeRwdProfile;
    private static ICommonRewardTaskProfile _DailyConsumeRwdProfile;
    private static ICommonRewardTaskProfile _SumConsumeRwdProfile;
    private static ICommonRewardTaskProfile _DailyFestivalFightRwdProfile;
    private static ICommonRewardTaskProfile _SumFestivalFightRwdProfile;
    private static ICommonRewardTaskProfile _BigFightRwdProfile;
    /// <summary>
    /// The two share-reward fields use one interface, but their getters build FestivalShareProfile
    /// and DailyShareProfile respectively.
    /// </summary>
    private static IShareRwdProfile _FestivalShareRwdProfile;
    private static IShareRwdProfile _DailyShareRwdProfile;
    private static IFestivalExchangeProfile _FestivalExchangeProfile;
    private static IIAPChestProfile _IAPChestProfile;
    private static IBulletinProfile _BulletinProfile;
    private static ISeasonProfile _SeasonProfile;
    private static IAchievementProfile _AchievementProfile;
    private static IGiftCodeExchangeProfile _GiftCodeExchangeProfile;
    private static IFestivalGiftRecordProfile _FestivalGiftRecordProfile;
    private static ITankStaminaProfile _TankStaminaProfile;
    private static ISnapshotProfile _SnapshotProfile;

    /// <summary>
    /// On the first read, _WeeklyCardProfile is null, so a WeeklyCardProfile is built and stored.
    /// On the second and later reads the field is non-null and that same reference is returned, so
    /// anything one caller changes in it is seen by every other caller.
    /// </summary>
    public static ICardProfile WeeklyCardProfile
    {
        get
        {
            // This null check is the only thing that decides whether to build. Since nothing in
            // this class clears the field, the construction below runs once at most.
            if (_WeeklyCardProfile == null)
            {
                _WeeklyCardProfile = new WeeklyCardProfile();
            }
            return _WeeklyCardProfile;
        }
    }

    /// <summary>
    /// The property is named PushLeagueIAP while its field is _PushLeagueIAPProfile. It returns a
    /// PushLeagueIAPProfile that is created on first access.
    /// </summary>
    public static IPushLeagueIAPProfile PushLeagueIAP
    {
        get
        {
            if (_PushLeagueIAPProfile == null)
            {
                _PushLeagueIAPProfile = new PushLeagueIAPProfile();
            }
            return _PushLeagueIAPProfile;
        }
    }

    /// <summary>
    /// Reading this property builds only a PushTankProfile. It does not touch PushLeagueIAP or any
    /// other field.
    /// </summary>
    public static IPushTankProfile PushTankProfile
    {
        get
        {
            if (_PushTankProfile == null)
            {
                _PushTankProfile = new PushTankProfile();
            }
            return _PushTankProfile;
        }
    }

    /// <summary>
    /// Same interface as WeeklyCardProfile, but backed by a separate MonthlyCardProfile object.
    /// Reading one of these properties neither creates nor changes the other.
    /// </summary>
    public static ICardProfile MonthlyCardProfile
    {
        get
        {
            if (_MonthlyCardProfile == null)
            {
                _MonthlyCardProfile = new MonthlyCardProfile();
            }
            return _MonthlyCardProfile;
        }
    }

    /// <summary>
    /// Returns the shared PropProfile. Every caller that reads this property gets the same object
    /// after its first creation.
    /// </summary>
    public static IPropProfile PropProfile
    {
        get
        {
            if (_propProfile == null)
            {
                _propProfile = new PropProfile();
            }
            return _propProfile;
        }
    }
    /// <summary>
    /// Unlike the other properties, this one caches the object held by UserProfile.Inst instead of
    /// building its own. If UserProfile.Inst is null when this is first read, the field stays null
    /// and the getter returns null. The next read then looks at UserProfile.Inst again.
    /// </summary>
    public static IPrimeProfile PrimeProfile {
        get
        {
            if (_primeProfile == null) {
                // Once a non-null value is stored here, the null check above skips this line on
                // later reads. A later change to UserProfile.Inst is therefore not picked up by
                // this property.
                _primeProfile = UserProfile.Inst;
            }
            return _primeProfile;
        }
    }

    /// <summary>
    /// Builds DailyGiftProfile on the first read and returns the cached object afterwards.
    /// </summary>
    public static IDailyGiftProfile DailyGiftProfile
    {
        get
        {
            if (_dailyGiftProfile == null)
            {
                _dailyGiftProfile = new DailyGiftProfile();
            }
            return _dailyGiftProfile;
        }
    }

    /// <summary>
    /// Same lazy pattern for the score chest profile. The object is created only once this property
    /// is first read.
    /// </summary>
    public static IScoreChestProfile ScoreChestProfile
    {
        get
        {
            if (_ScoreChestProfile == null)
            {
                _ScoreChestProfile = new ScoreChestProfile();
            }
            return _ScoreChestProfile;
        }
    }

    public static ICommonTaskProfile CommonTaskProfile
    {
        get
        {
            if (_CommonTaskProfile == null)
            {
                _CommonTaskProfile = new CommonTaskProfile();
            }
            return _CommonTaskProfile;
        }
    }

    /// <summary>
    /// Each tank-related property from here through TankProfile owns exactly one field. Creating
    /// one of them does not create the others, so the order in which they are first read decides
    /// the order their constructors run.
    /// </summary>
    public static ITankSubassemblyProfile TankSubassemblyProfile
    {
        get
        {
            if (_TankSubassemblyProfile == null)
            {
                _TankSubassemblyProfile = new TankSubassemblyProfile();
            }
            return _TankSubassemblyProfile;
        }
    }

    public static ITankTechnologyProfile TankTechnologyProfile
    {
        get
        {
            if (_TankTechnologyProfile == null)
            {
                _TankTechnologyProfile = new TankTechnologyProfile();
            }
            return _TankTechnologyProfile;
        }
    }

    public static IBlueprintProfile BlueprintProfile
    {
        get
        {
            if (_BlueprintProfile == null)
            {
                _BlueprintProfile = new BlueprintProfile();
            }
            return _BlueprintProfile;
        }
    }

    public static ITankLevelProfile TankLevelProfile
    {
        get
        {
            if (_TankLevelProfile == null)
            {
                _TankLevelProfile = new TankLevelProfile();
            }
            return _TankLevelProfile;
        }
    }

    /// <summary>
    /// Returns the shared TankProfile, building it on first access just like the other tank
    /// properties above.
    /// </summary>
    public static ITankProfile TankProfile
    {
        get
        {
            if (_TankProfile == null)
            {
                _TankProfile = new TankProfile();
            }
            return _TankProfile;
        }
    }

    public static IDailySelectionProfile DailySelectionProfile
    {
        get
        {
            if (_DailySelectionProfile == null)
            {
                _DailySelectionProfile = new DailySelectionProfile();
            }
            return _DailySelectionProfile;
        }
    }

    /// <summary>
    /// Exposed as PlayerWallet, without the Profile suffix that its field and interface carry. A
    /// PlayerWalletProfile is built on the first read.
    /// </summary>
    public static IPlayerWalletProfile PlayerWallet
    {
        get
        {
            if (_PlayerWalletProfile == null)
            {
                _PlayerWalletProfile = new PlayerWalletProfile();
            }
            return _PlayerWalletProfile;
        }
    }

    public static IBattleChestProfile BattleChestProfile
    {
        get
        {
            if (_BattleChestProfile == null)
            {
                _BattleChestProfile = new BattleChestProfile();
            }
            return _BattleChestProfile;
        }
    }

    public static IBattleRecordProfile BattleRecordProfile
    {
        get
        {
            if (_BattleRecordProfile == null)
            {
                _BattleRecordProfile = new BattleRecordProfile();
            }
            return _BattleRecordProfile;
        }
    }

    public static ITankMedalProfile TankMedalProfile
    {
        get
        {
            if (_TankMedalProfile == null)
            {
                _TankMedalProfile = new TankMedalProfile();
            }
            return _TankMedalProfile;
        }
    }

    /// <summary>
    /// Local user data and local settings below are two independent objects. Each is created on the
    /// first read of its own property.
    /// </summary>
    public static ILocalUserProfile LocalUserProfile
    {
        get
        {
            if (_LocalUserProfile == null)
            {
                _LocalUserProfile = new LocalUserProfile();
            }
            return _LocalUserProfile;
        }
    }

    /// <summary>
    /// Builds LocalSettings lazily. Any work done in its constructor therefore runs on the first
    /// read, not at program start.
    /// </summary>
    public static ILocalSettings LocalSettings
    {
        get
        {
            if (_LocalSettings == null)
            {
                _LocalSettings = new LocalSettings();
            }
            return _LocalSettings;
        }
    }

    public static ICoatProfile CoatProfile
    {
        get
        {
            if (_CoatProfile == null)
            {
                _CoatProfile = new CoatProfile();
            }
            return _CoatProfile;
        }
    }

    public static IWeaponProfile WeaponProfile
    {
        get
        {
            if (_WeaponProfile == null)
            {
                _WeaponProfile = new WeaponProfile();
            }
            return _WeaponProfile;
        }
    }

    public static ITurretProfile TurretProfile
    {
        get
        {
            if (_TurretProfile == null)
            {
                _TurretProfile = new TurretProfile();
            }
            return _TurretProfile;
        }
    }

    /// <summary>
    /// TeamProfile and TeamPvpBonusProfile each cache their own instance. Reading one does not
    /// build the other.
    /// </summary>
    public static ITeamProfile TeamProfile
    {
        get
        {
            if (_TeamProfile == null)
            {
                _TeamProfile = new TeamProfile();
            }
            return _TeamProfile;
        }
    }

    public static ITeamPvpBonusProfile TeamPvpBonusProfile
    {
        get
        {
            if (_TeamPvpBonusProfile == null)
            {
                _TeamPvpBonusProfile = new TeamPvpBonusProfile();
            }
            return _TeamPvpBonusProfile;
        }
    }

    public static IDonationProfile DonationProfile
    {
        get
        {
            if (_DonationProfile == null)
            {
                _DonationProfile = new DonationProfile();
            }
            return _DonationProfile;
        }
    }

    /// <summary>
    /// Same lazy pattern as DonationProfile above, but kept in a separate field with a separate
    /// DonationRequestProfile object.
    /// </summary>
    public static IDonationRequestProfile DonationRequestProfile
    {
        get
        {
            if (_DonationRequestProfile == null)
            {
            _DonationRequestProfile = new DonationRequestProfile();
            }
            return _DonationRequestProfile;
        }
    }

    public static IActModeProfile ActModeProfile
    {
        get
        {
            if (_ActModeProfile == null)
            {
                _ActModeProfile = new ActModeProfile();
            }
            return _ActModeProfile;
        }
    }

    /// <summary>
    /// Returns the cached VipProfile, creating it the first time this property is read.
    /// </summary>
    public static IVipProfile VipProfile
    {
        get
        {
            if (_VipProfile == null)
            {
                _VipProfile = new VipProfile();
            }
            return _VipProfile;
        }
    }

    public static IAvatarProfile AvatarProfile
    {
        get
        {
            if (_AvatarProfile == null)
            {
                _AvatarProfile = new AvatarProfile();
            }
            return _AvatarProfile;
        }
    }

    public static IReputationProfile ReputationProfile
    {
        get
        {
            if (_ReputationProfile == null)
            {
                _ReputationProfile = new ReputationProfile();
            }
            return _ReputationProfile;
        }
    }

    public static IMiscResProfile MiscResProfile
    {
        get
        {
            if (_MiscResProfile == null)
            {
                _MiscResProfile = new MiscResProfile();
            }
            return _MiscResProfile;
        }
    }

    /// <summary>
    /// Builds RegisterRewardProfile on first access. Later reads return the same object.
    /// </summary>
    public static IRegisterRewardProfile RegisterRewardProfile
    {
        get
        {
            if (_RegisterRewardProfile == null)
            {
                _RegisterRewardProfile = new RegisterRewardProfile();
            }
            return _RegisterRewardProfile;
        }
    }

    /// <summary>
    /// FestivalLoginRwdProfile and DailyLoginRwdProfile are separate types in separate fields, each
    /// created on its own first read.
    /// </summary>
    public static IFestivalLoginRwdProfile FestivalLoginRwdProfile
    {
        get
        {
            if (_FestivalLoginRwdProfile == null)
            {
                _FestivalLoginRwdProfile = new FestivalLoginRwdProfile();
            }
            return _FestivalLoginRwdProfile;
        }
    }

    public static IDailyLoginRwdProfile DailyLoginRwdProfile
    {
        get
        {
            if (_DailyLoginRwdProfile == null)
            {
                _DailyLoginRwdProfile = new DailyLoginRwdProfile();
            }
            return _DailyLoginRwdProfile;
        }
    }


    /// <summary>
    /// Exposes the IIAPRecord field under the name IAPRecordProfile. The object built here is of
    /// the IAPRecord class.
    /// </summary>
    public static IIAPRecord IAPRecordProfile
    {
        get
        {
            if (_IAPRecordProfile == null)
            {
                _IAPRecordProfile = new IAPRecord();
            }
            return _IAPRecordProfile;
        }
    }


    /// <summary>
    /// Builds DailyPeriodRwdProfile the first time this property is read and reuses it on every
    /// later read.
    /// </summary>
    public static IDailyPeriodRwdProfile DailyPeriodRwdProfile
    {
        get
        {
            if (_DailyPeriodRwdProfile == null)
            {
                _DailyPeriodRwdProfile = new DailyPeriodRwdProfile();
            }
            return _DailyPeriodRwdProfile;
        }
    }


    /// <summary>
    /// The recharge, consume, fight and big-fight reward properties all return
    /// ICommonRewardTaskProfile. A caller that wants one particular kind of reward has to choose it
    /// by property, because the returned type alone does not tell them apart.
    /// </summary>
    public static ICommonRewardTaskProfile DailyRechargeRwdProfile
    {
        get
        {
            if (_DailyRechargeRwdProfile == null)
            {
                _DailyRechargeRwdProfile = new DailyRechargeRwdProfile();
            }
            return _DailyRechargeRwdProfile;
        }
    }

    /// <summary>
    /// Holds a SumRechargeRwdProfile, separate from the daily recharge object above even though
    /// both share one interface.
    /// </summary>
    public static ICommonRewardTaskProfile SumRechargeRwdProfile
    {
        get
        {
            if (_SumRechargeRwdProfile == null)
            {
                _SumRechargeRwdProfile = new SumRechargeRwdProfile();
            }
            return _SumRechargeRwdProfile;
        }
    }


    /// <summary>
    /// The daily and sum consume rewards follow the same pairing as recharge: each has its own
    /// field and its own concrete class.
    /// </summary>
    public static ICommonRewardTaskProfile DailyConsumeRwdProfile
    {
        get
        {
            if (_DailyConsumeRwdProfile == null)
            {
                _DailyConsumeRwdProfile = new DailyConsumeRwdProfile();
            }
            return _DailyConsumeRwdProfile;
        }
    }

    public static ICommonRewardTaskProfile SumConsumeRwdProfile
    {
        get
        {
            if (_SumConsumeRwdProfile == null)
            {
                _SumConsumeRwdProfile = new SumConsumeRwdProfile();
            }
            return _SumConsumeRwdProfile;
        }
    }


    /// <summary>
    /// The daily and sum festival fight rewards, cached independently of each other.
    /// </summary>
    public static ICommonRewardTaskProfile DailyFestivalFightRwdProfile
    {
        get
        {
            if (_DailyFestivalFightRwdProfile == null)
            {
                _DailyFestivalFightRwdProfile = new DailyFestivalFightRwdProfile();
            }
            return _DailyFestivalFightRwdProfile;
        }
    }

    public static ICommonRewardTaskProfile SumFestivalFightRwdProfile
    {
        get
        {
            if (_SumFestivalFightRwdProfile == null)
            {
                _SumFestivalFightRwdProfile = new SumFestivalFightRwdProfile();
            }
            return _SumFestivalFightRwdProfile;
        }
    }


    /// <summary>
    /// Backed by BigFightRwdProfile, the seventh concrete class behind ICommonRewardTaskProfile.
    /// </summary>
    public static ICommonRewardTaskProfile BigFightRwdProfile
    {
        get
        {
            if (_BigFightRwdProfile == null)
            {
                _BigFightRwdProfile = new BigFightRwdProfile();
            }
            return _BigFightRwdProfile;
        }
    }

    /// <summary>
    /// The property name says ShareRwd, but the class built here is FestivalShareProfile.
    /// </summary>
    public static IShareRwdProfile FestivalShareRwdProfile
    {
        get
        {
            if (_FestivalShareRwdProfile == null)
            {
                _FestivalShareRwdProfile = new FestivalShareProfile();
            }
            return _FestivalShareRwdProfile;
        }
    }

    /// <summary>
    /// Builds a DailyShareProfile, which is kept apart from the festival share object even though
    /// both share IShareRwdProfile.
    /// </summary>
    public static IShareRwdProfile DailyShareRwdProfile
    {
        get
        {
            if (_DailyShareRwdProfile == null)
            {
                _DailyShareRwdProfile = new DailyShareProfile();
            }
            return _DailyShareRwdProfile;
        }
    }

    /// <summary>
    /// Builds FestivalExchangeProfile on first access and returns the cached object on later reads.
    /// </summary>
    public static IFestivalExchangeProfile FestivalExchangeProfile
    {
        get
        {
            if (_FestivalExchangeProfile == null)
            {
                _FestivalExchangeProfile = new FestivalExchangeProfile();
            }
            return _FestivalExchangeProfile;
        }
    }

    /// <summary>
    /// Returns the shared IAPChestProfile, created on its first read.
    /// </summary>
    public static IIAPChestProfile IAPChestProfile
    {
        get
        {
            if (_IAPChestProfile == null)
            {
                _IAPChestProfile = new IAPChestProfile();
            }
            return _IAPChestProfile;
        }
    }

    /// <summary>
    /// Same lazy pattern, written with braces on the same line. BulletinProfile is constructed the
    /// first time this property is read.
    /// </summary>
    public static IBulletinProfile BulletinProfile {
        get {
            if (_BulletinProfile == null) {
                _BulletinProfile = new BulletinProfile();
            }
            return _BulletinProfile;
        }
    }

    /// <summary>
    /// Builds SeasonProfile on first access. The same object is then returned until the static
    /// field is gone.
    /// </summary>
    public static ISeasonProfile SeasonProfile
    {
        get
        {
            if (_SeasonProfile == null)
            {
                _SeasonProfile = new SeasonProfile();
            }
            return _SeasonProfile;
        }
    }

    /// <summary>
    /// Returns the shared AchievementProfile, building it on the first read.
    /// </summary>
    public static IAchievementProfile AchievementProfile
    {
        get
        {
            if (_AchievementProfile == null)
            {
                _AchievementProfile = new AchievementProfile();
            }
            return _AchievementProfile;
        }
    }

    /// <summary>
    /// Builds GiftCodeExchangeProfile lazily, following the same null check used by every other
    /// constructing property.
    /// </summary>
    public static IGiftCodeExchangeProfile GiftCodeExchangeProfile
    {
        get
        {
            if (_GiftCodeExchangeProfile == null)
            {
                _GiftCodeExchangeProfile = new GiftCodeExchangeProfile();
            }
            return _GiftCodeExchangeProfile;
        }
    }
    
    /// <summary>
    /// Keeps the festival gift record object in its own field. It is separate from
    /// FestivalExchangeProfile and the festival reward profiles.
    /// </summary>
    public static IFestivalGiftRecordProfile FestivalGiftRecordProfile
    {
        get
        {
            if (_FestivalGiftRecordProfile == null)
            {
                _FestivalGiftRecordProfile = new FestivalGiftRecordProfile();
            }
            return _FestivalGiftRecordProfile;
        }
    }

    /// <summary>
    /// Builds TankStaminaProfile on the first read, independently of the other tank properties
    /// above.
    /// </summary>
    public static ITankStaminaProfile TankStaminaProfile
    {
        get
        {
            if (_TankStaminaProfile == null)
            {
                _TankStaminaProfile = new TankStaminaProfile();
            }
            return _TankStaminaProfile;
        }
    }

    /// <summary>
    /// SnapshotProfile follows the same pattern as the rest: it is constructed when this property
    /// is first read and cached in _SnapshotProfile for every later read.
    /// </summary>
    public static ISnapshotProfile SnapshotProfile
    {
        get
        {
            if (_SnapshotProfile == null)
            {
                _SnapshotProfile = new SnapshotProfile();
            }
            return _SnapshotProfile;
        }
    }

}
