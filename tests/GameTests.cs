/*
 * Checks the example's scenes by sending standard-input commands through Program.Run, then reading
 * the scripts' fields and the objects' states. Each test begins with Program.Boot, whose
 * Engine.Reset destroys every object and clears prefs. The engine's statics are still shared, so
 * the assembly attribute keeps the tests from running in parallel. Build stays in scene 0,
 * Gameplay loads scene 6 on its own at level 0, and Play carries a built track into its level.
 * Time passes only through wait commands, in frames of 0.1 s.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A test of each thing the game does, then the rules they rest on, in the example's scenes.
public class GameTests
{
    /// <summary>
    /// The trailing space lets a method name be appended: Editor + "Plus" is the command "click
    /// AdditionalWorks Plus".
    /// </summary>
    const string Editor = "click AdditionalWorks ", Handler = "click RampObjectiveHandler ";

    /// <summary>
    /// Program.Run prints and skips a bad or unknown command instead of throwing, so a misspelt
    /// line shows only as a failed assert later.
    /// </summary>
    static void Run(params string[] lines) => lines.ToList().ForEach(Program.Run);
    static void Repeat(int times, string line) => Run(Enumerable.Repeat(line, times).ToArray());
    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
    static Vector3 Forward(Transform t) => t.rotation * new Vector3(0, 0, 1);
    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.001f, expected + " != " + actual);
    /// <summary>
    /// The countdown counts as shown while a copy of the CountDown prefab exists, active or not;
    /// the copy is found by the name suffix that Instantiate gives it.
    /// </summary>
    static bool CountDownShown() => Engine.Objects.Any(go => go.name == "CountDown(Clone)");
    /// <summary>
    /// This reads activeSelf, so an object hidden only through its parent still counts as shown.
    /// </summary>
    static bool Shown(Objective objective, int index) => objective.AsociatedObjects[index].AObject.activeSelf;

    // Scene 0 after the given commands.
    static AdditionalWorks Build(params string[] lines)
    {
        Program.Boot();
        Run(lines);
        return Find<AdditionalWorks>();
    }

    // Scene 6 on its own, at level 0, then the given commands.
    static RampObjectiveHandler Gameplay(params string[] lines)
    {
        Program.Boot();
        // The one frame runs the new scene's Start methods before the given commands.
        Run("load 6", "wait 0.1");
        Run(lines);
        return RampObjectiveHandler.instance;
    }

    // Builds a track of three pieces, takes it to scene 6 and selects its level, 10.
    static FirstTrack Play()
    {
        // Each wait lets Start run in the scene just loaded: the first in scene 0 before
        // attaching, the second in scene 6 after Done has moved there.
        Build("wait 0.1", Editor + "AttachAnOther", Editor + "AttachAnOther", Editor + "Done", "wait 0.1", Handler + "SelectLevel");
        return CustomizedRampHolder.instance.LastRamp.GetComponent<FirstTrack>();
    }

    static void Cross(GameObject piece)
    {
        // Triggers are checked at the start of a frame, so the wait that follows is what reports
        // the crossing.
        Find<RCC_CarControllerV3>().transform.position = piece.GetComponentInChildren<CheckPoint>().transform.position;
        Run("wait 0.1");
    }

    [Fact]
    public void PlusAndMinusTiltTheCurrentPiece()
    {
        var editor = Build(Editor + "Plus", Editor + "Plus", Editor + "Plus", Editor + "Minus");
        // Three Plus and one Minus leave two steps of 15 degrees, which read back as 360 - 30 =
        // 330.
        Assert.Equal(330, editor.Ramp.rotation.eulerAngles.x, 2);
        Assert.True(editor.MinusBtn.activeSelf);
    }

    [Fact]
    public void TiltStopsAtMinus180AndAtZero()
    {
        var editor = Build();
        // Twelve steps of 15 degrees reach 180, so the thirteenth Plus is held back and the piece
        // faces -z.
        Repeat(13, Editor + "Plus");
        Assert.Equal(-1, Forward(editor.Ramp).z, 3);
        Assert.False(editor.PlusBtn.activeSelf);
        Repeat(13, Editor + "Minus");
        Assert.Equal(1, Forward(editor.Ramp).z, 3);
        Assert.False(editor.MinusBtn.activeSelf);
        Assert.True(editor.PlusBtn.activeSelf);
    }

    [Fact]
    public void AttachPutsATiltedCopyAtTheNextSocketAndRecordsIt()
    {
        var editor = Build("wait 0.1", Editor + "Plus", Editor + "AttachAnOther");
        FirstTrack first = editor.FirstTrack;
        Assert.Equal(new[] { first.gameObject, editor.Ramp.gameObject }, first.AllTracks);
        Assert.Equal(2, first.TracksLenth);
        Assert.Same(first.transform, editor.Ramp.parent);
        Near(first.GetComponent<TrackSocketHolder>().getNextPostion(), editor.Ramp.position);
        Near(Forward(first.transform), Forward(editor.Ramp));
        Assert.Equal(editor.Ramp.position, editor.OtherCamTarget.transform.position);
    }

    [Fact]
    public void AttachIsHiddenOnceTheTrackHoldsThirtyPieces()
    {
        var editor = Build("wait 0.1");
        // With the first piece, 28 attaches make 29 pieces and the button stays; the 29th attach
        // makes 30, and the button is gone at the check after the next frame.
        Repeat(28, Editor + "AttachAnOther");
        Run("wait 0.1");
        Assert.True(editor.AttachBtn.activeSelf);
        Run(Editor + "AttachAnOther", "wait 0.1");
        Assert.False(editor.AttachBtn.activeSelf);
        Assert.Equal(30, editor.FirstTrack.AllTracks.Distinct().Count());
    }

    [Fact]
    public void DoneMarksTheLastCheckpointAndKeepsTheTrackInactiveInSceneSix()
    {
        var editor = Build("wait 0.1", Editor + "AttachAnOther");
        CheckPoint first = editor.FirstTrack.GetComponentInChildren<CheckPoint>(), last = editor.Ramp.GetComponentInChildren<CheckPoint>();
        Run(Editor + "Done");
        // The load of scene 6 destroyed the editor, and a destroyed object tests false.
        Assert.False(editor);
        Assert.Same(editor.FirstTrack.gameObject, CustomizedRampHolder.instance.GetLastRamp());
        Assert.True(editor.FirstTrack && !editor.FirstTrack.gameObject.activeSelf);
        Assert.Equal(CheckPointType.LastPoint, last.type);
        Assert.Equal(CheckPointType.Normal, first.type);
    }

    [Fact]
    public void RestartAndReleasingRReloadTheActiveScene()
    {
        FirstTrack before = Build("wait 0.1", Editor + "AttachAnOther").FirstTrack;
        Run(Editor + "Restart", "wait 0.1");
        FirstTrack after = Find<FirstTrack>();
        Assert.False(before);
        Assert.Equal(new[] { after.gameObject }, after.AllTracks);
        // The release is seen during the wait's frame, and the reload asked for there runs at that
        // frame's end.
        Run("key R", "wait 0.1");
        Assert.False(after);
    }

    [Fact]
    public void TheBuiltTrackStartsActiveAtStartPoint()
    {
        Build("wait 0.1", Editor + "AttachAnOther", Editor + "Done", "wait 0.1");
        GameObject track = CustomizedRampHolder.instance.LastRamp;
        var handler = RampObjectiveHandler.instance;
        Assert.True(track.activeSelf);
        Assert.Same(track, handler.AllObjectives[10].All[0].Ramp);
        Near(handler.StartPoint.position, track.transform.position);
        // Children 0 to 2 are PrevPoint, NextPoint and CheckPoint, so child 3 is the attached
        // piece, one piece length of 10 further along z.
        Near(handler.StartPoint.position + new Vector3(0, 0, 10), track.transform.GetChild(3).position);
    }

    [Fact]
    public void ModeThreeStartsLevelElevenAndAnotherModeLevelZero()
    {
        Build("wait 0.1", Editor + "Done", "pref SelectedModeIndex 3", "wait 0.1");
        Level[] levels = RampObjectiveHandler.instance.AllObjectives;
        Assert.Same(CustomizedRampHolder.instance.LastRamp, levels[11].All[0].Ramp);
        Assert.Null(levels[10].All[0].Ramp);
        Run("pref SelectedModeIndex 1", "load 6", "wait 0.1");
        GameObject ramp = RampObjectiveHandler.instance.AllObjectives[0].All[0].Ramp;
        Assert.True(ramp.activeSelf);
        Near(RampObjectiveHandler.instance.StartPoint.position, ramp.transform.position);
    }

    [Fact]
    public void SelectingTheCustomLevelPutsTheTrackInPlay()
    {
        FirstTrack track = Play();
        var handler = RampObjectiveHandler.instance;
        Assert.True(handler.CustomBtns.All(button => button.activeSelf));
        Assert.True(track.InGamePlay);
        Assert.Contains(handler.StartPoint.GetChild(1).gameObject, track.AllTracks);
        Assert.Equal(2, handler.CheckPoints);
        Assert.True(Shown(handler.AllObjectives[10].All[0], 0) && Shown(handler.AllObjectives[10].All[0], 1));
        Assert.True(GamePlayHandler.Instance.Playing);
    }

    [Fact]
    public void CrossingCheckpointsFadesToTheNextObjectiveThenEndsThePlay()
    {
        // A story level ends its play without a built track.
        Gameplay(Handler + "InitObjeiveMech 1", "click GamePlayHandler StartGame", "drive -100 0 35", "wait 2.5", "drive -130 0 35", "wait 0.1");
        // The car was driven to level 1's gates at (-100, 0, 35) and (-130, 0, 35), so both
        // objectives were crossed and the story level ended the play.
        Assert.False(GamePlayHandler.Instance.Playing);
        FirstTrack track = Play();
        var handler = RampObjectiveHandler.instance;
        Objective[] all = handler.AllObjectives[10].All;
        Cross(track.AllTracks[0]);
        // The count goes down from the custom level's two checkpoints.
        Assert.Equal(1, handler.CheckPoints);
        Cross(track.AllTracks[1]);
        Assert.True(handler.toFade.gameObject.activeSelf);
        // 1.2 s into the fade the objectives have switched; 1.5 s more and the fade object is
        // hidden again.
        Run("wait 1.2");
        Assert.False(Shown(all[0], 0));
        Assert.True(Shown(all[0], 1) && Shown(all[1], 0));
        Assert.Equal(2, handler.CheckPoints);
        Run("wait 1.5");
        Assert.False(handler.toFade.gameObject.activeSelf);
        Cross(track.AllTracks[2]);
        // The car left the first piece's box in between, so the trigger check dropped the pair and
        // fires again.
        Cross(track.AllTracks[0]);
        Assert.False(GamePlayHandler.Instance.Playing);
        Assert.False(track.InGamePlay);
        Assert.Equal(3, track.AllTracks.Count);
    }

    [Fact]
    public void ProgressedFadesToTheNextObjectiveAndPastTheLastOnlyHides()
    {
        var handler = Gameplay(Handler + "InitObjeiveMech 1", Handler + "Progressed", "wait 2.5");
        Objective[] all = handler.AllObjectives[1].All;
        Assert.False(Shown(all[0], 0));
        Assert.True(Shown(all[1], 0));
        Run(Handler + "Progressed");
        Assert.False(Shown(all[1], 0));
        Assert.True(Shown(all[1], 1));
        Assert.False(handler.toFade.gameObject.activeSelf);
    }

    [Fact]
    public void StartingAGivenLevelIgnoresAnIndexOutOfRangeAndDoesNotStartThePlay()
    {
        // Levels run from 0 to 11, so 12 is ignored, and level 0, started by the scene load, still
        // answers Progressed.
        var handler = Gameplay(Handler + "InitObjeiveMech 12", Handler + "Progressed");
        Assert.True(handler.toFade.gameObject.activeSelf, "level 0 still runs");
        Run(Handler + "InitObjeiveMech 2");
        Assert.True(Shown(handler.AllObjectives[2].All[0], 0) && Shown(handler.AllObjectives[2].All[0], 1));
        // Levels below 10 need one checkpoint.
        Assert.Equal(1, handler.CheckPoints);
        Assert.False(GamePlayHandler.Instance.Playing);
    }

    [Fact]
    public void CancellingHidesTheMissionObjectsAndRewinds()
    {
        var handler = Gameplay(Handler + "InitObjeiveMech 3", Handler + "Progressed", "wait 2.5", Handler + "CancelCurrentMission");
        Objective[] all = handler.AllObjectives[3].All;
        Assert.False(Shown(all[1], 0));
        Assert.True(Shown(all[1], 1));
        Assert.Equal(0, handler.Progress);
        Run(Handler + "CancelAllMission");
        Assert.False(Shown(all[0], 1) || Shown(all[1], 1));
    }

    [Fact]
    public void StayingOffTheTrackShowsTheCountdownThenEndsThePlay()
    {
        FirstTrack track = Play();
        // After 14.5 s off the track nothing shows; at 15.5 s the countdown is up, and 3.5 s later
        // the play has ended.
        Run("drive 500 0 0", "wait 14.5");
        Assert.False(CountDownShown());
        Run("wait 1");
        Assert.True(CountDownShown());
        Run("wait 3.5");
        Assert.False(CountDownShown() || GamePlayHandler.Instance.Playing || track.InGamePlay);
    }

    [Fact]
    public void ComingBackClearsTheTimersAndNoCarCountsAsOut()
    {
        Play();
        // Back within reach of a StartPoint piece, which counts as track in play.
        Run("drive 500 0 0", "wait 15.5", "drive 50 0 -30", "wait 0.1");
        Assert.False(CountDownShown());
        Run("drive 500 0 0", "wait 14.5");
        Assert.False(CountDownShown());
        // The off-track time runs on without a car: 14.5 s plus this 1 s passes the 15 s seen
        // above.
        Object.Destroy(Find<RCC_CarControllerV3>().gameObject);
        Run("wait 1");
        Assert.True(CountDownShown());
    }

    [Fact]
    public void ShineSweepsTwoSecondsAfterStartAndPausesBeforeTheNext()
    {
        Build();
        Material material = Find<SpriteShineAnimation>().ToShine.material;
        // At 1.9 s the sweep has not begun; at 2.4 s it is partway; 2 s later it is back near the
        // start of a pass.
        Run("wait 1.9");
        Assert.Equal(0, material.GetFloat("_ShineLocation"));
        Run("wait 0.5");
        Assert.InRange(material.GetFloat("_ShineLocation"), 0.05f, 0.3f);
        Run("wait 2");
        Assert.InRange(material.GetFloat("_ShineLocation"), 0f, 0.1f);
    }

    [Fact]
    public void GizmosDrawARedCubePerBrakeZone()
    {
        Gameplay();
        TextWriter console = Console.Out;
        var output = new StringWriter();
        // Console output is swapped only around DrawGizmos, so the command echoes and logs of the
        // other steps stay out of the compared text.
        Console.SetOut(output);
        Engine.DrawGizmos();
        Console.SetOut(console);
        // The size comes from Program.Trigger, and the colour is red at a quarter alpha.
        string cube = " size (8.00, 4.00, 2.00) colour RGBA(1.000, 0.000, 0.000, 0.250)";
        Assert.Equal($"Gizmo cube at (-50.00, 0.00, 40.00){cube}\nGizmo cube at (-50.00, 0.00, 80.00){cube}\n", output.ToString());
    }
}
