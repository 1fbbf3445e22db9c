/*
 * Checks the base services on their own: DataManager's save round trip through PlayerPrefs and an
 * encrypted file, TaskService coroutines advanced by the engine's frame loop, TimeManager's
 * calendar rollover, and HashCodeTool's encoding of typed collections for MiniJson.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using TribeMaster.Base;
using UnityEngine;
using Xunit;

public class FoundationTests
{
    [Fact]
    public void DataManagerKeepsSavesInPrefsAndItsEncryptedFile()
    {
        var data = new DataManager();
        data.SaveBorn("{\"name\":\"Oak\"}");
        Assert.Equal("{\"name\":\"Oak\"}", data.LoadBorn());

        string file = StorageTool.SavePath() + "Born.txt";
        // The file must not hold the plain text, and with the PlayerPrefs key deleted a fresh
        // DataManager still loads the name, so the file alone restores it.
        Assert.DoesNotContain("Oak", File.ReadAllText(file));
        PlayerPrefs.DeleteKey("Born");
        Assert.Equal("{\"name\":\"Oak\"}", new DataManager().LoadBorn());
    }

    [Fact]
    public void TaskRunsPausesResumesAndStopsOnTheFrameLoop()
    {
        // The engine is reset first so the TaskService created next is the Instance used below.
        StandIn.Engine.Reset();
        new GameObject("TaskService").AddComponent<TaskService>();
        int steps = 0;
        bool? manual = null;
        // The finish callback records its flag; after Stop it must be true.
        TaskService.Task task = TaskService.Instance.CreateTask(() => Count(() => steps++), m => manual = m);
        StandIn.Engine.Step(5);
        int running = steps;
        Assert.True(running > 0);

        task.Pause();
        // While paused the body does not advance, so steps keeps its value across five frames.
        StandIn.Engine.Step(5);
        Assert.Equal(running, steps);

        task.Conti();
        StandIn.Engine.Step(5);
        Assert.True(steps > running);

        task.Stop();
        // The body loops forever, so the task ends only through Stop; two frames let the finish
        // callback run.
        StandIn.Engine.Step(2);
        Assert.True(manual);
        Assert.False(task.Running);
    }

    [Fact]
    public void TaskWaitsOutItsBodysFirstYieldAndARestartLeavesOneBodyRunning()
    {
        StandIn.Engine.Reset();
        new GameObject("TaskService").AddComponent<TaskService>();
        int steps = 0;
        var finished = new List<bool>();
        TaskService.Task task = TaskService.Instance.CreateTask(() => Every(1, () => steps++), finished.Add);
        StandIn.Engine.Step(3);
        // The body ticks once and then waits out its one-second yield, so three frames leave steps
        // at 1.
        Assert.Equal(1, steps);

        // Stopped and started again while the first run waits: that run ends as stopped, the new one runs alone.
        task.Stop();
        task.Start();
        StandIn.Engine.Advance(1.5f);
        Assert.Equal(new[] { true }, finished);
        // Over 1.5 seconds the new body ticks at its start and once more after one second, taking
        // steps from 1 to 3; the stopped run finishes once, with true.
        Assert.Equal(3, steps);
    }

    private static IEnumerator Every(float seconds, System.Action tick)
    {
        while (true)
        {
            tick();
            yield return new WaitForSeconds(seconds);
        }
    }

    /// <summary>
    /// Yields null, so tick runs once per frame.
    /// </summary>
    private static IEnumerator Count(System.Action tick)
    {
        while (true)
        {
            tick();
            yield return null;
        }
    }

    [Fact]
    public void TimeManagerRaisesDayMonthAndYearAtTheYearEnd()
    {
        var time = new TimeManager();
        var seen = new List<string>();
        time.OnDayChange += () => seen.Add("day");
        time.OnMonthChange += () => seen.Add("month");
        time.OnYearChange += () => seen.Add("year");
        // Starting on day 31 of month 12 of year 3, one Work crosses the year end: year, month and
        // day fire in that order, the year becomes 4 and 365 days remain.
        time.Init(3, 12, 31);
        time.Work();
        Assert.Equal(new[] { "year", "month", "day" }, seen);
        Assert.Equal(4, time.CurrentYear);
        Assert.Equal(365, time.GetSurplusDay());
    }

    [Fact]
    public void HashCodeToolSurvivesTheJsonSave()
    {
        var dict = new Dictionary<int, float> { { 3, 1.5f }, { 7, 2f } };
        var text = MiniJson.jsonEncode(HashCodeTool.Encode(dict));
        var back = new Dictionary<int, float>();
        // Decoding the JSON gives a Hashtable for the map and an ArrayList for the list; Decode
        // fills the typed targets so keys and values compare equal as int and float.
        HashCodeTool.Decode(MiniJson.jsonDecode(text) as Hashtable, back);
        Assert.Equal(dict, back);

        var list = new List<int> { 5, 9 };
        var again = new List<int>();
        HashCodeTool.Decode(MiniJson.jsonDecode(MiniJson.jsonEncode(HashCodeTool.Encode(list))) as ArrayList, again);
        Assert.Equal(list, again);
    }
}
