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
}
