using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays named clips, each through an AudioSource of its own, so sounds overlap and can be asked
/// about by name.
/// </summary>
public class SoundManager : MonoBehaviour
{
    [SerializeField] private AudioClip[] _clips = new AudioClip[0];

    private readonly Dictionary<string, AudioSource> _sources = new Dictionary<string, AudioSource>();
    private readonly Dictionary<AudioSource, float> _delays = new Dictionary<AudioSource, float>();

    private void Awake()
    {
        foreach (var clip in _clips)
        {
            var source = gameObject.AddComponent<AudioSource>();
            source.clip = clip;
            _sources[clip.name] = source;
        }
    }

    private void Update()
    {
        // Delayed sounds start once their delay has run out.
        foreach (var source in new List<AudioSource>(_delays.Keys))
        {
            _delays[source] -= Time.deltaTime;
            if (_delays[source] > 0f) continue;
            _delays.Remove(source);
            source.Play();
        }
    }

    public void Play(string name, bool loop = false, float delay = 0f, float volume = 1f)
    {
        if (!_sources.TryGetValue(name, out var source)) return;
        source.loop = loop;
        source.volume = volume;
        if (delay > 0f) _delays[source] = delay;
        else source.Play();
    }

    public bool IsPlaying(string name)
    {
        return _sources.TryGetValue(name, out var source) && source.isPlaying;
    }
}
