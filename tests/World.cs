using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Small objects built in a test, on a fresh engine.</summary>
static class World
{
    public static void Reset()
    {
        EngineLoop.Reset();
        Player.Instances.Clear();
        Dreamer.Instances.Clear();
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            EngineLoop.Frame();
    }

    /// <summary>Sets a serialized field, private ones too, as Unity's deserialisation would.</summary>
    public static void Set(object target, string field, object value)
    {
        for (System.Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo info = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (info != null)
            {
                info.SetValue(target, value);
                return;
            }
        }
        throw new System.MissingFieldException(target.GetType().Name, field);
    }

    public static AudioClip Clip(float seconds) => AudioClip.Create("clip", (int)(seconds * 1000), 1, 1000, false);

    public static AudioUtility Audio()
    {
        var audio = new GameObject("AudioUtility");
        audio.SetActive(false);
        var utility = audio.AddComponent<AudioUtility>();
        utility.DefaultAudioSource = audio.AddComponent<AudioSource>();
        audio.AddComponent<DontDestroyOnLoad>();
        audio.SetActive(true);
        return utility;
    }
}
