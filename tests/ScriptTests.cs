using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Jobs run through the real scripts on small objects built in the test.</summary>
public class ScriptTests
{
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
        SceneBuilder.Add<Dreamer>(dreamer, "m_light", light, "m_waves", new[] { new Dreamer.Wave { Spawns = 1 } },
            "m_activateOnEvent", Event.EndWaveAEvent, "m_onDeactivateTriggerEvent", Event.EndWaveB3Event,
            "m_selfDeactivateOnLastWave", true, "m_onDeactivateAudioClips", new AudioClip[0]);
        dreamer.SetActive(true);

        World.Frames(10);
        Assert.False(dreamer.activeSelf);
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
        Assert.True(audio.gameObject);
        Assert.False(other);
    }

    [Fact]
    public void Job7_AShotPassesAnUnlitNightmare_AndKnocksALitOneBack3UnitsBeforeItsDamageLands()
    {
        World.MainScene();
        Transform lantern = Lantern.Instance.transform;
        GameObject prefab = World.Find("Nightmare");
        lantern.position = new Vector3(-10, 0.25f, -10);
        GameObject unlit = Object.Instantiate(prefab, new Vector3(3, 0, 3), Quaternion.identity);
        World.Play("press Fire2", "frames 10", "release Fire2");
        Assert.Equal(100, unlit.GetComponent<Health>().HealthPoints);
        Assert.True(((Projectile)Object.FindObjectOfType(typeof(Projectile))).transform.position.z > 4);

        Object.Destroy(unlit);
        lantern.position = new Vector3(3, 0.25f, -1);
        Health lit = Object.Instantiate(prefab, new Vector3(3, 0, 2), Quaternion.identity).GetComponent<Health>();
        World.Play("frames 1", "press Fire2", "frames 1", "release Fire2");
        Vector3 before = lit.transform.position;
        for (int i = 0; i < 20 && !lit.GetComponentInChildren<SpectralEssence>(); i++)
        {
            before = lit.transform.position;
            World.Frames(1);
        }
        World.Frames(3);
        Assert.Equal(3f, Vector3.Distance(before, lit.transform.position), 2);
        Assert.Equal(100, lit.HealthPoints);
        World.Frames(1);
        Assert.Equal(50, lit.HealthPoints);
    }

    [Fact]
    public void Job9_ActionGrabsTheLanternOntoTheHold_AndDropsItOneUnitToItsLeft()
    {
        World.MainScene();
        GameObject player = World.Find("Player2");
        player.transform.position = new Vector3(1, 0, -1);
        Lantern lantern = Lantern.Instance;
        Light spot = World.Find("SpotLight0").GetComponent<Light>();

        World.Play("press Action2", "frames 2");
        Assert.True(player.GetComponent<Animator>().GetBool("IsBusy"));
        Assert.Equal(player.transform.Find("LanternHold").position, lantern.transform.position);
        Assert.False(spot.enabled);
        Assert.NotNull(player.transform.Find("BackHold").Find("Crossbow"));

        World.Play("frames 30", "press Action2", "frames 2");
        Assert.Equal(new Vector3(0, 0.25f, -1), lantern.transform.position);
        Assert.True(spot.enabled);
        Assert.False(lantern.IsBeingCarried);
    }

    [Fact]
    public void Job11_ANightmareWalksToTheLanternOnTheGround_HitsItOnce_AndIsGone()
    {
        World.MainScene();
        GameObject nightmare = Object.Instantiate(World.Find("Nightmare"), new Vector3(0, 0, 3), Quaternion.identity);

        World.Frames(100);
        Assert.Equal(80, Lantern.Instance.GetComponent<Health>().HealthPoints);
        Assert.False(nightmare);
    }
}
