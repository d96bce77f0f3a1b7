// Stand-in for Unity's rendering, animation and audio types that the game calls: Sprite, Shader,
// Material, Renderer (SpriteRenderer, TrailRenderer), ParticleSystem, Animator and
// AnimatorStateInfo, AnimationCurve and Keyframe, AudioSource and AudioClip, Gizmos, and Cursor
// with CursorLockMode. No renderer, animation system or mixer is rebuilt: nothing is drawn, moved
// by an animation or heard. Each type keeps the state the code (and the host) reads back.
// Members marked "stand-in only" are not in Unity; the host uses them to show what happened.

using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// A picture. There is no art here: the host makes blank placeholder sprites with
    /// <c>new Sprite { name = ... }</c> (Unity makes sprites from textures; there are none).
    /// </summary>
    public class Sprite : Object
    {
    }

    /// <summary>A shader, known by name only.</summary>
    public class Shader : Object
    {
        Shader(string name) { this.name = name; }

        /// <summary>The shader with this name. There are no shader files to look in, so every name is found.</summary>
        public static Shader Find(string name) => new Shader(name ?? throw new ArgumentNullException(nameof(name)));
    }

    /// <summary>A material: a shader with a colour and named float properties.</summary>
    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        /// <summary>The shader it was made with.</summary>
        public Shader shader { get; }

        /// <summary>The main colour (white for a new material).</summary>
        public Color color { get; set; } = Color.white;

        /// <summary>Stores a float property (e.g. "_FlashAmount"); GetFloat reads it back.</summary>
        public void SetFloat(string name, float value)
        {
            if (name is null) throw new ArgumentNullException(nameof(name));
            floats[name] = value;
        }

        /// <summary>The value last set for the property, or 0 if none was set.</summary>
        public float GetFloat(string name)
        {
            if (name is null) throw new ArgumentNullException(nameof(name));
            return floats.TryGetValue(name, out float value) ? value : 0f;
        }
    }

    /// <summary>
    /// Base of the components that draw. As in Unity it is a Component with its own
    /// <see cref="enabled"/> switch (no messages are sent when it changes).
    /// </summary>
    public class Renderer : Component
    {
        Material materialField;

        /// <summary>Whether it would be drawn. The host's screen lists only enabled renderers.</summary>
        public bool enabled { get; set; } = true;

        /// <summary>
        /// The material it draws with. The one assigned is kept and returned as it is (no
        /// per-renderer copy is made). A renderer that was never given one starts with a material
        /// on the "Sprites/Default" shader.
        /// </summary>
        public Material material
        {
            get => materialField ??= new Material(Shader.Find("Sprites/Default"));
            set => materialField = value;
        }

        /// <summary>
        /// The world-space box it covers. There is no art, so every renderer covers one world unit
        /// square, scaled by its transform and its parents' (rotation is not taken into account),
        /// centred on the transform's position, with no depth.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), 0f));
            }
        }
    }

    /// <summary>Draws a sprite. Keeps the sprite, its tint and whether it is mirrored.</summary>
    public class SpriteRenderer : Renderer
    {
        /// <summary>The sprite drawn; the host's screen lists objects that have one.</summary>
        public Sprite sprite { get; set; }

        /// <summary>The tint (white by default); alpha is opacity.</summary>
        public Color color { get; set; } = Color.white;

        /// <summary>Whether the sprite is mirrored left-right (the player and enemies face left).</summary>
        public bool flipX { get; set; }
    }

    /// <summary>Leaves a trail behind a moving object. Keeps whether it is laying one down.</summary>
    public class TrailRenderer : Renderer
    {
        /// <summary>Whether new trail is being laid (true for a new trail, as in Unity).</summary>
        public bool emitting { get; set; } = true;
    }

    /// <summary>
    /// A particle effect. No particles are made; the effect is alive for <see cref="duration"/>
    /// seconds of game time after it appears (it plays on its own when created, as effects in the
    /// game do), then <see cref="IsAlive"/> turns false, which is what SelfDestroy waits for.
    /// In Unity this is a plain Component; here it is a MonoBehaviour so that the frame loop's
    /// Update advances its clock (scaled time: it stands still while the game is paused).
    /// </summary>
    public class ParticleSystem : MonoBehaviour
    {
        [NonSerialized] float elapsed;

        /// <summary>
        /// How long the effect lasts, in seconds (emission and the particles' lifetime together).
        /// The host sets it on each effect prefab; 1 second by default.
        /// </summary>
        public float duration { get; set; } = 1f;

        /// <summary>True while the effect still has particles to show.</summary>
        public bool IsAlive() => elapsed < duration;

        void Update()
        {
            elapsed += Time.deltaTime;
        }
    }

    /// <summary>What an Animator reports about the state it is in.</summary>
    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(int fullPathHash) { this.fullPathHash = fullPathHash; }

        /// <summary>Hash of the state (0 until a state is played: there is no controller with a default state).</summary>
        public int fullPathHash { get; }
    }

    /// <summary>
    /// What the stand-in keeps of an animator controller: for a trigger name, the clip it plays as
    /// a list of animation events (a method name at a time in seconds). The clip named "" is the
    /// entry state, played when the animator starts. The host builds these as the editor would.
    /// </summary>
    public class RuntimeAnimatorController : Object
    {
        internal readonly Dictionary<int, (float time, string method)[]> clips = new Dictionary<int, (float, string)[]>();
        public RuntimeAnimatorController Clip(string trigger, params (float time, string method)[] events)
        {
            clips[trigger == "" ? 0 : Animator.StringToHash(trigger)] = events;
            return this;
        }
    }

    /// <summary>
    /// Draws nothing; keeps the state last played, and plays the controller's clips only to call their
    /// animation events on this object's scripts at their times (scaled time).
    /// </summary>
    public class Animator : MonoBehaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        [NonSerialized] int stateHash;
        [NonSerialized] (float time, string method)[] playing;
        [NonSerialized] float clipTime;
        [NonSerialized] int nextEvent;

        void Start() => PlayClip(0);

        void PlayClip(int id)
        {
            if (runtimeAnimatorController is null || !runtimeAnimatorController.clips.TryGetValue(id, out var clip)) return;
            playing = clip;
            clipTime = 0;
            nextEvent = 0;
        }

        void Update()
        {
            if (playing is null) return;
            clipTime += Time.deltaTime;
            var clip = playing;
            while (playing == clip && nextEvent < clip.Length && clip[nextEvent].time <= clipTime)
                Engine.SendToObject(gameObject, clip[nextEvent++].method, null);
            if (playing == clip && nextEvent >= clip.Length) playing = null;
        }

        /// <summary>
        /// A hash of a parameter or state name: the same name always gives the same number, in
        /// every run (32-bit FNV-1a over the name's UTF-16 code units).
        /// </summary>
        public static int StringToHash(string name)
        {
            unchecked
            {
                uint hash = 2166136261;
                foreach (char c in name ?? "")
                {
                    hash ^= (byte)c;
                    hash *= 16777619;
                    hash ^= (byte)(c >> 8);
                    hash *= 16777619;
                }
                return (int)hash;
            }
        }

        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetTrigger(int id)
        {
            PlayClip(id);
        }

        /// <summary>No parameter is read back: nothing blends here.</summary>
        public void SetFloat(string name, float value) { }

        /// <summary>
        /// Switches to the state with this hash (where in it to start does not matter here).
        /// There is one layer, so <paramref name="layer"/> (-1: any) does not matter.
        /// </summary>
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            stateHash = stateNameHash;
        }

        /// <summary>The state last played (one layer: the index does not matter).</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo(stateHash);
    }

    /// <summary>One point of an AnimationCurve: the value at a time.</summary>
    public struct Keyframe
    {
        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }

        public float time { get; set; }
        public float value { get; set; }
    }

    /// <summary>
    /// A value that changes over time, given by keys. Between two keys the value is interpolated
    /// in a straight line (Unity eases with tangents; there are none here). Before the first key
    /// it is the first key's value, after the last the last's; with no keys it is 0.
    /// The host builds the damage pop-up's curves with the constructor.
    /// </summary>
    public class AnimationCurve
    {
        readonly Keyframe[] keysField;

        /// <summary>Keeps a copy of the keys in time order (a stable sort: equal times stay in the order given).</summary>
        public AnimationCurve(params Keyframe[] keys)
        {
            keysField = (keys ?? Array.Empty<Keyframe>()).OrderBy(k => k.time).ToArray();
        }

        public float Evaluate(float time)
        {
            Keyframe[] k = keysField;
            if (k.Length == 0) return 0f;
            if (time <= k[0].time) return k[0].value;
            if (time >= k[k.Length - 1].time) return k[k.Length - 1].value;
            int i = 1;
            while (k[i].time < time) i++;
            Keyframe a = k[i - 1], b = k[i];
            float span = b.time - a.time;
            if (span <= 0f) return b.value;
            return a.value + (b.value - a.value) * ((time - a.time) / span);
        }
    }

    /// <summary>
    /// A sound. There is no audio here: the host makes blank placeholder clips with
    /// <c>new AudioClip { name = ... }</c>.
    /// </summary>
    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Plays sounds. Nothing is heard.
    /// </summary>
    public class AudioSource : Behaviour
    {
        /// <summary>Plays the clip once, over whatever is playing. A null clip plays nothing.</summary>
        public void PlayOneShot(AudioClip clip)
        {
            if (clip is null)
            {
                Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
                return;
            }
        }
    }

    /// <summary>
    /// Editor-only debug drawing in the scene view. There is no editor here, so the drawing calls
    /// do nothing (Unity does not draw them in a player either); the colour is kept.
    /// </summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawWireSphere(Vector3 center, float radius)
        {
            // No scene view to draw in.
        }

        public static void DrawRay(Vector3 from, Vector3 direction)
        {
            // No scene view to draw in.
        }
    }

    /// <summary>How the system pointer is held to the game window.</summary>
    public enum CursorLockMode
    {
        /// <summary>Free to move anywhere.</summary>
        None,
        /// <summary>Kept inside the game window.</summary>
        Confined,
    }

    /// <summary>
    /// The system pointer. There is no window here; the settings are kept (the game hides it and
    /// draws its own cursor image).
    /// </summary>
    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; } = CursorLockMode.None;
    }
}
