/*
 * Drives the menus from World.Start and the main scene from World.MainScene through World.Play,
 * reading scene loads, quit, texts and audio from its output. Timed changes are bracketed in
 * frames: 49 frames after a click load nothing and the 50th loads the scene, one second at 0.02 s
 * a frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs run through the start's scenes, from standard input's commands.</summary>
public class SceneTests
{
    [Fact]
    public void Job1_PlayLoadsTheMainScene1sAfterTheClick_ControlsAndMenuGoBackAndForth_QuitEndsAfterTheClickClip()
    {
        World.Start();
        // Clicking Controls loads scene 4 and Menu goes back to scene 0, each within 50 frames.
        Assert.Contains("scene 4 loaded", World.Play("click Controls", "frames 50"));
        Assert.Contains("scene 0 loaded", World.Play("click Menu", "frames 50"));
        Assert.DoesNotContain("scene 1 loaded", World.Play("click Play", "frames 49"));
        Assert.Contains("scene 1 loaded", World.Play("frames 1"));

        World.Start();
        // Quit waits 15 frames for the click clip, and then "quit" is the whole output.
        Assert.DoesNotContain("quit", World.Play("click Quit", "frames 14"));
        Assert.Equal("quit", World.Play("frames 1").Trim());
    }

    [Fact]
    public void Job2_HoverColoursTheTextAndPlaysTheClip_LeavingRestoresTheWhite()
    {
        World.Start();
        string hovered = World.Play("hover Play", "state");
        // Hovering turns the text yellow, printed as 1,0.92,0.02, and plays the hover clip;
        // leaving restores 1,1,1.
        Assert.Contains("text PlayText: Play color=1,0.92,0.02", hovered);
        Assert.Contains("audio Play: Hover", hovered);
        Assert.Contains("text PlayText: Play color=1,1,1", World.Play("leave Play", "state"));
    }

    [Fact]
    public void Job3_TheIntroHidesTheLevelFor2s_ThenTheLevelShowsAndTheLightFadesInTo1()
    {
        World.Start();
        World.Play("click Play", "frames 50");
        // After the 50 loading frames, 99 more keep the intro; 25 later the level shows with the
        // light partway up, and 50 more reach 1.
        Assert.Equal("intro=on level=off light=0", Intro("frames 99"));
        Assert.StartsWith("intro=off level=on light=0.", Intro("frames 25"));
        Assert.Equal("intro=off level=on light=1", Intro("frames 50"));
        // 99 + 25 + 50 = 174 frames × 0.02 s = 3.48 s, which is 3.5 to one decimal.
        Assert.Equal(3.5f, GameManager.Instance.InGameTimer.Time, 1);
    }

    /// <summary>The main scene's intro line of `state`, after the given frames.</summary>
    static string Intro(string frames) => World.Play(frames, "state").Split('\n')[1];

    [Fact]
    public void Job17_WithNoDreamerLeft_TheWinMenuListsEachPlayersScoreAndTheTime()
    {
        World.MainScene();
        Player girl = Player.Instances[0];
        // Every dreamer is deactivated by PeasantGirl, so the next frame already plays the victory
        // clip.
        foreach (GameObject dreamer in Dreamer.Instances.ToArray())
            dreamer.GetComponent<Dreamer>().PlayerDeactivate(girl);

        string won = World.Play("frames 1", "state");
        Assert.Contains("audio GameManager: Victory", won);
        // The win menu, scene 3, loads 50 frames later; the score lines come in player order,
        // PeasantGirl's 300 first.
        Assert.Contains("scene 3 loaded", World.Play("frames 50"));
        string[] lines = World.Play("frames 1", "state").Split('\n');
        Assert.Equal(new[] { "text ScoreValue: 300 color=1,1,1", "text ScoreValue: 0 color=1,1,1" }, lines.Where(l => l.StartsWith("text ScoreValue")));
        Assert.Contains("text GameTimerValue: 00:02 color=1,1,1", lines);
    }

    [Fact]
    public void Job18_APlayerLeavingThePlayableArea_PlaysTheGameOverClip_AndTheLoseMenuLoads1sLater()
    {
        World.MainScene();
        // 200 frames walking left take PeasantGirl out of the playable area; the lose menu, scene
        // 2, follows 50 frames later.
        string left = World.Play("axis Horizontal1 -1", "frames 200", "state");
        Assert.Contains("audio GameManager: GameOver", left);
        Assert.Contains("scene 2 loaded", World.Play("frames 50"));
    }
}
