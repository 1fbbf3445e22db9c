/*
 * Each test resets the engine, points TRIBE_DATA at a new temporary directory so no earlier save
 * is found, seeds Unity's random, builds the scene through Program and steps it twice. Create then
 * walks the start flow in its fixed order: mode, confirmation, skipped intro, name, join. Story
 * mode then plays a year by answering forms until the shade lifts; culture mode checks the ordeal
 * control.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The start: the scene Program builds, played through its handlers in simulated time.
public class StartTests
{
    static void Begin()
    {
        Engine.Reset();
        Environment.SetEnvironmentVariable("TRIBE_DATA", Directory.CreateTempSubdirectory("tribe-start").FullName);
        // A fixed seed makes random outcomes, and so the forms met, repeat from run to run.
        UnityEngine.Random.InitState(4);
        Program.BuildScene();
        Engine.Step(2);
    }

    // The mode's first-time suggestion is confirmed, the intro skipped and the tribe named.
    static StageManager Create(Action modeClick, string name)
    {
        modeClick();
        StartManager.Instance.VerifyControl.ConfirmButton.onClick.Invoke();
        CreateManager.Instance.OnSkipClick();
        // The name must be set before OnJoinClick, which creates the tribe from it.
        CreateManager.Instance.NameInput.text = name;
        CreateManager.Instance.OnJoinClick();
        Engine.Step();
        return StageManager.Instance;
    }

    [Fact]
    public void StoryModeCreatesATribeAndWorksAYear()
    {
        Begin();
        StageManager stage = Create(StartManager.Instance.OnStotyClick, "Bear");
        Assert.Equal("Bear", stage.TribeInfo.Name.Value);
        Assert.False(stage.ActionControl.OrdealObj.activeSelf);
        int year = stage.TimeManager.CurrentYear;

        stage.ActionControl.OnWorkClick();
        // The loop runs while the shade panel covers the stage and stops after 5000 half-second
        // steps, so a stuck form fails the test rather than hanging it.
        for (int i = 0; i < 5000 && stage.ViewControl.ShadePanel.activeSelf; i++)
        {
            Engine.Advance(0.5f);
            // The topmost open form is answered: a popup by its first button, any other form closed.
            FormControl form = stage.transform.Find("ShowPanel").gameObject.GetComponentsInChildren<FormControl>(false).LastOrDefault();
            // A popup without buttons is left to close itself as time advances.
            if (form is PopupControl popup && popup.ListControl.transform.childCount > 0)
                popup.ListControl.transform.GetChild(0).GetComponent<Button>().onClick.Invoke();
            else if (form != null && !(form is PopupControl))
                form.Close();
        }

        Assert.Equal(year + 1, stage.TimeManager.CurrentYear);
        // The saved game is decoded from JSON, and its year must match the clock after the year's
        // work.
        var saved = (Hashtable)MiniJson.jsonDecode(GameControl.Instance.DataManager.LoadGame());
        Assert.Equal(year + 1, int.Parse(saved["year"].ToString()));
    }

    [Fact]
    public void CultureModeHasOrdeals()
    {
        Begin();
        StageManager stage = Create(StartManager.Instance.OnCultrueClick, "Owl");
        Assert.Equal(GameMode.Culture, GameControl.Instance.GameMode);
        Assert.True(stage.ActionControl.OrdealObj.activeSelf);

        // The notice is closed first, so its being active afterwards shows that the ordeal click
        // opened it.
        stage.NoticeControl.Close();
        stage.ActionControl.OnOrdealClick();
        Assert.True(stage.NoticeControl.gameObject.activeInHierarchy);
    }
}
