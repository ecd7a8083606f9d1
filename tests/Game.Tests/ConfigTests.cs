/*
 * Loads small JSON configs written into the asset tree and checks the lookups built on them, plus
 * the cost parser. Each config test writes its file, reloads the bundles and then calls
 * LoadConfig, in that order, so the data read is the test's own.
 */
using System;
using Xunit;

[Collection("Engine")]
public class ConfigTests : IDisposable
{
    private readonly string _root = TestHost.StartEngine();

    public void Dispose()
    {
        TestHost.StopEngine(_root);
    }

    [Fact]
    public void TankAttrFallsBackToTheFirstTankAndShowsAtLeastOne()
    {
        // Tanks 7 and 9 have HP 700 and 900; the display maximum is 3000 for HP and 0 for Damage.
        TestHost.WriteAsset("encrypted/scriptableconfig", "TankAttrData.json",
            "{\"TanksAttrDic\":{\"_keys\":[7,9],\"_values\":[{\"Attr\":{\"_keys\":[\"HP\"],\"_values\":[700]}},{\"Attr\":{\"_keys\":[\"HP\"],\"_values\":[900]}}]}," +
            "\"DisplayMaxValueDic\":{\"_keys\":[\"HP\",\"Damage\"],\"_values\":[3000,0]}}");
        TestHost.LoadBundles();
        var cfg = new TankAttrCfgData();
        cfg.LoadConfig();

        Assert.Equal(900f, cfg.GetTankAttrDic(9)[TankAttrType.HP]);
        // Tank 42 is not listed, so the lookup falls back to the first tank, 7, with HP 700.
        Assert.Equal(700f, cfg.GetTankAttrDic(42)[TankAttrType.HP]);
        Assert.Equal(3000f, cfg.GetAttrDisplayMaxValue(TankAttrType.HP));
        // A display maximum of 0 and an attribute with no entry both give 1.
        Assert.Equal(1f, cfg.GetAttrDisplayMaxValue(TankAttrType.Damage));
        Assert.Equal(1f, cfg.GetAttrDisplayMaxValue(TankAttrType.MaxSpeed));
    }

    [Fact]
    public void SharePeriodIsActiveOnlyStrictlyInsideItsWindow()
    {
        TestHost.WriteAsset("encrypted/configfile", "festivalShareRwd.json",
            "[{\"id\":3,\"tag\":\"Spring\",\"s\":\"2024-02-01 00:00:00\",\"e\":\"2024-02-08 00:00:00\",\"amt\":2,\"rwd\":\"BX1\"}]");
        TestHost.LoadBundles();
        var cfg = new FestivalShareCfgData();
        cfg.LoadConfig();

        // Only a day strictly between the start and the end matches; the start day itself and a
        // day after the end both give null.
        Assert.Equal(3, cfg.GetActivePeriod(new DateTime(2024, 2, 5)).id);
        Assert.Null(cfg.GetActivePeriod(new DateTime(2024, 2, 1)));
        Assert.Null(cfg.GetActivePeriod(new DateTime(2024, 2, 9)));
    }

    [Fact]
    public void PriceParsesTypeAndValueAndABadOneCostsNone()
    {
        Cost cost = DataUtil.ParseCost("zs|150");

        Assert.Equal(CostType.ZS, cost.CostType);
        Assert.Equal(150, cost.Value);
        // A cost string without the | separator gives Cost.None.
        Assert.True(Cost.IsEqual(Cost.None, DataUtil.ParseCost("150")));
    }
}
