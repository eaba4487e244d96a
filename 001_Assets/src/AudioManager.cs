/*
 * Creates itself on first access to Instance, on a new object kept across scene loads. The
 * name-based PlayEffect overloads reuse one audio source, so a new effect replaces the one already
 * playing. The clip-based overload instead gives each sound its own child AudioControl, which the
 * caller stops.
 */
using UnityEngine;

/// <summary>
/// Plays sound effects by clip name from Resources/Audio on one audio source of its own.
/// </summary>
public class AudioManager : MonoBehaviour
{
    private static AudioManager _instance;

    public static AudioManager Instance
    {
        get
        {
            // Unity's bool test also treats a destroyed instance as missing, so a fresh one is
            // built after destruction.
            if (!_instance)
            {
                GameObject go = new GameObject("AudioManager");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<AudioManager>();
            }
            return _instance;
        }
    }

    public void PlayEffect(string clipName, bool loop, float volume, float pitch)
    {
        AudioSource source = GetComponent<AudioSource>();
        if (source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
        }
        // A name not found under Resources/Audio leaves the clip null.
        source.clip = Resources.Load("Audio/" + clipName, typeof(AudioClip)) as AudioClip;
        source.loop = loop;
        source.volume = volume;
        source.Play();
    }

    public void PlayEffect(string clipName, bool loop)
    {
        PlayEffect(clipName, loop, 1f, 1f);
    }

    public AudioControl PlayEffect(AudioClip clip, float volume, bool loop)
    {
        GameObject go = new GameObject("AudioControl");
        go.transform.parent = transform;
        AudioControl control = go.AddComponent<AudioControl>();
        control.Play(clip, volume, loop);
        return control;
    }
}
