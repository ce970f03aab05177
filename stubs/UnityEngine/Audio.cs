// Stand-in for the Unity engine: audio clips (blank, with a length) and sources that play them in game time.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; }

        /// <summary>Host's part: a blank clip.</summary>
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>Host's part: the names of the clips that started playing, in order.</summary>
        public static readonly List<string> Played = new List<string>();

        private float _startedAt = float.NegativeInfinity;
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;

        public bool isPlaying => clip != null && (loop ? _startedAt > float.NegativeInfinity : Engine.GameTime - _startedAt < clip.length);

        public void Play()
        {
            if (clip == null) return;
            _startedAt = Engine.GameTime;
            Played.Add(clip.name);
        }
    }
}
