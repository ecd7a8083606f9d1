/*
 * Player-profile classes that turn JSON profile strings, parsed with MiniJSON, into local state
 * and answer eligibility questions about donating tank blueprints, festival voucher exchanges,
 * festival gifts, daily festival login rewards, share rewards and gift codes. Each class fills its
 * state in LoadProfile, and its queries compare that state with server or client time and with
 * config tables from CfgDataCollection. Actions that pass the local checks update local counters
 * and send a named request through Server.HandRequest. Some query methods and one property getter
 * also change state: they reset counters when a period, festival or time window has moved on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tracks how many blueprint donations the player has made within the current donation window, the
/// lifetime total and a team count, plus per-request donation counts. CanDonation decides whether a
/// donation is allowed, and Donation records one.
/// </summary>
public class DonationProfile : IDonationProfile
{
    /// <summary>
    /// Holds the whole deserialized profile. The counters live under "dt", "dn", "tdn" and "twdn".
    /// Per-request counts are stored in nested maps keyed by the donor id string, then the request
    /// time string, then the tank id string, and both GetDonationCount and Donation walk these
    /// maps.
    /// </summary>
    private Dictionary<string, object> _rawData;

    public DonationProfile()
    {
    }

    public long DonationTime { get; private set; }

    public int DonationNum { get; private set; }

    public int TotalDonationNum { get; private set; }

    public int TeamDonationNum { get; private set; }

    /// <summary>
    /// If the content is not a JSON object, _rawData becomes null and the four properties keep
    /// whatever values they had before.
    /// </summary>
    public void LoadProfile(string content)
    {
        this._rawData = MiniJSON.Json.Deserialize(content) as Dictionary<string, object>;
        if (this._rawData == null)
        {
            return;
        }
        this.DonationTime = DataUtil.TryGetLong(this._rawData, "dt", 0L);
        // DonationNum is cleared once more than DonationDuration seconds have passed since
        // DonationTime. For example, with now 10000, dt 6000 and duration 3600, the gap is 4000,
        // which is greater than 3600, so the count becomes 0.
        if (MonoSingleton<TimeManager>.Inst.ServerTimestamp - this.DonationTime > CfgDataCollection.GetMiscCfgData(true).DonationDuration)
        {
            this.DonationNum = 0;
        }
        else
        {
            this.DonationNum = DataUtil.TryGetInt(this._rawData, "dn", 0);
        }
        this.TotalDonationNum = DataUtil.TryGetInt(this._rawData, "tdn", 0);
        // Team data is a nested object holding the count "n", the last time "t" and the reset time
        // "rt". If it is absent, the team count is 0.
        Dictionary<string, object> teamData = DataUtil.TryGetDictionary(this._rawData, "twdn");
        if (teamData != null)
        {
            this.TeamDonationNum = DataUtil.TryGetInt(teamData, "n", 0);
            if (this.TeamDonationNum != 0)
            {
                long donationTime = DataUtil.TryGetLong(teamData, "t", 0L);
                long resetTime = DataUtil.TryGetLong(teamData, "rt", 0L);
                // The team count is cleared only when the last donation came before the reset time
                // and the server clock has passed that reset time. With t=100 and rt=200, a time
                // of 250 clears the count, while 150 keeps it.
                if (donationTime < resetTime && MonoSingleton<TimeManager>.Inst.ServerTimestamp > resetTime)
                {
                    this.TeamDonationNum = 0;
                }
            }
        }
        else
        {
            this.TeamDonationNum = 0;
        }
        // Runs the same elapsed-time test again, written as a sum. It can only clear DonationNum,
        // never restore it.
        if (MonoSingleton<TimeManager>.Inst.ServerTimestamp > this.DonationTime + CfgDataCollection.GetMiscCfgData(true).DonationDuration)
        {
            this.DonationNum = 0;
        }
    }

    /// <summary>
    /// Returns how many of this tank were donated for the given donor and request time. A missing
    /// key or a non-dictionary value at any of the three levels gives 0.
    /// </summary>
    public int GetDonationCount(int donorId, long requestTime, int tankId)
    {
        if (this._rawData != null && this._rawData.ContainsKey(donorId.ToString()))
        {
            Dictionary<string, object> requests = this._rawData[donorId.ToString()] as Dictionary<string, object>;
            if (requests != null && requests.ContainsKey(requestTime.ToString()))
            {
                Dictionary<string, object> tanks = requests[requestTime.ToString()] as Dictionary<string, object>;
                if (tanks != null && tanks.ContainsKey(tankId.ToString()))
                {
                    // Going through ToString lets the parse accept a count whether it was stored
                    // as a boxed long from the JSON or as a boxed int written by Donation.
                    return int.Parse(tanks[tankId.ToString()].ToString());
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Checks run in a fixed order and reason holds the code of the first check that fails. The
    /// codes are 1 for own id, 2 for a recent team join, 3 for the window limit reached, 4 for a
    /// per-tank limit of zero or less, 5 for the limit being exceeded by this tank's weight, 6 for
    /// the per-request tank cap and 7 for no blueprint owned. reason stays 0 when the method
    /// returns true.
    /// </summary>
    public bool CanDonation(int donorId, long requestTime, int tankId, out int reason)
    {
        reason = 0;
        if (donorId == UserProfile.Inst.id)
        {
            reason = 1;
            return false;
        }
        // A player who joined a team recently is blocked until NewTeamDonationLimit seconds after
        // JoinTeamTime.
        if (MonoSingleton<TimeManager>.Inst.ServerTimestamp < ProfileMgr.TeamProfile.JoinTeamTime + CfgDataCollection.GetMiscCfgData(true).NewTeamDonationLimit)
        {
            reason = 2;
            return false;
        }
        // The window limit is read from league config by the player's medal using property "p5".
        int donationLimit = CfgDataCollection.GetLeagueCfgData(true).GetProperty(ProfileMgr.TankMedalProfile.GetMedal(), "p5");
        if (this.DonationNum >= donationLimit)
        {
            reason = 3;
            return false;
        }
        TankRarity rarity = CfgDataCollection.GetTankEtcInfoCfgData(true).GetTankEtcInfo(tankId).TankRarity;
        // Rarity values above 1000 take their per-tank cap from "p4", and all other rarities use
        // "p3".
        bool isHighRarity = (int)CfgDataCollection.GetTankEtcInfoCfgData(true).GetTankEtcInfo(tankId).TankRarity > 1000;
        int medal = ProfileMgr.TankMedalProfile.GetMedal();
        int perTankLimit = CfgDataCollection.GetLeagueCfgData(true).GetProperty(medal, isHighRarity ? "p4" : "p3");
        if (perTankLimit <= 0)
        {
            reason = 4;
            return false;
        }
        // Each tank counts toward the window limit by its rarity's DonationEqu weight, not by 1.
        // With DonationNum 8, a weight of 3 and a limit of 10, the total would be 11, so the
        // donation is refused with reason 5.
        if (this.DonationNum + CfgDataCollection.GetTankBlueprintCfgData(true).GetDonationEqu(rarity) > donationLimit)
        {
            reason = 5;
            return false;
        }
        int donatedCount = this.GetDonationCount(donorId, requestTime, tankId);
        if (donatedCount >= perTankLimit)
        {
            reason = 6;
            return false;
        }
        if (ProfileMgr.BlueprintProfile.GetOwnBlueprint(tankId) == 0)
        {
            reason = 7;
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns true only when a blueprint was actually consumed by SubBlueprint. It does not call
    /// CanDonation itself.
    /// </summary>
    public bool Donation(int tankId, int userId, long requestTime)
    {
        string userKey = userId.ToString();
        string timeKey = requestTime.ToString();
        string tankKey = tankId.ToString();
        TankRarity rarity = CfgDataCollection.GetTankEtcInfoCfgData(true).GetTankEtcInfo(tankId).TankRarity;
        int donationEqu = CfgDataCollection.GetTankBlueprintCfgData(true).GetDonationEqu(rarity);
        if (this._rawData != null)
        {
            // Builds any missing donor, request-time or tank level with a count of 0, so the
            // increment below always has an entry to work on.
            if (!this._rawData.ContainsKey(userKey))
            {
                this._rawData.Add(userKey, new Dictionary<string, object>
                {
                    { timeKey, new Dictionary<string, object> { { tankKey, 0 } } }
                });
            }
            if (this._rawData.ContainsKey(userKey))
            {
                Dictionary<string, object> requests = this._rawData[userKey] as Dictionary<string, object>;
                if (requests != null)
                {
                    if (!requests.ContainsKey(timeKey))
                    {
                        requests.Add(timeKey, new Dictionary<string, object> { { tankKey, 0 } });
                    }
                    Dictionary<string, object> tanks = requests[timeKey] as Dictionary<string, object>;
                    if (tanks != null && !tanks.ContainsKey(tankKey))
                    {
                        tanks.Add(tankKey, 0);
                    }
                    // SubBlueprint is evaluated last, so a blueprint is consumed only once the
                    // tank entry exists. Counters change only if SubBlueprint succeeds.
                    if (tanks != null && tanks.ContainsKey(tankKey) && ProfileMgr.BlueprintProfile.SubBlueprint(tankId, 1))
                    {
                        // Raises the per-request count by 1, while both window and lifetime totals
                        // rise by the rarity weight.
                        tanks[tankKey] = int.Parse(tanks[tankKey].ToString()) + 1;
                        this.DonationNum += donationEqu;
                        this.TotalDonationNum += donationEqu;
                        return true;
                    }
                }
            }
        }
        // With no loaded profile, a fresh map is built with a count of 1 and "dn"/"tdn" set to the
        // weight. The DonationNum and TotalDonationNum properties are not changed on this path.
        if (this._rawData == null && ProfileMgr.BlueprintProfile.SubBlueprint(tankId, 1))
        {
            this._rawData = new Dictionary<string, object>
            {
                { userKey, new Dictionary<string, object> { { timeKey, new Dictionary<string, object> { { tankKey, 1 } } } } },
                { "dn", donationEqu },
                { "tdn", donationEqu }
            };
            return true;
        }
        return false;
    }

    /// <summary>
    /// Reading this property can clear DonationNum: that happens when the seconds elapsed since
    /// DonationTime are an exact multiple of DonationDuration, including 0. The returned value is
    /// DonationDuration minus the seconds elapsed in the server's current day, so a duration of
    /// 86400 at 3600 seconds into the day gives 82800.
    /// </summary>
    public long DonationCoolingTime
    {
        get
        {
            if (((long)MonoSingleton<TimeManager>.Inst.ServerTimestamp - this.DonationTime) % CfgDataCollection.GetMiscCfgData(true).DonationDuration == 0L)
            {
                this.DonationNum = 0;
            }
            return CfgDataCollection.GetMiscCfgData(true).DonationDuration - (long)MonoSingleton<TimeManager>.Inst.SecondsOfDayServer;
        }
    }
}

/// <summary>
/// Counts voucher exchanges per festival period and validates a voucher exchange before sending it.
/// Some rewards open a popup instead of sending.
/// </summary>
public class FestivalExchangeProfile : IFestivalExchangeProfile
{
    /// <summary>
    /// Maps voucher id to the number of exchanges made in the period whose id is stored in id.
    /// </summary>
    private Dictionary<int, int> exchangeTimesDic;
    private int id;

    public FestivalExchangeProfile()
    {
        this.exchangeTimesDic = new Dictionary<int, int>();
    }

    /// <summary>
    /// State is reset before parsing. A parse exception is swallowed, so entries read before the
    /// failure stay, and Refresh still runs afterwards.
    /// </summary>
    public void LoadProfile(string content)
    {
        this.id = 0;
        this.exchangeTimesDic.Clear();
        try
        {
            Dictionary<string, object> data = MiniJSON.Json.Deserialize(content) as Dictionary<string, object>;
            if (data != null)
            {
                this.id = DataUtil.TryGetInt(data, "id", 0);
                Dictionary<string, object> exchangeTimes = DataUtil.TryGetDictionary(data, "et");
                if (exchangeTimes != null)
                {
                    foreach (KeyValuePair<string, object> pair in exchangeTimes)
                    {
                        // A key that is not an integer throws here and ends loading of the
                        // remaining entries.
                        this.exchangeTimesDic[int.Parse(pair.Key)] = Convert.ToInt32(pair.Value);
                    }
                }
            }
        }
        catch (Exception)
        {
        }
        this.Refresh();
    }

    public int GetExchangeTimes(int voucherId)
    {
        int times = 0;
        this.exchangeTimesDic.TryGetValue(voucherId, out times);
        return times;
    }

    /// <summary>
    /// When a different period is active than the stored one, the stored id switches to it and all
    /// counts are dropped. With no active period, nothing changes.
    /// </summary>
    private void Refresh()
    {
        DateTime now = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
        FestivalExchangePeriod period = CfgDataCollection.GetFestivalExchangeCfgData(true).GetActivePeriod(now);
        if (period == null)
        {
            return;
        }
        if (this.id != period.id)
        {
            this.id = period.id;
            this.exchangeTimesDic.Clear();
        }
    }

    /// <summary>
    /// Negative voucher ids are treated as 0. The method returns silently when there is no active
    /// period, the voucher is unknown, the cap is reached or any source resource is short.
    /// </summary>
    public void FestivalExchange(int voucherId)
    {
        if (voucherId < 0)
        {
            voucherId = 0;
        }
        DateTime now = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
        FestivalExchangePeriod period = CfgDataCollection.GetFestivalExchangeCfgData(true).GetActivePeriod(now);
        if (period == null)
        {
            return;
        }
        FestivalExchangeVoucher voucher = period.GetFestivalExchangeVoucher(voucherId);
        if (voucher == null)
        {
            return;
        }
        // Refresh runs before the count is read so that counts from an earlier period do not count
        // against this period's cap.
        this.Refresh();
        int exchangeTimes = this.GetExchangeTimes(voucherId);
        if (exchangeTimes >= voucher.maxExchangeTimes)
        {
            return;
        }
        bool resEnough = true;
        foreach (ActivityRes res in voucher.fromRes)
        {
            if (!ProfileMgr.MiscResProfile.IsResEnough(res))
            {
                resEnough = false;
                break;
            }
        }
        if (!resEnough)
        {
            return;
        }
        // Scans the rewards for ids beginning with "TZ" or "AV". The first such reward that
        // triggers a popup ends the method, and in that case nothing is counted or sent.
        List<ActivityRes> toRes = voucher.toRes;
        for (int i = 0; i < toRes.Count; i++)
        {
            ActivityRes res = toRes[i];
            if (res.ID.StartsWith("TZ"))
            {
                int coatId = 0;
                // For an id like "TZ-12-7", 12 is the coat id and 7 the sustain value. "TZ-12"
                // leaves sustain at -1, while an unparsable third part gives 0 because
                // int.TryParse writes 0 when it fails.
                string[] parts = res.ID.Split('-');
                if (parts.Length > 1)
                {
                    int.TryParse(parts[1], out coatId);
                    if (coatId > 0)
                    {
                        List<int> suitTanks = new List<int>();
                        List<int> ownedTanks = ProfileMgr.TankProfile.GetOwnedTanks();
                        CoatCfgInfo coatInfo = CfgDataCollection.GetCoatCfgData(true).GetCoatCfgInfo(coatId);
                        // Collects owned tanks the coat fits, then removes the tanks that already
                        // hold this coat permanently.
                        foreach (int tank in ownedTanks)
                        {
                            if (coatInfo.IsSuitTank(tank))
                            {
                                suitTanks.Add(tank);
                            }
                        }
                        Dictionary<int, List<int>> permanentCoats = ProfileMgr.CoatProfile.GetOwnPermanentCoat();
                        if (permanentCoats.ContainsKey(coatId))
                        {
                            List<int> coatedTanks = permanentCoats[coatId];
                            int index = 0;
                            // The index advances only when nothing is removed, so the element that
                            // shifts into the removed slot is still checked.
                            while (index < suitTanks.Count)
                            {
                                if (coatedTanks.Contains(suitTanks[index]))
                                {
                                    suitTanks.RemoveAt(index);
                                }
                                else
                                {
                                    index++;
                                }
                            }
                        }
                        // With no tank left to paint, shows the coat's permanent price in the
                        // unable-exchange popup along with the period and voucher ids.
                        if (suitTanks.Count < 1)
                        {
                            string tip = LanguageManager.GetValue("ExchangeTip_3", LocalizeUtils.GetPaintingName(coatId));
                            Cost cost = CfgDataCollection.GetCoatCfgData(true).GetCoatCfgInfo(coatId).permanentPrice;
                            PageMgr.ShowPopPage("PopPage_UnableExchange", PageParam.Hash(new object[] { "content", tip, "cost", cost, "res", voucher.fromRes, "periodId", period.id, "voucherId", voucherId }));
                            return;
                        }
                        int sustain = -1;
                        if (parts.Length > 2)
                        {
                            int.TryParse(parts[2], out sustain);
                        }
                        // Hands the eligible tanks, sustain value and period and voucher ids to
                        // the coat-setting popup. This method neither counts the exchange nor
                        // sends a request on this path.
                        PageMgr.ShowPopPage("PopPage_SetCoat", PageParam.Hash(new object[] { "coatId", coatId, "sustain", sustain, "tanks", suitTanks, "periodId", period.id, "voucherId", voucherId }));
                        return;
                    }
                }
            }
            else if (res.ID.StartsWith("AV"))
            {
                string avatarId = string.Empty;
                string[] parts = res.ID.Split('-');
                if (parts.Length > 1)
                {
                    avatarId = parts[1];
                }
                // An avatar the player already owns opens the unable-exchange popup with the
                // avatar's price. An avatar id that is missing or empty lets the exchange
                // continue.
                if (!string.IsNullOrEmpty(avatarId) && ProfileMgr.AvatarProfile.IsOwn(avatarId))
                {
                    string tip = LanguageManager.GetValue("ExchangeTip_4");
                    Cost cost = CfgDataCollection.GetAvatarCfgData(true).GetPrice(avatarId);
                    PageMgr.ShowPopPage("PopPage_UnableExchange", PageParam.Hash(new object[] { "content", tip, "cost", cost, "res", voucher.fromRes, "periodId", period.id, "voucherId", voucherId }));
                    return;
                }
            }
        }
        // The local count is raised before the request is sent, so the cap check reflects this
        // exchange at once.
        this.exchangeTimesDic[voucherId] = exchangeTimes + 1;
        MonoSingleton<Server>.Inst.HandRequest("FestivalExchange", new object[] { period.id, voucherId, ProfileMgr.LocalUserProfile.ActiveTank });
    }

    /// <summary>
    /// Only raises counts for vouchers already present. A voucher with no entry stays absent and
    /// GetExchangeTimes keeps returning 0 for it.
    /// </summary>
    public void AddExchangeTime(int voucherId)
    {
        if (this.exchangeTimesDic.ContainsKey(voucherId))
        {
            this.exchangeTimesDic[voucherId]++;
        }
    }
}

/// <summary>
/// Stores gift counts by period id and then gift index. The indexer reports whether a gift in the
/// active limited-events period has no positive count.
/// </summary>
public class FestivalGiftRecordProfile : IFestivalGiftRecordProfile
{
    private Dictionary<int, Dictionary<int, int>> festivalGiftRecord;

    public FestivalGiftRecordProfile()
    {
        this.festivalGiftRecord = new Dictionary<int, Dictionary<int, int>>();
    }

    public void LoadProfile(string conte)
    {
        // The record is cleared before the null check, so content that is not a JSON object leaves
        // it empty.
        Dictionary<string, object> data = MiniJSON.Json.Deserialize(conte) as Dictionary<string, object>;
        this.festivalGiftRecord.Clear();
        if (data == null)
        {
            return;
        }
        foreach (KeyValuePair<string, object> periodPair in data)
        {
            int periodId = int.Parse(periodPair.Key);
            Dictionary<int, int> records = new Dictionary<int, int>();
            // Each period value is cast directly to a dictionary. Period or gift keys that parse
            // to the same integer, such as "1" and "01", make Add throw.
            foreach (KeyValuePair<string, object> giftPair in (Dictionary<string, object>)periodPair.Value)
            {
                int giftIndex = int.Parse(giftPair.Key);
                int giftCount = int.Parse(giftPair.Value.ToString());
                records.Add(giftIndex, giftCount);
            }
            this.festivalGiftRecord.Add(periodId, records);
        }
    }

    /// <summary>
    /// Returns true when the active period or the index has no entry, or when the stored count is 0
    /// or less. A positive count returns false.
    /// </summary>
    public bool this[int index]
    {
        get
        {
            int periodId = CfgDataCollection.GetEventsLimitCfgData(true).GetActivePeriod().ID;
            if (!this.festivalGiftRecord.ContainsKey(periodId))
            {
                return true;
            }
            if (!this.festivalGiftRecord[periodId].ContainsKey(index))
            {
                return true;
            }
            return this.festivalGiftRecord[periodId][index] <= 0;
        }
    }
}

/// <summary>
/// Tracks which day of a festival login reward series has been received and when it was received.
/// </summary>
public class FestivalLoginRwdProfile : IFestivalLoginRwdProfile
{
    private int id;
    private double lastReceiveTime;
    private int receivedDayIdx;

    public FestivalLoginRwdProfile()
    {
    }

    /// <summary>
    /// Fields are not cleared first, so content that fails to parse or is not a JSON object keeps
    /// the previous values. A negative day index is raised to 0.
    /// </summary>
    public void LoadProfile(string content)
    {
        try
        {
            Dictionary<string, object> data = MiniJSON.Json.Deserialize(content) as Dictionary<string, object>;
            if (data != null)
            {
                this.id = DataUtil.TryGetInt(data, "id", 0);
                this.lastReceiveTime = DataUtil.TryGetDouble(data, "tm", 0d);
                this.receivedDayIdx = DataUtil.TryGetInt(data, "day", 0);
            }
        }
        catch (Exception)
        {
        }
        if (this.receivedDayIdx < 0)
        {
            this.receivedDayIdx = 0;
        }
    }

    /// <summary>
    /// Returns -1 when no festival is active and -2 when every reward has been received. Otherwise
    /// it returns the next 1-based day index. With 2 received out of 7 it returns 3, and with 7
    /// received it returns -2.
    /// </summary>
    public int GetActiveRewardDayIdx(out double timeToWait)
    {
        timeToWait = 0d;
        DateTime now = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
        FestivalLoginCfgItem festival = CfgDataCollection.GetFestivalLoginRwdCfgData(true).GetActiveFestival(now);
        if (festival == null)
        {
            return -1;
        }
        // A new festival id resets the received day and time on the stored profile, not just in
        // the returned answer.
        if (festival.id != this.id)
        {
            this.id = festival.id;
            this.lastReceiveTime = 0d;
            this.receivedDayIdx = 0;
        }
        int dayIdx = this.receivedDayIdx + 1;
        if (dayIdx > festival.rewardList.Count)
        {
            return -2;
        }
        // The stored Unix seconds are shifted by UserProfile.Inst.Zoom before the day comparison.
        // timeToWait stays 0 if the last receipt fell on another day, and otherwise it is the
        // seconds until tomorrow.
        DateTime lastReceive = TimeManager.UNIX_START.AddSeconds(this.lastReceiveTime + UserProfile.Inst.Zoom);
        if (!TimeManager.IsSameDay(lastReceive, now))
        {
            timeToWait = 0d;
        }
        else
        {
            timeToWait = MonoSingleton<TimeManager>.Inst.SecondsToTomorrow;
        }
        return dayIdx;
    }

    /// <summary>
    /// Records dayIdx and the server time locally before sending the request. The day index is not
    /// checked against the festival here.
    /// </summary>
    public void ReceiveFestivalLoginRwd(int dayIdx)
    {
        DateTime now = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
        FestivalLoginCfgItem festival = CfgDataCollection.GetFestivalLoginRwdCfgData(true).GetActiveFestival(now);
        if (festival == null)
        {
            return;
        }
        this.receivedDayIdx = dayIdx;
        this.lastReceiveTime = MonoSingleton<TimeManager>.Inst.ServerTimestamp;
        MonoSingleton<Server>.Inst.HandRequest("ReceiveFestivalLoginRwd", new object[] { festival.id, dayIdx });
    }
}

/// <summary>
/// Reads share progress for the festival share reward and decides whether today's reward can be
/// claimed.
/// </summary>
public class FestivalShareProfile : IShareRwdProfile
{
    private double lastShareTime;
    private int id;
    private int received;
    private int count;
    private int totalCount;

    public void LoadProfile(string content)
    {
        try
        {
            Dictionary<string, object> data = MiniJSON.Json.Deserialize(content) as Dictionary<string, object>;
            if (data != null)
            {
                this.lastShareTime = DataUtil.TryGetDouble(data, "tm", 0d);
                this.id = DataUtil.TryGetInt(data, "id", 0);
                this.received = DataUtil.TryGetInt(data, "rcv", 0);
                this.count = DataUtil.TryGetInt(data, "amt", 0);
                this.totalCount = DataUtil.TryGetInt(data, "tc", 0);
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// The state is Unfinish unless a period is active, its id matches, the last share was today
    /// and the share count has reached the period target. Once those hold, the state is CanReceive
    /// when received is 0 and Received otherwise.
    /// </summary>
    public RewardTaskState GetActivePeriodTaskState()
    {
        DateTime now = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
        RewardSharePeriod period = CfgDataCollection.GetFestivalShareRwdCfgData(true).GetActivePeriod(now);
        DateTime lastShare = TimeManager.UNIX_START.AddSeconds(this.lastShareTime + UserProfile.Inst.Zoom);
        if (period == null || this.id != period.id || !TimeManager.IsSameDay(lastShare, now) || this.count < period.targetCount)
        {
            return RewardTaskState.Unfinish;
        }
        if (this.received == 0)
        {
            return RewardTaskState.CanReceive;
        }
        return RewardTaskState.Received;
    }

    /// <summary>
    /// The stored count only applies on the day of the last share, so from the next day this
    /// returns 0.
    /// </summary>
    public int GetTodaySharedCount()
    {
        DateTime now = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
        DateTime lastShare = TimeManager.UNIX_START.AddSeconds(this.lastShareTime + UserProfile.Inst.Zoom);
        if (!TimeManager.IsSameDay(lastShare, now))
        {
            return 0;
        }
        return this.count;
    }

    /// <summary>
    /// Sends the claim only in the CanReceive state. received is not updated locally, so the state
    /// changes only when the profile is loaded again.
    /// </summary>
    public void ReceiveActivePeriodReward()
    {
        if (this.GetActivePeriodTaskState() == RewardTaskState.CanReceive)
        {
            MonoSingleton<Server>.Inst.HandRequest("ReceiveFestivalShareRwd", new object[0]);
        }
    }

    public int GetTotalSharedCount()
    {
        return this.totalCount;
    }
}

/// <summary>
/// Stores gift codes already present in the profile, blocks reusing them and shows the reward
/// returned for a code.
/// </summary>
public class GiftCodeExchangeProfile : IGiftCodeExchangeProfile
{
    private Dictionary<string, int> exchangeDic;

    public GiftCodeExchangeProfile()
    {
        this.exchangeDic = new Dictionary<string, int>();
    }

    /// <summary>
    /// Every key is stored regardless of its value. A value that Convert.ToInt32 cannot handle
    /// stops loading, and the entries read up to that point are kept.
    /// </summary>
    public void LoadProfile(string content)
    {
        this.exchangeDic.Clear();
        try
        {
            Dictionary<string, object> data = MiniJSON.Json.Deserialize(content) as Dictionary<string, object>;
            if (data != null)
            {
                foreach (KeyValuePair<string, object> pair in data)
                {
                    this.exchangeDic[pair.Key] = Convert.ToInt32(pair.Value);
                }
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Any code already in the profile is refused, whatever count is stored for it.
    /// </summary>
    public bool CanDoExchange(string giftCode)
    {
        if (this.exchangeDic.ContainsKey(giftCode))
        {
            return false;
        }
        return true;
    }

    public void ExchangeGiftCode(string giftCode)
    {
        if (this.CanDoExchange(giftCode))
        {
            MonoSingleton<Server>.Inst.HandRequest("ExchangeGiftCode", new object[] { giftCode });
        }
        else
        {
            MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("-32061"), Color.red);
        }
    }

    /// <summary>
    /// An "errorcode" field is shown as a red tip, using its text as the language key. Otherwise a
    /// positive "gtID" leads to parsing the reward items, showing the reward popup and reporting
    /// the GiftCode activity to analytics.
    /// </summary>
    public void LoadGiftChangeReward(Dictionary<string, object> rewardInfo)
    {
        if (rewardInfo == null)
        {
            return;
        }
        if (rewardInfo.ContainsKey("errorcode"))
        {
            string errorCode = rewardInfo["errorcode"].ToString();
            MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue(errorCode), Color.red);
            return;
        }
        int giftId = DataUtil.TryGetInt(rewardInfo, "gtID", 0);
        if (giftId > 0)
        {
            List<RewardContentItem> rewardContent = new List<RewardContentItem>();
            ProfileUtils.ParseChestContentWithDic(rewardInfo, rewardContent);
            PageMgr.ShowPopPage("PopPage_GiftCodeReward", PageParam.Hash(new object[] { "rewardContent", rewardContent }));
            GameAnalysis.CompleteOperationalActivity("GiftCode", MonoSingleton<ActivityManager>.Inst.GetActivityTime(ActivityType.GiftCode));
        }
    }
}
