// Stand-in for the Unity engine: animator, audio, sprites, particles and the camera. Nothing is drawn
// or played; each keeps the state that the scripts set and read.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { bool value; return bools.TryGetValue(name, out value) && value; }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        public bool isPlaying { get; private set; }
        float level = 1;
        public float volume { get { return level; } set { level = Mathf.Clamp(value, 0, 1); } }
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
    }

    public class Sprite : Object
    {
        public Bounds bounds;
        /// <summary>
        /// Unity has no public Sprite constructor and makes sprites with Sprite.Create; here a name
        /// and a size give bounds centred on the origin.
        /// </summary>
        public Sprite(string name, Vector2 size) {
            this.name = name;
            bounds = new Bounds(new Vector3(0, 0, 0), size);
        }
    }

    public class Renderer : Component
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Bounds bounds {
            get { return new Bounds(transform.position + sprite.bounds.center, sprite.bounds.size); }
        }
    }

    public class ParticleSystem : Component
    {
        bool emitting = true;
        public EmissionModule emission { get { return new EmissionModule { system = this }; } }

        // Like the engine's, a copy of the module still works on its particle system.
        public struct EmissionModule
        {
            internal ParticleSystem system;
            public bool enabled { get { return system.emitting; } set { system.emitting = value; } }
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main {
            get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }
    }
}
