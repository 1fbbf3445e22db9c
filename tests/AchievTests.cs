using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AchievTests
{
    // A fresh game with no achievements saved yet.
    private static GameControl NewGame()
    {
        StandIn.Engine.Reset();
        new DataManager().SaveAchiev("{}");
        return new GameObject("Game").AddComponent<GameControl>();
    }

    [Fact]
    public void StatsEarnAchievementsAlongTheirChainAndTheEffectsReachTheNextTribe()
    {
        GameControl game = NewGame();
        AchievManager man = game.AchievManager;
        Assert.Equal(1, game.BornManager.GetLevel());

        // Long life I (101) needs 30, then next leads to Long life II (102) at 60.
        man.SetStat(Stat.Long, 29);
        Assert.Equal(1, game.BornManager.GetLevel());
        man.SetStat(Stat.Long, 30);
        Assert.Equal(2, game.BornManager.GetLevel());
        Assert.Equal(0f, man.GetEffect(1));
        man.SetStat(Stat.Long, 60);
        Assert.Equal(5f, man.GetEffect(1));

        // One count passing both limits of a chain earns both items, and earned ones stay earned.
        man.AddStat(Stat.Fight, 1);
        Assert.Equal(5f, man.GetEffect(52));
        man.AddStat(Stat.Beast, 5);
        Assert.Equal(3f, man.GetEffect(5));
        Assert.Equal(3f, man.GetEffect(15));
        man.SetStat(Stat.Long, 10);
        Assert.Equal(2, game.BornManager.GetLevel());
    }

    [Fact]
    public void StatsAndAchievementsAreKeptAcrossASaveAndLoad()
    {
        GameControl game = NewGame();
        game.AchievManager.AddStat(Stat.Offer, 2);
        game.AchievManager.AddStat(Stat.EquipTool, 1);
        game.AchievManager.Save();

        AchievManager loaded = new AchievManager(game);
        loaded.Init();
        Assert.Equal(5f, loaded.GetEffect(4));
        Assert.Equal(0f, loaded.GetEffect(3));
        // The saved count of 2 offers plus one more reaches Offerings I (limit 3).
        loaded.AddStat(Stat.Offer, 1);
        Assert.Equal(5f, loaded.GetEffect(3));
    }

    [Fact]
    public void RecordsScreenListsEveryAchievementAndWhetherItIsEarned()
    {
        GameControl game = NewGame();
        game.AchievManager.AddStat(Stat.EquipTool, 1);
        GameObject content = new GameObject("Content");
        content.transform.SetParent(new GameObject("View").transform);
        AchievControl panel = new GameObject("Achiev").AddComponent<AchievControl>();
        panel.ListControl = content.AddComponent<ListControl>();
        panel.Show();

        // Rows by name (tests building GameControl again load the tables again, repeating rows).
        var earned = new System.Collections.Generic.Dictionary<string, bool>();
        for (int i = 0; i < content.transform.childCount; i++)
        {
            Transform row = content.transform.GetChild(i);
            if (row.gameObject.activeSelf)
            {
                Assert.StartsWith("Reach ", row.Find("Text2").GetComponent<Text>().text);
                earned[row.Find("Text1").GetComponent<Text>().text] = row.Find("Text3").gameObject.activeSelf;
            }
        }
        Assert.Equal(18, earned.Count);
        Assert.True(earned["Toolmaker I"]);
        Assert.False(earned["Toolmaker II"]);
    }
}
