/// <summary>
/// Describes one sign-in day's reward: an abstract base holds the scheme id, reward id, amount and
/// day. Subtypes add a chest id, a weapon id with a tank type read from the reward id, or a cost
/// type, and the blueprint subtype adds nothing. Every constructor forwards the shared values to
/// the base, which stores them through its properties.
/// </summary>
public abstract class SignInData
{
    private int _schemeId;
    /// <summary>
    /// 签到的方案Id
    /// </summary>
    public int SchemeId
    {
        get { return _schemeId; }
        set { _schemeId = value; }
    }

    private string _id;
    /// <summary>
    /// 签到的Id 
    /// </summary>
    public string Id
    {
        get { return _id; }
        set { _id = value; }
    }

    private int _amount;
    /// <summary>
    /// 签到的数量
    /// </summary>
    public int Amount
    {
        get { return _amount; }
        set { _amount = value; }
    }

    private int _day;
    /// <summary>
    /// 签到的天数
    /// </summary>
    public int Day
    {
        get { return _day; }
        set { _day = value; }
    }

    public SignInData(int schemeId, string id, int amount, int day)
    {
        this.SchemeId = schemeId;
        this.Id = id;
        this.Amount = amount;
        this.Day = day;
    }
}
/// <summary>
/// 宝箱签到数据
/// </summary>
public class BoxSignInData : SignInData
{
    /// <summary>
    /// 宝箱Id
    /// </summary>
    public int _chestId;

    /// <summary>
    /// 宝箱Id
    /// </summary>
    public int ChestId
    {
        get { return _chestId; }
        set { _chestId = value; }
    }
    /// <summary>
    /// ChestId comes before the base arguments here, unlike CostSignInData, which takes its extra
    /// value last.
    /// </summary>
    public BoxSignInData(int chestId, int schemeId, string id, int amount, int day) : base(schemeId, id, amount, day)
    {
        this.ChestId = chestId;
    }
}
/// <summary>
/// 武器签到数据
/// </summary>
public class WeaponSignInData : SignInData
{
    /// <summary>
    /// 坦克武器Id
    /// </summary>
    public int _weaponId;
    /// <summary>
    /// 坦克类型
    /// </summary>
    public string TankType
    {
        get {
            // Returns the second dash-separated part of Id, e.g. "A-B-C" gives "B". An Id with no
            // dash makes the index throw IndexOutOfRangeException.
            var tankType = Id.Split('-')[1];
            return tankType;
        }
    }
    /// <summary>
    /// 坦克武器Id
    /// </summary>
    public int WeaponId
    {
        get { return _weaponId; }
        set { _weaponId = value; }
    }

    /// <summary>
    /// WeaponId is stored as given; TankType is always derived from Id, never from WeaponId.
    /// </summary>
    public WeaponSignInData(int weaponId, int schemeId, string id, int amount, int day) : base(schemeId, id, amount, day)
    {
        this.WeaponId = weaponId;
    }
}
/// <summary>
/// 代币签到数据
/// </summary>
public class CostSignInData : SignInData
{
    /// <summary>
    /// 代币类型
    /// </summary>
    public CostType _costType;
    /// <summary>
    /// 代币类型
    /// </summary>
    public CostType CostType
    {
        get { return _costType; }
        set { _costType = value; }
    }
    public CostSignInData(int schemeId, string id, int amount, int day, CostType costType) : base(schemeId, id, amount, day)
    {
        this.CostType = costType;
    }
}
/// <summary>
/// 图纸签到数据
/// </summary>
public class BlueprintSignInData : SignInData
{
    public BlueprintSignInData(int schemeId, string id, int amount, int day) : base(schemeId, id, amount, day)
    {
    }
}
