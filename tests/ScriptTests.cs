/*
 * Runs the game's scripts on objects built inside each test and checks their state. Each test
 * starts with World.Reset, which clears the engine loop and the Player and Dreamer instance lists.
 * It then builds objects directly or through SceneBuilder, whose Add sets named fields from name
 * and value pairs. Afterwards it steps frames with World.Frames and asserts on the result. The
 * timings asserted below hold only if each frame advances 0.02 seconds, which is how the frame
 * counts here turn into seconds.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Animations;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Jobs run through the real scripts on small objects built in the test.</summary>
public class ScriptTests
{
    /// <summary>
    /// The dreamer waits on EndWaveAEvent, and triggering EndWaveA1Event is expected to activate
    /// it. The group counter listens on EndWaveBEvent, which must stay silent after B4 alone and
    /// fire only once the dreamer's deactivation adds B3.
    /// </summary>
    [Fact]
    public void Job13_DreamerWaitingOnAnEventShowsWhenItFires_AndAGroupEventNeedsAllItsSubEvents()
    {
        World.Reset();
        SceneBuilder.Audio();
        new GameObject("EventManager", typeof(EventManager));
        int groupEvents = 0;
        EventManager.StartListening(Event.EndWaveBEvent, () => groupEvents++);

        GameObject dreamer = SceneBuilder.Root("DreamerB3");
        Light light = SceneBuilder.Child("Spot", dreamer, Vector3.zero).AddComponent<Light>();
        dreamer.AddComponent<Score>();
        dreamer.AddComponent<DreamerLanternInteractions>();
        // One wave with one spawn plus m_selfDeactivateOnLastWave lets the dreamer finish and
        // switch itself off within the 100 frames below.
        SceneBuilder.Add<Dreamer>(dreamer, "m_light", light, "m_waves", new[] { new Dreamer.Wave { Spawns = 1 } },
            "m_activateOnEvent", Event.EndWaveAEvent, "m_onDeactivateTriggerEvent", Event.EndWaveB3Event,
            "m_selfDeactivateOnLastWave", true, "m_onDeactivateAudioClips", new AudioClip[0]);
        dreamer.SetActive(true);

        World.Frames(10);
        Assert.False(dreamer.activeSelf);
        // While waiting, the dreamer sits inactive with its light at 0.5. Once it wakes, the light
        // must climb past 0.6 within 10 frames.
        Assert.Equal(0.5f, light.intensity);

        EventManager.TriggerEvent(Event.EndWaveB4Event);
        EventManager.TriggerEvent(Event.EndWaveA1Event);
        Assert.True(dreamer.activeSelf);
        World.Frames(10);
        Assert.True(light.intensity > 0.6f);
        Assert.Equal(0, groupEvents);

        World.Frames(100);
        Assert.False(dreamer.activeSelf);
        Assert.Equal(1, groupEvents);
    }

    /// <summary>
    /// The first clip uses a 0.2 s delay, so at 0.02 s per frame it calls back on the tenth frame
    /// and not the ninth. The second has no delay and calls back after its 0.5 s length, 25 frames
    /// after the start.
    /// </summary>
    [Fact]
    public void Job21_AudioCallsBackAfterTheDelayOrTheClip_AndKeptObjectsOutliveASceneLoad()
    {
        World.Reset();
        AudioUtility audio = SceneBuilder.Audio();
        var source = audio.gameObject.AddComponent<AudioSource>();
        var other = new GameObject("Other");
        var calls = new List<string>();

        World.Frames(1);
        audio.PlayClip(source, SceneBuilder.Clip("Clip", 0.5f), () => calls.Add("delay"), 0.2f);
        audio.PlayClip(audio.DefaultAudioSource, SceneBuilder.Clip("Clip", 0.5f), () => calls.Add("clip"));
        World.Frames(9);
        Assert.Empty(calls);
        World.Frames(1);
        Assert.Equal(new[] { "delay" }, calls);
        World.Frames(15);
        Assert.Equal(new[] { "delay", "clip" }, calls);

        SceneManager.LoadScene(Scenes.ControlsMenu);
        World.Frames(1);
        // The audio object must survive LoadScene while the plain "Other" object does not. Unity's
        // implicit bool turns false for a destroyed object.
        Assert.True(audio.gameObject);
        Assert.False(other);
    }

    /// <summary>
    /// At 10 units per second the projectile is at x 1.0 after 5 frames, still active. It passes
    /// the obstacle at x 1 on the sixth frame and is deactivated. The second run checks that
    /// SetObstacle rearms a reactivated projectile.
    /// </summary>
    [Fact]
    public void Job22_ObstacleRetiresAPassedProjectile_ClosestHitOnALayer_DealDamageNotifiesEvenUnhurt_ScoreResets()
    {
        World.Reset();
        var projectile = new GameObject("Projectile");
        projectile.AddComponent<Rigidbody>().velocity = new Vector3(10, 0, 0);
        projectile.AddComponent<ProjectileObstacle>().SetObstacle(new Vector3(1, 0, 0));
        World.Frames(5);
        Assert.True(projectile.activeSelf);
        World.Frames(1);
        Assert.False(projectile.activeSelf);
        projectile.transform.position = Vector3.zero;
        projectile.SetActive(true);
        projectile.GetComponent<ProjectileObstacle>().SetObstacle(new Vector3(1, 0, 0));
        World.Frames(6);
        Assert.False(projectile.activeSelf);

        foreach ((float x, int layer) in new[] { (6f, Layers.Wall), (3f, Layers.Wall), (1.5f, Layers.Enemy) })
            SceneBuilder.Box(SceneBuilder.Child("Box", new GameObject("Holder"), new Vector3(x, 0, 0), layer), new Vector3(1, 1, 1), false);
        // The wall box at x 3 has its near face at 2.5 and comes before the one at 6. The enemy
        // box at 1.5 is nearer but on another layer, so it is skipped.
        Assert.Equal(new Vector3(2.5f, 0, 0), RaycastUtility.ClosestHitPointWithLayer(Vector3.zero, Vector3.right, 10, Layers.Wall));
        // Nothing lies on the wall layer to the left, and a miss returns Vector3.zero.
        Assert.Equal(Vector3.zero, RaycastUtility.ClosestHitPointWithLayer(Vector3.zero, -Vector3.right, 10, Layers.Wall));

        var target = new GameObject("Target").AddComponent<Health>();
        target.IsVulnerable = true;
        Damage damage = World.Hit(20);
        damage.DealDamage(target);
        int dealt = 0;
        damage.m_onDamageDealtDelegate = () => dealt++;
        damage.DealDamage(target);
        target.IsVulnerable = false;
        damage.DealDamage(target);
        // The two vulnerable hits of 20 take 100 down to 60, and the invulnerable hit takes
        // nothing. The delegate is set after the first hit, yet it counts both later calls, the
        // unhurt one included.
        Assert.Equal(60, target.HealthPoints);
        Assert.Equal(2, dealt);

        var score = damage.gameObject.AddComponent<Score>();
        score.IncrementScorePoints(30);
        score.ResetScorePoints();
        Assert.Equal(0, score.ScorePoints);
    }

    /// <summary>
    /// The 50-point hit on 30 points clamps to 0, and a second hit on a dead target must not raise
    /// the death delegate again. Heal 250 caps at 100.
    /// </summary>
    [Fact]
    public void HealthClampsAtZeroAndMax_DiesOnce_AndIgnoresHitsWhileInvulnerable()
    {
        World.Reset();
        var health = new GameObject("Target").AddComponent<Health>();
        health.HealthPoints = 30;
        health.IsVulnerable = true;
        int deaths = 0;
        health.AddOnDeathDelegate(damage => deaths++);
        Damage hit = World.Hit(50);

        health.TakeDamage(hit);
        health.TakeDamage(hit);
        Assert.Equal(0, health.HealthPoints);
        Assert.Equal(1, deaths);
        health.Heal(250);
        Assert.Equal(100, health.HealthPoints);
        health.IsVulnerable = false;
        health.TakeDamage(hit);
        Assert.Equal(100, health.HealthPoints);
    }

    /// <summary>
    /// A pool of three hands back its first object on the fourth GetNext and moves it to the
    /// requested position.
    /// </summary>
    [Fact]
    public void ThePoolHandsOutItsObjectsInARing_AndTimeToLiveRestartsOnReset_OrDestroysWhenNotDeactivating()
    {
        World.Reset();
        GameObject item = SceneBuilder.Child("Item", SceneBuilder.Root("Prefabs"), Vector3.zero);
        GameObject pool = SceneBuilder.Root("Pool");
        var ring = SceneBuilder.Add<GameObjectsPool>(pool, "m_size", 3, "m_prototype", item, "m_container", pool);
        pool.SetActive(true);
        GameObject first = ring.GetNext(Vector3.zero, Quaternion.identity);
        ring.GetNext(Vector3.zero, Quaternion.identity);
        ring.GetNext(Vector3.zero, Quaternion.identity);
        Assert.Same(first, ring.GetNext(new Vector3(1, 2, 3), Quaternion.identity));
        Assert.Equal(new Vector3(1, 2, 3), first.transform.position);

        var timeToLive = SceneBuilder.Add<TimeToLive>(first, "m_timeToLive", 1f);
        timeToLive.Reset();
        // Forty frames are 0.8 s. Reset restarts the one-second count, so 80 frames in total still
        // leave the object active, while 50 frames after the reset reach 1.0 s and deactivate it.
        World.Frames(40);
        timeToLive.Reset();
        World.Frames(40);
        Assert.True(first.activeSelf);
        World.Frames(10);
        Assert.False(first.activeSelf);

        // With m_deactivate false, expiry destroys the pool object itself once 0.1 s has passed,
        // which 6 frames (0.12 s) exceed.
        SceneBuilder.Add<TimeToLive>(pool, "m_timeToLive", 0.1f, "m_deactivate", false).Reset();
        World.Frames(6);
        Assert.False(pool);
    }

    [Fact]
    public void TheWinMenuShowsTheTimeAsPaddedMinutesAndSeconds_AndNoScoreLineWithoutScores()
    {
        PersistentData.ScoresPoints = null;
        // 125.7 s is 2 minutes and 5 seconds, with the fraction dropped. 659 s is 10 minutes and
        // 59 seconds, and both fields are padded to two digits.
        foreach ((float time, string text) in new[] { (125.7f, "02:05"), (659f, "10:59") })
        {
            World.Reset();
            PersistentData.InGameTime = time;
            SceneBuilder.Build(Scenes.WinMenu);
            World.Frames(1);
            Assert.Equal(text, World.Find("GameTimerValue").GetComponent<TextMeshPro>().text);
            Assert.DoesNotContain(Object.FindObjectsOfType<TextMeshPro>(), t => t.name == "ScoreValue");
        }
    }

    [Fact]
    public void PositionLockKeepsYAndFreesOnlyTheUnlockedAxes()
    {
        World.Reset();
        GameObject camera = SceneBuilder.Root("Camera");
        var constraint = camera.AddComponent<PositionConstraint>();
        var positionLock = SceneBuilder.Add<PositionLock>(camera, "m_positionConstraint", constraint);
        // Each Lock removes its axis from the constraint's translation axes and each Unlock adds
        // it back, while Y is never touched.
        positionLock.LockX();
        Assert.Equal(Axis.Y | Axis.Z, constraint.translationAxis);
        positionLock.LockZ();
        Assert.Equal(Axis.Y, constraint.translationAxis);
        positionLock.UnlockX();
        Assert.Equal(Axis.Y | Axis.X, constraint.translationAxis);
        positionLock.UnlockZ();
        Assert.Equal(Axis.X | Axis.Y | Axis.Z, constraint.translationAxis);
    }

    [Fact]
    public void TheCoffeeFilterMeshIsAMirroredFootBodyAndSlopedHead_SharedWithItsCollider()
    {
        World.Reset();
        GameObject filter = SceneBuilder.Root("Filter");
        filter.AddComponent<MeshFilter>();
        filter.AddComponent<MeshCollider>();
        filter.AddComponent<CoffeeFilterGenerator>();
        filter.SetActive(true);
        Mesh mesh = filter.GetComponent<MeshFilter>().mesh;
        Vector3[] vertices = mesh.vertices;
        int[] triangles = mesh.triangles;

        Assert.Same(mesh, filter.GetComponent<MeshCollider>().sharedMesh);
        // The 32 vertices are two mirrored halves of 16, and the 78 indices are 26 triangles, 13
        // per half.
        Assert.Equal(32, vertices.Length);
        Assert.Equal(78, triangles.Length);
        Assert.Equal(3.6f, mesh.bounds.size.x, 3);
        // The head height is the sum of four steps, each 0.45 wide and rising at its slope's
        // tangent, added to a body height of 2.
        float rise = new[] { 35f, 22f, 12f, 3f }.Sum(slope => Mathf.Tan(slope * Mathf.Deg2Rad)) * 0.45f;
        Assert.Equal(2f + rise, mesh.bounds.size.y, 3);
        for (int i = 0; i < 16; i++)
            Assert.Equal(new Vector3(-vertices[i].x, vertices[i].y, 0), vertices[i + 16]);
        // Index 39 starts the mirrored half. Its first triangle copies the last triangle of the
        // first half, shifted by 16 with its winding reversed, since mirroring flips the face
        // direction.
        Assert.Equal(new[] { triangles[38] + 16, triangles[37] + 16, triangles[36] + 16 }, triangles.Skip(39).Take(3));
    }
}
