// Stand-in for the Unity engine, written for this project's scripts: colliders, bodies, rendering assets, animation and sound.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A box of the given size at its object's world position.</summary>
    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 size = Vector3.one;

        // Strict overlap: boxes whose faces only touch don't meet.
        internal bool Overlaps(Collider other)
        {
            var d = transform.position - other.transform.position;
            return Math.Abs(d.x) < (size.x + other.size.x) / 2 && Math.Abs(d.y) < (size.y + other.size.y) / 2 && Math.Abs(d.z) < (size.z + other.size.z) / 2;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Texture : Object { }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1, 1);

        internal Material Copy() => (Material)MemberwiseClone();
    }

    public class MeshRenderer : Component
    {
        Material shared;
        bool ownCopy;

        public Material sharedMaterial { get => shared; set => shared = value; }

        // The first read copies the material, so one renderer's changes don't reach another's.
        public Material material
        {
            get
            {
                if (!ownCopy && shared is not null) shared = shared.Copy();
                ownCopy = true;
                return shared;
            }
            set
            {
                shared = value;
                ownCopy = true;
            }
        }
    }

    public class Camera : Component { }

    public class Animator : Component
    {
        public string stateName { get; private set; }

        public void Play(string stateName) => this.stateName = stateName;
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    /// <summary>Plays for its clip's length in unscaled time; every Play reaches the host's output, the stand-in speaker.</summary>
    public class AudioSource : Component
    {
        float playedAt = float.NegativeInfinity;
        public AudioClip clip;
        public float volume = 1;

        public bool isPlaying => clip is not null && Engine.unscaledTime < playedAt + clip.length;

        public void Play()
        {
            playedAt = Engine.unscaledTime;
            Engine.Output.Add($"sound: {name} at volume {volume:0.##}");
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}
