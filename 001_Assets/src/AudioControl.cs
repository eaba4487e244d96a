using UnityEngine;

/// <summary>
/// One playing sound effect on an audio source of its own; Stop ends it and removes it.
/// </summary>
public class AudioControl : MonoBehaviour
{
    private AudioSource _source;

    public void Play(AudioClip clip, float volume, bool loop)
    {
        _source = gameObject.AddComponent<AudioSource>();
        _source.clip = clip;
        _source.volume = volume;
        _source.loop = loop;
        _source.Play();
    }

    public void Stop()
    {
        _source.Stop();
        Destroy(gameObject);
    }
}
