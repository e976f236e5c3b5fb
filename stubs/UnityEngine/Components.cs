// Stand-in for Unity's built-in components that mostly hold values (SpriteRenderer, Sprite,
// Canvas, AudioSource, ParticleSystem), the 2D circle collider that mouse input hits, and the
// Animator, whose states may have clips (a length, events sent by name, a next state) that the
// host gives, as the engine would load them from assets.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public int playCount { get; private set; }
        /// <summary>
        /// Here isPlaying stays true until Stop is called, while in Unity it turns false when a
        /// clip that does not loop ends. Unity's AudioSource has no playCount.
        /// </summary>
        public void Play() { isPlaying = true; playCount++; }
        public void Stop() { isPlaying = false; }
    }

    public class ParticleSystem : Component
    {
        Color startColor = Color.white;
        public MainModule main => new MainModule(this);

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public MinMaxGradient startColor
            {
                get { return new MinMaxGradient(system.startColor); }
                set { system.startColor = value.color; }
            }
        }

        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public abstract bool OverlapPoint(Vector2 point);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        public Vector2 offset;
        /// <summary>
        /// The offset here is scaled by the larger axis scale and is not rotated; in Unity it is in
        /// local space, so it follows the transform's rotation and each axis's own scale.
        /// </summary>
        public override bool OverlapPoint(Vector2 point)
        {
            var s = transform.lossyScale;
            float scale = Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            var centre = (Vector2)transform.position + offset * scale;
            return Vector2.Distance(centre, point) <= radius * scale;
        }
    }

    /// <summary>A clip of an Animator state: its length and the events it sends as it plays.</summary>
    public class AnimationClip
    {
        public float length;
        public string next;
        public List<(float time, string method)> events = new List<(float, string)>();
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(string state) { this.state = state; }
        /// <summary>
        /// Only the bare state name matches here; Unity also accepts the name with its layer in
        /// front.
        /// </summary>
        public bool IsName(string name) => state == name;
    }

    public class Animator : Behaviour, IEngineUpdate
    {
        public string defaultState = "";
        public Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        string current = "";
        float time;
        int fired, generation;
        bool playedWhileWaking;

        public void AddClip(string state, float length, string next, params (float time, string method)[] events)
        {
            var clip = new AnimationClip { length = length, next = next };
            clip.events.AddRange(events);
            clips[state] = clip;
        }

        public void Play(string state)
        {
            current = state;
            time = 0;
            fired = 0;
            generation++;
            // A Play from a parent's OnEnable, in the same activation as this animator, is kept.
            playedWhileWaking = !enableCalled && gameObject.activeInHierarchy;
        }

        public void Rebind() => Play(defaultState);
        /// <summary>
        /// The layer argument is ignored: this stub keeps one state per animator, while Unity keeps
        /// one for each layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo(current);
        internal override void OnEngineEnable() { if (playedWhileWaking) playedWhileWaking = false; else Rebind(); }

        void IEngineUpdate.EngineUpdate()
        {
            if (!clips.TryGetValue(current, out var clip)) return;
            time += Time.deltaTime;
            int gen = generation;
            while (fired < clip.events.Count && clip.events[fired].time <= time + 1e-4f)
            {
                var method = clip.events[fired++].method;
                gameObject.SendMessage(method, null, SendMessageOptions.DontRequireReceiver);
                if (gen != generation || destroyed) return;
            }
            if (time >= clip.length && clip.next != null) Play(clip.next);
        }
    }
}
