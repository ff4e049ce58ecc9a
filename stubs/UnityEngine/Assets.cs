// Stand-in for the game engine (no engine here): assets and the components that show or play them.
// Art is blank and sound silent: each keeps only its state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        /// <summary>
        /// This stub drops the size, unlike Unity, whose Texture2D keeps its width and height.
        /// </summary>
        public Texture2D(int width, int height) { }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();

        public Material(string name) { this.name = name; }

        public Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
            foreach (var pair in source._floats) _floats[pair.Key] = pair.Value;
        }

        public Texture mainTexture { get; set; }

        public void SetFloat(string name, float value) { _floats[name] = value; }

        public float GetFloat(string name) { return _floats.TryGetValue(name, out float v) ? v : 0; }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Here the first Camera found counts as main, unlike Unity, which takes an enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main { get { return FindObjectOfType<Camera>(); } }
    }

    public class Renderer : Component
    {
        /// <summary>
        /// Here the getter returns the material as set, unlike Unity, which copies it for this
        /// renderer on first read.
        /// </summary>
        public Material material { get; set; }
    }

    public class ParticleSystem : Component
    {
        private float _duration = 1f;

        public MainModule main { get { return new MainModule(this); } }

        public struct MainModule
        {
            private readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system) { _system = system; }

            public float duration { get { return _system._duration; } set { _system._duration = value; } }
        }
    }

    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// The clip this stand-in plays on layer 0, set by the start.
        /// </summary>
        public AnimationClip clip;

        /// <summary>
        /// layerIndex is ignored in this stub, unlike Unity, which reads the given layer.
        /// </summary>
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            return clip == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = clip } };
        }
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        private bool _playing;
        private float _start;

        /// <summary>
        /// A sound that does not loop plays for its clip's length in game time.
        /// </summary>
        public bool isPlaying { get { return _playing && (loop || clip == null || Time.time - _start < clip.length); } }

        public void Play()
        {
            _playing = true;
            _start = Time.time;
        }

        public void Stop() { _playing = false; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }
}
