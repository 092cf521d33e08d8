// Stand-in for the Unity engine (not Unity's code): audio sources, clips and the mixer. Nothing
// sounds; each keeps what is set and reports it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool mute, loop;
        float startedAt = -1f;
        /// <summary>True from Play until Stop, or until a clip that does not loop has played through.</summary>
        public bool isPlaying => startedAt >= 0f && (loop || clip == null || clip.length <= 0f || Time.unscaledTime - startedAt < clip.length);
        public void Play() => startedAt = Time.unscaledTime;
        public void Stop() => startedAt = -1f;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        /// <summary>The snapshot last transitioned to.</summary>
        public AudioMixerSnapshot currentSnapshot { get; internal set; }
        public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }

    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer { get; set; }
        public void TransitionTo(float timeToReach)
        {
            if (audioMixer != null) audioMixer.currentSnapshot = this;
        }
    }
}
