/*
 * Plays clips through a given AudioSource or through the shared DefaultAudioSource, and can run a
 * callback after the clip's length or after a custom delay. Awake stores the component in a static
 * field, so Instance is null until an AudioUtility has awoken, and it points to the last one to
 * awake if there are several. Callbacks run as coroutines on this component, so they depend on it
 * staying active.
 */
using System;
using System.Collections;

using UnityEngine;

class AudioUtility : MonoBehaviour
{
    private static AudioUtility m_instance;

    public static AudioUtility Instance => m_instance;

    [Header("Sources")]
    [SerializeField]
    public AudioSource MenuAudioSource;

    [SerializeField]
    public AudioSource AmbienceAudioSource;

    [SerializeField]
    public AudioSource EffectsAudioSource;

    [SerializeField]
    public AudioSource DefaultAudioSource;

    private void Awake()
    {
        m_instance = this;
    }

    public AudioClip PlayRandomClip(AudioSource source, AudioClip[] clips, System.Action callback = null, float customDelay = 0.0f)
    {
        // A missing or disabled source, or an empty array, plays nothing and returns null. A null
        // array is not checked, so reading its Length throws.
        if (source == null || !source.enabled || clips.Length == 0) {
            return null;
        }
        // The int overload of Random.Range excludes the upper bound, so it picks indices from 0 to
        // Length - 1.
        var clip = clips[UnityEngine.Random.Range(0, clips.Length)];
        PlayClip(source, clip, callback, customDelay);
        return clip;
    }

    public AudioClip PlayRandomClipStandalone(AudioClip[] clips, System.Action callback = null, float customDelay = -1f)
    {
        if (clips.Length == 0) {
            return null;
        }
        var clip = clips[UnityEngine.Random.Range(0, clips.Length)];
        PlayClipStandalone(clip, callback, customDelay);
        return clip;
    }

    public void PlayClip(AudioSource source, AudioClip clip, System.Action callback = null, float customDelay = -1f)
    {
        if (source == null || !source.enabled || clip == null) {
            return;
        }
        if (source.isPlaying) {
            source.Stop();
        }
        source.clip = clip;
        source.Play();
        if (callback != null) {
            // A negative customDelay means waiting clip.length seconds. For example, -1 with a 2.5
            // s clip calls back after 2.5 s, while 0.5 calls back after 0.5 s.
            StartCoroutine(CallbackAfterDelay(customDelay < 0f ? clip.length : customDelay, callback));
        }
    }

    public void PlayClipStandalone(AudioClip clip, System.Action callback = null, float customDelay = -1f)
    {
        if (DefaultAudioSource.isPlaying) {
            DefaultAudioSource.Stop();
        }
        DefaultAudioSource.clip = clip;
        DefaultAudioSource.Play();
        if (callback != null) {
            StartCoroutine(CallbackAfterDelay(customDelay < 0f ? clip.length : customDelay, callback));
        }
    }

    private IEnumerator CallbackAfterDelay(float delay, System.Action callback)
    {
        yield return new WaitForSeconds(delay);
        callback?.Invoke();
    }
}
