// Stand-in for the Unity engine: renderers and materials, the animator, audio and render settings.
// Nothing is drawn or heard; each keeps the state that the scripts set and read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
        }

        internal Material()
        {
            name = "Default-Material";
        }
    }

    public class Renderer : Component
    {
        private Material ownMaterial;

        // This renderer's own copy, as Unity makes on first use.
        public Material material => ownMaterial ?? (ownMaterial = new Material());
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
        public void SetTrigger(string name) => parameters[name] = true;
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    // No device: a playing source only moves its time on.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;
        private float position;

        public bool isPlaying { get; private set; }

        public float time
        {
            get { return position; }
            set { position = clip == null ? 0f : Mathf.Clamp(value, 0f, clip.length); }
        }

        // Restarts a source that is playing; one that is not starts where its time stands.
        public void Play()
        {
            if (isPlaying)
            {
                position = 0f;
            }
            isPlaying = clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
            position = 0f;
        }

        internal override void SetLive(bool value)
        {
            if (!value)
            {
                Stop();
            }
            else if (playOnAwake)
            {
                Play();
            }
        }

        internal void Advance(float seconds)
        {
            if (!isPlaying || !live)
            {
                return;
            }
            position += seconds;
            if (position >= clip.length)
            {
                if (loop)
                {
                    position %= clip.length;
                }
                else
                {
                    Stop();
                }
            }
        }
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static float fogDensity;
    }
}
