/*
 * Feeds saved profile JSON and server replies into the profile classes and checks what they
 * derive: the login import, the weapon fallback, the donation windows and the team bonus claim.
 * The constructor copies the sample TankEtcInfoData and miscData files from the repository's
 * StreamingAssets into the persistent data path, then reloads bundles and loads both configs,
 * which the weapon and donation tests read.
 */
using System;
using System.IO;
using Messegers;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ProfileTests : IDisposable
{
    private readonly string _root = TestHost.StartEngine();

    public ProfileTests()
    {
        CopySample("encrypted/scriptableconfig/TankEtcInfoData.json");
        CopySample("encrypted/configfile/miscData.json");
        TestHost.LoadBundles();
        CfgDataCollection.GetTankEtcInfoCfgData(false).LoadConfig();
        CfgDataCollection.GetMiscCfgData(false).LoadConfig();
    }

    public void Dispose()
    {
        TestHost.StopEngine(_root);
    }

    [Fact]
    public void LoginReplyFillsTheUserProfileAndTheProfilesItNames()
    {
        // Stores an active tank of 2 for user 1001, which the import below reads.
        PlayerPrefs.SetInt("1001_ActiveTankId", 2);
        int updates = 0;
        Callback listener = () => updates++;
        Messenger.AddListener("UserProfileUpdate", listener);
        try
        {
            MonoSingleton<Server>.Inst.HandResponse("{\"time\":1700000000,\"method\":\"UpdateProfile\",\"data\":{"
                + "\"id\":1001,\"UserAlias\":\"Tanker\",\"Zoom\":28800,\"Review\":1,\"TeamId\":7,"
                + "\"AVAppId\":\"app-id\",\"AVAppKey\":\"app-key\",\"CreateDate\":\"2017-05-01 08:00:00\","
                + "\"Gold\":500,\"OwnedTank\":\"[1]\",\"BattleRecord\":\"{\\\"TTR_BT\\\":1}\"}}");
        }
        finally
        {
            Messenger.RemoveListener("UserProfileUpdate", listener);
        }

        // Exactly one UserProfileUpdate broadcast is expected for the whole reply.
        Assert.Equal(1, updates);
        Assert.Equal(1001, UserProfile.Inst.id);
        Assert.Equal("app-key", UserProfile.Inst.AVAppKey);
        // TeamId 7 in the reply makes InTeam true.
        Assert.True(UserProfile.Inst.InTeam);
        Assert.Equal(new DateTime(2017, 5, 1, 8, 0, 0), UserProfile.Inst.CreateDate);
        Assert.Equal(500, ProfileMgr.PlayerWallet.Gold);
        Assert.True(ProfileMgr.TankProfile.IsOwned(1));
        // BattleRecord arrives as a JSON string inside the reply, and its only entry, TTR_BT 1, is
        // expected to mark the battle tutorial as finished.
        Assert.True(ProfileMgr.BattleRecordProfile.IsFinishBattleTutorial);
        // The stored active tank 2 is a valid tank but not owned, so the import puts the player back
        // in tank 1.
        Assert.Equal(1, ProfileMgr.LocalUserProfile.ActiveTank);
    }

    // A weapon still equipped after a reload that no longer lists the tank's type is used up on
    // firing, and the tank falls back to its default weapon.
    [Fact]
    public void FiringAWeaponLeftEquippedAfterAReloadWithoutItsTankTypeFallsBackToTheDefault()
    {
        var profile = new WeaponProfile();
        // The first load lists weapon 1 under the active tank's TankType, so weapon 1 can be made
        // active. The empty reload then drops that listing while the weapon stays equipped.
        TankType type = CfgDataCollection.GetTankEtcInfoCfgData().GetTankEtcInfo(ProfileMgr.LocalUserProfile.ActiveTank).TankType;
        profile.LoadProfile("{\"" + type + "\":{\"1\":3}}");
        Assert.True(profile.SetActiveWeapon(1));
        profile.LoadProfile("{}");

        profile.DecreaseActiveWeaponAmount();

        Assert.Equal(0, profile.GetActiveWeapon());
    }

    [Fact]
    public void DailyDonationsLapseOnceTheWindowSinceTheLastDonationHasPassed()
    {
        var profile = new DonationProfile();
        // With dt 1000, a clock one below 1000 + window keeps the five daily donations and a clock
        // one above it clears them, while TotalDonationNum stays 9. Exactly 1000 + window is not
        // checked.
        int window = CfgDataCollection.GetMiscCfgData(true).DonationDuration;

        MonoSingleton<TimeManager>.Inst.ServerTimestamp = 1000 + window - 1;
        profile.LoadProfile("{\"dt\":1000,\"dn\":5,\"tdn\":9}");
        Assert.Equal(5, profile.DonationNum);

        MonoSingleton<TimeManager>.Inst.ServerTimestamp = 1000 + window + 1;
        profile.LoadProfile("{\"dt\":1000,\"dn\":5,\"tdn\":9}");
        Assert.Equal(0, profile.DonationNum);
        Assert.Equal(9, profile.TotalDonationNum);
    }

    /// <summary>
    /// All rows use now 7000. A donation at 5000, before a reset at 6000, is cleared. One at 6500,
    /// after that reset, keeps its 3. With the reset at 8000 still ahead, the 3 also stays.
    /// </summary>
    [Theory]
    [InlineData(5000, 6000, 7000, 0)]
    [InlineData(6500, 6000, 7000, 3)]
    [InlineData(5000, 8000, 7000, 3)]
    public void TeamDonationsResetOnlyForDonationsBeforeAPassedResetTime(long donationTime, long resetTime, double now, int expected)
    {
        var profile = new DonationProfile();
        // The clock is set before LoadProfile, because the result of the load depends on it.
        MonoSingleton<TimeManager>.Inst.ServerTimestamp = now;

        profile.LoadProfile("{\"dt\":6900,\"twdn\":{\"n\":3,\"t\":" + donationTime + ",\"rt\":" + resetTime + "}}");

        Assert.Equal(expected, profile.TeamDonationNum);
    }

    [Fact]
    public void TeamPvpBonusIsReceivedOnceByAMemberWithKills()
    {
        MonoSingleton<Server>.Inst.HandResponse("{\"method\":\"UpdateProfile\",\"data\":{\"id\":1001,\"TeamId\":7,"
            + "\"Team\":\"{\\\"id\\\":7,\\\"Members\\\":{\\\"1001\\\":{\\\"t\\\":1},\\\"1002\\\":{\\\"t\\\":4}}}\","
            + "\"TeamPvpBonus\":\"{\\\"tag\\\":2,\\\"bId\\\":5,\\\"bonus\\\":\\\"JB|100\\\",\\\"players\\\":{\\\"1001\\\":12}}\","
            + "\"TeamEtc\":\"{\\\"bId\\\":4}\"}}");

        // Member 1001 is listed with 12 in the bonus's players, so it may receive the bonus before
        // claiming it.
        Assert.True(ProfileMgr.TeamPvpBonusProfile.IsPlayerCanReceive());

        ProfileMgr.TeamPvpBonusProfile.RecieveBonus();

        Assert.False(ProfileMgr.TeamPvpBonusProfile.IsPlayerCanReceive());
    }

    private static void CopySample(string asset)
    {
        // The copy goes to persistentDataPath/<platform>/asset, mirroring the StreamingAssets
        // layout in the repository.
        string target = Path.Combine(Application.persistentDataPath, AppSettings.GetPlatform(), asset);
        Directory.CreateDirectory(Path.GetDirectoryName(target));
        // File.Copy without an overwrite flag throws if the target exists, so each engine root
        // must start without these samples.
        File.Copy(Path.Combine(TestHost.RepoRoot(), "Assets", "StreamingAssets", AppSettings.GetPlatform(), asset), target);
    }
}
