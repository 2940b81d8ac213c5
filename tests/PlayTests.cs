/*
 * Drives the main scene through World.Play's text commands (axes, presses, mouse, joystick,
 * frames, state) and checks the players, the lantern, nightmares, dreamers and the camera through
 * their transforms, components and the lines of the state dump. Every test starts from
 * World.MainScene, then mixes scripted input with direct edits of positions, animator bools and
 * health, and asserts after counted frames. Frame counts and expected numbers fit 0.02 s of game
 * time per frame, as Job4's expected x spells out. The helpers fetch a named object's transform,
 * pick a state line by its prefix and count Projectile objects.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Animations;
using Xunit;

/// <summary>Play in the start's main scene, once its intro is over.</summary>
public class PlayTests
{
    static Transform Find(string name) => World.Find(name).transform;
    /// <summary>
    /// First throws when no line of the state text starts with the prefix, so a missing line fails
    /// the test right there; only the first matching line is returned.
    /// </summary>
    static string Line(string state, string start) => state.Split('\n').First(l => l.StartsWith(start));
    /// <summary>
    /// Used as the shot count in Job6, so each Fire2 press that fires must leave one Projectile
    /// object behind.
    /// </summary>
    static int Shots() => Object.FindObjectsOfType<Projectile>().Length;

    [Fact]
    public void Job4_AxesMoveThePlayer_WithFootstepsBySurface_SnowSlowsAndInsideRestores_NothingMovesWhileBusy()
    {
        World.MainScene();
        Transform girl = Find("PeasantGirl"), second = Find("Player2");
        // Both players hold their horizontal axis at 1 for 10 frames, and the state dump taken
        // afterwards carries their footstep lines.
        string walking = World.Play("axis Horizontal1 1", "axis Horizontal2 1", "frames 10", "state");
        Assert.Equal(-2f, girl.position.x, 3);
        // Player2's expected x is 3 + 10 × 0.02 × 5 / 1.6 = 3.625: ten frames at speed 5, divided
        // by 1.6 on the snow its FootstepSnow line shows.
        Assert.Equal(3f + 10 * 0.02f * 5 / 1.6f, second.position.x, 3);
        Assert.True(girl.GetComponent<Animator>().GetBool("IsWalking"));
        Assert.Contains("audio PeasantGirl: FootstepInside", walking);
        Assert.Contains("audio Player2: FootstepSnow", walking);

        // After 80 frames walking back the other way, Player2's line shows speed 5 again, the
        // undivided value.
        Assert.Contains(" speed=5 ", Line(World.Play("axis Horizontal2 -1", "frames 80", "state"), "player Player2"));

        // With IsBusy set directly on the animator, 10 frames of held input must leave
        // PeasantGirl's x exactly unchanged.
        girl.GetComponent<Animator>().SetBool("IsBusy", true);
        float x = girl.position.x;
        World.Play("frames 10");
        Assert.Equal(x, girl.position.x);

        girl.GetComponent<Animator>().SetBool("IsBusy", false);
        // The snow step clips are swapped for two 0.5 s clips, so a chosen step can be recognised
        // by its "Step" prefix.
        SceneBuilder.Set(girl.GetComponent<PlayerMovementController>(), "m_footStepOutSideSnowClips", new[] { SceneBuilder.Clip("StepA", 0.5f), SceneBuilder.Clip("StepB", 0.5f) });
        // Releasing the axis for one frame and pressing it again restarts the walk before the
        // checked frames.
        World.Play("axis Horizontal1 0", "frames 1", "axis Horizontal1 1");
        // Each of the next 20 frames (0.4 s, shorter than either 0.5 s clip) must show the same
        // audio line, so Distinct leaves exactly one and the step is not changed while it plays.
        string step = Assert.Single(Enumerable.Range(0, 20).Select(i => Line(World.Play("frames 1", "state"), "audio PeasantGirl")).Distinct());
        Assert.StartsWith("audio PeasantGirl: Step", step);
    }

    [Fact]
    public void Job5_Player1FacesTheMousesPointOnTheFloor_ControllersTurnWithTheStick_AndTheirChangeIsLogged()
    {
        World.MainScene();
        Transform girl = Find("PeasantGirl"), second = Find("Player2");
        World.Play("mouse 1920 540", "frames 1");
        // Mouse at (1920, 540) is the right edge at mid-height, so PeasantGirl must face about +x,
        // a yaw between 85 and 90.
        Assert.InRange(girl.rotation.eulerAngles.y, 85, 90);
        World.Play("mouse 960 540", "frames 1");
        // The screen centre gives a yaw near 0, so the check accepts values just above 0 and just
        // below 360, where the angle wraps.
        Assert.True(girl.rotation.eulerAngles.y < 0.5f || girl.rotation.eulerAngles.y > 359.5f);

        World.Play("joystick", "frames 1");
        // Only this second call, not the earlier frame with an unnamed joystick, must log
        // controller 0 connected as Pad.
        string log = World.Play("joystick Pad", "axis RotationHorizontal1 -1", "axis RotationHorizontal2 1", "frames 1");
        Assert.Contains("[Input] Controller 0 is connected using: Pad", log);
        // Rotation axis -1 turns PeasantGirl to yaw 270 and +1 turns Player2 to 90, each within
        // one frame.
        Assert.Equal(270f, girl.rotation.eulerAngles.y, 1);
        Assert.Equal(90f, second.rotation.eulerAngles.y, 1);
    }

    [Fact]
    public void Job6_FireShootsOnce_APressWithinTheManualDelayDoesNot_HoldingAutoFires_ReleaseStops_CarryingBlocks()
    {
        World.MainScene();
        // Press, release, wait 2 frames and press again: the second press falls inside the manual
        // delay, so only one projectile exists.
        World.Play("press Fire2", "frames 1", "release Fire2", "frames 2", "press Fire2", "frames 1");
        Assert.Equal(1, Shots());
        // Keeping Fire2 held for 14 more frames produces the second, automatic shot.
        World.Play("frames 14");
        Assert.Equal(2, Shots());
        // After the release, 20 frames add no shot.
        World.Play("release Fire2", "frames 20");
        Assert.Equal(2, Shots());

        // At (1, 0, -1) Player2 reaches the lantern, as in Job9, so Action2 makes it carry it and
        // a later Fire2 plays no Fire clip.
        Find("Player2").position = new Vector3(1, 0, -1);
        World.Play("frames 1", "press Action2", "frames 30");
        Assert.DoesNotContain("audio Player2: Fire", World.Play("press Fire2", "frames 2", "state"));
    }

    [Fact]
    public void Job7_AShotPassesAnUnlitNightmare_AndKnocksALitOneBack3UnitsBeforeItsDamageLands()
    {
        World.MainScene();
        Transform lantern = Lantern.Instance.transform;
        GameObject prefab = World.Find("Nightmare");
        // With the lantern moved to (-10, 0.25, -10), the nightmare at (3, 0, 3) is unlit; the
        // shot must leave its health at 100 and travel past it beyond z 4.
        lantern.position = new Vector3(-10, 0.25f, -10);
        GameObject unlit = Object.Instantiate(prefab, new Vector3(3, 0, 3), Quaternion.identity);
        World.Play("press Fire2", "frames 10", "release Fire2");
        Assert.Equal(100, unlit.GetComponent<Health>().HealthPoints);
        Assert.True(((Projectile)Object.FindObjectOfType(typeof(Projectile))).transform.position.z > 4);

        Object.Destroy(unlit);
        // The lantern comes back near the new nightmare at (3, 0, 2), lighting it.
        lantern.position = new Vector3(3, 0.25f, -1);
        Health lit = Object.Instantiate(prefab, new Vector3(3, 0, 2), Quaternion.identity).GetComponent<Health>();
        World.Play("frames 1", "press Fire2", "frames 1", "release Fire2");
        Vector3 before = lit.transform.position;
        // Steps at most 20 frames until a SpectralEssence appears under the nightmare, keeping the
        // position from just before that frame as the start of the knockback.
        for (int i = 0; i < 20 && !lit.GetComponentInChildren<SpectralEssence>(); i++)
        {
            before = lit.transform.position;
            World.Frames(1);
        }
        // With the lantern moved away again, the nightmare is 3 units from that start after 3
        // frames while still at 100 health; the 50 damage lands one frame later, and without light
        // it is no longer vulnerable.
        lantern.position = new Vector3(-10, 0.25f, -10);
        World.Frames(3);
        Assert.Equal(3f, Vector3.Distance(before, lit.transform.position), 2);
        Assert.Equal(100, lit.HealthPoints);
        World.Frames(1);
        Assert.Equal(50, lit.HealthPoints);
        Assert.False(lit.IsVulnerable);
        lantern.position = new Vector3(3, 0.25f, -1);

        // With the lantern back, a second shot kills it: the destroyed object compares as false,
        // Player2's score is 10 and the death clip plays through AudioUtility.
        World.Play("press Fire2", "frames 1", "release Fire2", "frames 10");
        Assert.False(lit);
        Assert.Equal(10, Find("Player2").GetComponent<Score>().ScorePoints);
        Assert.Contains("audio AudioUtility: NightmareDeath", World.Play("state"));
    }

    [Fact]
    public void Job9_ActionGrabsTheLanternOntoTheHold_AndDropsItOneUnitToItsLeft()
    {
        World.MainScene();
        GameObject player = World.Find("Player2");
        player.transform.position = new Vector3(1, 0, -1);
        Lantern lantern = Lantern.Instance;
        Light spot = World.Find("SpotLight0").GetComponent<Light>();

        // Two frames after Action2 beside the lantern, Player2 is busy, the lantern sits at
        // LanternHold, SpotLight0 is off and the crossbow hangs under BackHold.
        World.Play("press Action2", "frames 2");
        Assert.True(player.GetComponent<Animator>().GetBool("IsBusy"));
        Assert.Equal(player.transform.Find("LanternHold").position, lantern.transform.position);
        Assert.False(spot.enabled);
        Assert.NotNull(player.transform.Find("BackHold").Find("Crossbow"));

        // After 30 frames a second Action2 drops it at (0, 0.25, -1), one unit left of the player
        // at (1, 0, -1), and the spot light comes back on.
        World.Play("frames 30", "press Action2", "frames 2");
        Assert.Equal(new Vector3(0, 0.25f, -1), lantern.transform.position);
        Assert.True(spot.enabled);
        Assert.False(lantern.IsBeingCarried);

        // With WallEast half a unit to the left, the lantern goes one unit to the right.
        player.transform.position = new Vector3(10, 0, 10);
        World.Play("frames 30");
        player.transform.position = new Vector3(1, 0, -1);
        World.Play("frames 1", "press Action2", "frames 30");
        player.transform.position = new Vector3(7, 0, -6);
        World.Play("frames 1", "press Action2", "frames 2");
        Assert.Equal(new Vector3(8, 0.25f, -6), lantern.transform.position);
    }

    [Fact]
    public void Job11_ANightmareWalksToTheLanternOnTheGround_HitsItOnce_AndIsGone()
    {
        World.MainScene();
        GameObject nightmare = Object.Instantiate(World.Find("Nightmare"), new Vector3(0, 0, 3), Quaternion.identity);

        World.Frames(100);
        // Over 100 frames the nightmare from (0, 0, 3) reaches the lantern, takes 20 off its
        // health just once, leaving 80, and is destroyed.
        Assert.Equal(80, Lantern.Instance.GetComponent<Health>().HealthPoints);
        Assert.False(nightmare);
    }

    [Fact]
    public void Job8_ANightmareInTheLightIsVulnerable_NotBehindAWall_AndIsReleasedWhenTheLanternIsPickedUp()
    {
        World.MainScene();
        GameObject prefab = World.Find("Nightmare");
        Health lit = Object.Instantiate(prefab, new Vector3(4, 0, 0), Quaternion.identity).GetComponent<Health>();
        // The nightmare at (4, 0, 0) stands in the light; the one at (7, 0, -4) is expected not to
        // be vulnerable, with a wall between.
        Health walled = Object.Instantiate(prefab, new Vector3(7, 0, -4), Quaternion.identity).GetComponent<Health>();
        World.Frames(2);
        Assert.True(lit.IsVulnerable);
        Assert.False(walled.IsVulnerable);

        // Taking the lantern from (1, 0, -1) releases the lit nightmare within 2 frames.
        Find("Player2").position = new Vector3(1, 0, -1);
        World.Play("frames 1", "press Action2", "frames 2");
        Assert.False(lit.IsVulnerable);
    }

    [Fact]
    public void Job10_AHitFlashesTheLights_RangeAreaAndTextFollowHealth_AHealRestoresThem_AtZeroItLiesDown()
    {
        World.MainScene();
        Lantern lantern = Lantern.Instance;
        Light spot = Find("SpotLight0").GetComponent<Light>();
        // At full health the state shows range 10 and a 6 by 8 area; both scale with health.
        Assert.Contains("range=10 area=6x8", World.Play("state"));

        lantern.GetComponent<Health>().TakeDamage(World.Hit(50));
        // The flash shows at once: the spot light's red channel is 255 before any frame runs.
        Assert.Equal(255f, spot.color.r);
        string hit = World.Play("frames 5", "state");
        // At 50 health both halve: range 5, area 3 by 4.
        Assert.Contains("range=5 area=3x4", hit);
        Assert.Contains("text LanternHealthText: Lantern health : 50", hit);

        lantern.GetComponent<Health>().Heal(25);
        // Healing 25 gives 75, three quarters of the start: range 7.5, area 4.5 by 6.
        Assert.Contains("range=7.5 area=4.5x6", World.Play("frames 1", "state"));

        // Damage of 100 takes it to zero; one frame later the lantern lies at height 0.5, turned
        // 90° about x, with BodyPointLight on.
        lantern.GetComponent<Health>().TakeDamage(World.Hit(100));
        World.Play("frames 1");
        Assert.Equal(0.5f, lantern.transform.position.y);
        Assert.Equal(90f, lantern.transform.rotation.eulerAngles.x, 1);
        Assert.True(Find("BodyPointLight").GetComponent<Light>().enabled);
    }

    [Fact]
    public void Job12_AnEliteSwitchesOffAWallStraightAhead_AndItComesBack3sAfter()
    {
        World.MainScene();
        Object.Instantiate(World.Find("EliteNightmare"), new Vector3(6, 0, 6), Quaternion.LookRotation(-Vector3.forward));
        // The elite at (6, 0, 6) facing -z switches WallEast's collider off on the first frame; it
        // is still off 141 frames in and on again 161 frames in, about 3 s later at 0.02 s a
        // frame.
        Assert.Contains("wall WallEast collider=off", World.Play("frames 1", "state"));
        Assert.Contains("wall WallEast collider=off", World.Play("frames 140", "state"));
        Assert.Contains("wall WallEast collider=on", World.Play("frames 20", "state"));

        // Renaming WallWest gives two walls called WallEast; the expected pair, one on then one
        // off, shows the second elite at (-6, 0, 9) does not switch off every wall of that name.
        World.Find("WallWest").name = "WallEast";
        Object.Instantiate(World.Find("EliteNightmare"), new Vector3(-6, 0, 9), Quaternion.LookRotation(-Vector3.forward));
        Assert.Contains("wall WallEast collider=on\nwall WallEast collider=off", World.Play("frames 1", "state"));
    }

    [Fact]
    public void Job14_TheLanternInADreamersAreaNarrowsItsLight_LeavingReopensIt_After4sTheDreamerClosesForTheLastHolder()
    {
        World.MainScene();
        // The wave-end event is raised directly instead of playing a wave.
        EventManager.TriggerEvent(Event.EndWaveA1Event);
        Transform player = Find("Player2");
        GameObject dreamer = World.Find("DreamerB3");
        Light spot = dreamer.GetComponentInChildren<Light>();
        player.position = new Vector3(1, 0, -1);
        World.Play("frames 1", "press Action2", "frames 30");

        // Carrying the lantern into the dreamer's area at (11, 0, 5) for 51 frames narrows its
        // spot to 45°; 60 frames outside at (11, 0, -5) bring it back to 60°.
        player.position = new Vector3(11, 0, 5);
        World.Play("frames 51");
        Assert.Equal(45f, spot.spotAngle, 0);
        player.position = new Vector3(11, 0, -5);
        World.Play("frames 60");
        Assert.Equal(60f, spot.spotAngle, 0);

        player.position = new Vector3(11, 0, 5);
        // The lantern is dropped inside the area: 196 frames later the dreamer is still active,
        // after 211 (about 4.2 s) it is gone, and Player2, the last holder, has 100 points.
        World.Play("frames 1", "press Action2", "frames 195");
        Assert.True(dreamer.activeSelf);
        World.Play("frames 15");
        Assert.False(dreamer.activeSelf);
        Assert.Equal(100, player.GetComponent<Score>().ScorePoints);
    }

    [Fact]
    public void Job15_AHitMakesTheCarrierDrop_PlaysTheClip_Blinks_AndUpdatesTheText_AtZeroThePlayerGoesOnceTheDeathClipEnds()
    {
        World.MainScene();
        Transform girl = Find("PeasantGirl");
        PlayerHealth health = girl.GetComponent<PlayerHealth>();
        girl.position = new Vector3(-1, 0, -1);
        // Action1 at (-1, 0, -1) puts the lantern in PeasantGirl's hands.
        World.Play("frames 1", "press Action1", "frames 30");

        // A 20-point hit drops the lantern and hides the indicator at once, and the state, read
        // without a frame, already shows the hit clip and health 80.
        health.TakeDamage(World.Hit(20));
        Assert.False(Lantern.Instance.IsBeingCarried);
        Assert.False(girl.Find("Indicator").GetComponent<MeshRenderer>().enabled);
        string hit = World.Play("state");
        Assert.Contains("audio PeasantGirl: PlayerHit", hit);
        Assert.Contains("text PlayerHealthText: Player health : 80", hit);

        // The 100-point hit leaves her busy but active; 49 frames later she is still there, and by
        // 51 she is gone as the death clip ends.
        health.TakeDamage(World.Hit(100));
        Assert.Contains("busy=True active=True", World.Play("frames 1", "state"));
        World.Play("frames 48");
        Assert.True(girl.gameObject.activeSelf);
        World.Play("frames 2");
        Assert.False(girl.gameObject.activeSelf);
    }

    [Fact]
    public void Job16_AHealCollectibleTouchedByAPlayerHealsTheLanternAndIsGone()
    {
        World.MainScene();
        Health lantern = Lantern.Instance.GetComponent<Health>();
        // PeasantGirl starts at x -2, as Job4 shows, so she touches the collectible at (-3, 0, 0)
        // within 2 frames; its 25 heal takes the lantern from 50 to 75 and it is destroyed.
        lantern.TakeDamage(World.Hit(50));
        GameObject collectible = Object.Instantiate(World.Find("LanternHealCollectible"), new Vector3(-3, 0, 0), Quaternion.identity);
        World.Frames(2);
        Assert.Equal(75, lantern.HealthPoints);
        Assert.False(collectible);
    }

    [Fact]
    public void Job19_TheCameraFollowsPlayer1_StopsFollowingOnAnAxisAtTheLevelsEdge_AndFollowsAgainOnceBack()
    {
        World.MainScene();
        Transform camera = Find("Camera"), girl = Find("PeasantGirl");
        // The camera's fixed offset from PeasantGirl while it follows her.
        var offset = new Vector3(0, 15, -8);
        World.Play("axis Horizontal1 -1", "frames 50");
        Assert.Equal(girl.position + offset, camera.position);
        // After 60 more frames the camera has stopped following on X, between -11.7 and -11, while
        // she walks on to about -14.
        Assert.Contains("axes=Y, Z", World.Play("frames 60", "state"));
        Assert.InRange(camera.position.x, -11.7f, -11f);
        Assert.InRange(girl.position.x, -14.1f, -13.9f);

        // Walking back right for 100 frames restores all three axes and the exact offset.
        Assert.Contains("axes=X, Y, Z", World.Play("axis Horizontal1 1", "frames 100", "state"));
        Assert.Equal(girl.position + offset, camera.position);
    }

    [Fact]
    public void Job20_EachPlayersIndicatorTakesTheColourOfItsId()
    {
        World.MainScene();
        Assert.Equal(Color.red, Find("PeasantGirl").Find("Indicator").GetComponent<MeshRenderer>().material.color);
        Assert.Equal(Color.blue, Find("Player2").Find("Indicator").GetComponent<MeshRenderer>().material.color);
    }
}
