// Stand-in of the Unity engine: renderers, materials, animators, audio, particles and assets. Art and
// sound are blank: there is no screen or sound device here.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material
    {
        public Color color = Color.white;
        internal Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetColor(string propertyName, Color value) => colors[propertyName] = value;
    }

    public class Renderer : Component
    {
        public Material material = new Material();

        internal override Component CloneFor(GameObject owner)
        {
            Renderer copy = (Renderer)base.CloneFor(owner);
            copy.material = new Material { color = material.color, colors = new Dictionary<string, Color>(material.colors) };
            return copy;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    /// <summary>Remembers the last state it was asked to play.</summary>
    public class Animator : Behaviour
    {
        public string state;

        public void Play(string stateName) => state = stateName;
    }

    public class AudioSource : Behaviour
    {
        public bool playOnAwake = true;

        public bool isPlaying { get; private set; }

        void Awake() => isPlaying = playOnAwake;

        public void Play() => isPlaying = true;

        public void Pause() => isPlaying = false;

        /// <summary>
        /// Does nothing in this stub, while Unity plays the clip at that position through a
        /// temporary AudioSource.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
        }
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Texture2D : Object
    {
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }

        public override string ToString() => text;
    }
}
