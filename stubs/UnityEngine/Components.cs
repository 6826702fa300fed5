// Stand-in for Unity's Animator, AudioSource, AudioClip, Sprite, TextMesh, LineRenderer and ParticleSystem:
// state is kept, nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Parameters are kept; no clips play.</summary>
    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public IReadOnlyDictionary<string, object> Parameters => values;

        public void SetBool(string name, bool value) => values[name] = value;
        public bool GetBool(string name) => values.TryGetValue(name, out object v) && v is bool b && b;
        public void SetFloat(string name, float value) => values[name] = value;
        public float GetFloat(string name) => values.TryGetValue(name, out object v) && v is float f ? f : 0f;
        public void SetInteger(string name, int value) => values[name] = value;
        public int GetInteger(string name) => values.TryGetValue(name, out object v) && v is int i ? i : 0;
        public void SetTrigger(string name) => values[name] = true;
    }

    /// <summary>A blank placeholder for a sound; the host makes them with a name.</summary>
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    /// <summary>A blank placeholder for a picture; the host makes them with a name.</summary>
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool loop;
        [NonSerialized] bool playing;
        /// <summary>Play starts the clip over from its beginning.</summary>
        [NonSerialized] double startedAt;

        public void Play() { playing = clip != null; startedAt = Engine.time; }
        public void Pause() => playing = false;
        /// <summary>Heard once over the clip; nothing is kept.</summary>
        public void PlayOneShot(AudioClip oneShot) { }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    /// <summary>Nothing is drawn, so its points are not kept.</summary>
    public class LineRenderer : Component
    {
        public void SetPosition(int index, Vector3 position) { }
    }

    /// <summary>Alive for its duration after it is enabled or played.</summary>
    public class ParticleSystem : Component
    {
        public float duration = 1;
        [NonSerialized] double playedAt = double.NegativeInfinity;

        public void Play() => playedAt = Engine.time;
        public bool IsAlive(bool withChildren = true) => Engine.time < playedAt + duration;
        internal override void OnEngineEnable() => Play();
    }
}
