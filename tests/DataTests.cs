/*
 * Checks the shipped tables through a real scene build. ConfManager.Init and GameControl.Awake
 * must load everything, and a new tribe must be buildable from BornManager's data. CustomManager
 * must keep its loaded trigger figures when a remote reply cannot be used.
 */
using System;
using System.IO;
using System.Reflection;
using TribeMaster.Conf;
using TribeMaster.Data;
using Xunit;

// The shipped data: every table loads through Resources and a new tribe is built from it.
public class DataTests
{
    [Fact]
    public void EveryTableLoadsAndANewTribeIsBuiltFromThem()
    {
        StandIn.Engine.Reset();
        Environment.SetEnvironmentVariable("TRIBE_DATA", Directory.CreateTempSubdirectory("tribe-data").FullName);
        Program.BuildScene();
        ConfManager conf = ConfManager.Instance;
        // GameControl.Awake ran to its end: the last table ConfManager.Init loads is there, and so is cust's content.
        Assert.True(conf.HykbRecodes.ContainsKey("RedeemCheck"));
        Assert.NotEmpty(GameControl.Instance.CustomManager.TriggerFigures);

        BornManager born = GameControl.Instance.BornManager;
        BornData data = born.BuildData(0);
        // The born row is keyed level * 100 + AdvertKinds[0].born; for example, level 2 with born
        // 3 gives key 203.
        Assert.Same(conf.BornItems[born.GetLevel() * 100 + conf.AdvertKinds[0].born], data.Conf);

        TribeInfo tribe = new TribeInfo(new TimeManager());
        tribe.Init(data);
        Assert.Equal(data.Name, tribe.Name.Value);
        // The starting head count falls within the born row's range, from count[0] to count[1].
        Assert.InRange(tribe.TotalCount, data.Conf.count[0], data.Conf.count[1]);
        Assert.NotEmpty(tribe.SocialInfo.SocialDict);
    }

    [Fact]
    public void ARemoteCustThatIsNoObjectOrLacksTheKeyKeepsTheLocalOne()
    {
        StandIn.Engine.Reset();
        Program.BuildScene();
        CustomManager cust = GameControl.Instance.CustomManager;
        int count = cust.TriggerFigures.Count;
        // Callback is private, so it is reached through reflection.
        var callback = typeof(CustomManager).GetMethod("Callback", BindingFlags.NonPublic | BindingFlags.Instance);
        foreach (string text in new[] { "<html>busy</html>", "[1,2]", "{\"10001\":{}}" })
        {
            // Each call passes success true with an HTML page, a JSON array, or an object whose
            // entry lacks the key; none of them may change TriggerFigures.
            callback.Invoke(cust, new object[] { true, text });
            Assert.Equal(count, cust.TriggerFigures.Count);
        }
    }
}
