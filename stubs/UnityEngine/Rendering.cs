// Stand-in for the engine: renderers, materials, sprites, the camera, particle systems and the
// animator, written from what the scripts in src/ use. Nothing is drawn; what is set is kept.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material ownMaterial;
        bool seen;

        public int sortingOrder { get; set; }

        /// <summary>This renderer's own material, made on first use.</summary>
        public Material material
        {
            get
            {
                if ((object)ownMaterial == null) ownMaterial = new Material();
                return ownMaterial;
            }
            set { ownMaterial = value; }
        }

        /// <summary>A box at the object's position, as large as its world scale.</summary>
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);

        /// <summary>Sends OnBecameInvisible once each time a seen renderer leaves the view.</summary>
        internal override void OnFrame()
        {
            Camera cam = Camera.main;
            if ((object)cam == null) return;
            if (cam.Sees(bounds))
                seen = true;
            else if (seen)
            {
                seen = false;
                gameObject.SendMessage("OnBecameInvisible");
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer { }

    public class Material : Object
    {
        public Vector2 mainTextureOffset { get; set; }
    }

    public class Sprite : Object { }

    public class Camera : Behaviour
    {
        static Camera cached;

        public float orthographicSize { get; set; } = 5f;

        /// <summary>The first active camera of the loaded scene tagged MainCamera, or null.</summary>
        public static Camera main
        {
            get
            {
                if (cached != null && cached.gameObject.activeInHierarchy && cached.gameObject.tag == "MainCamera")
                    return cached;
                cached = null;
                foreach (Camera cam in Engine.Components<Camera>())
                {
                    if (cam.gameObject.tag == "MainCamera")
                    {
                        cached = cam;
                        break;
                    }
                }
                return cached;
            }
        }

        /// <summary>The view is the camera position +- (orthographicSize * 16 / 9, orthographicSize).</summary>
        internal bool Sees(Bounds b)
        {
            Vector3 p = transform.position;
            float halfW = orthographicSize * 16f / 9f, halfH = orthographicSize;
            Vector3 min = b.min, max = b.max;
            return max.x >= p.x - halfW && min.x <= p.x + halfW && max.y >= p.y - halfH && min.y <= p.y + halfH;
        }
    }

    public class ParticleSystem : Component
    {
        bool emitting = true;

        public bool enableEmission
        {
            get { return emitting; }
            set { emitting = value; }
        }

        public EmissionModule emission => new EmissionModule(this);

        /// <summary>A handle on the owning system: its enabled flag is the system's enableEmission.</summary>
        public struct EmissionModule
        {
            readonly ParticleSystem owner;

            internal EmissionModule(ParticleSystem owner) { this.owner = owner; }

            public bool enabled
            {
                get { return owner.emitting; }
                set { owner.emitting = value; }
            }
        }
    }

    public enum AnimatorUpdateMode { Normal, UnscaledTime }

    /// <summary>
    /// Keeps the current state and how long it has played. The host fills an event table, state ->
    /// (seconds, method), as the clips would; each event is sent once per play of its state. A
    /// state may also have an exit, state -> (seconds, next state), as the controller's exit
    /// transitions would: once it has played that long the next state starts.
    /// </summary>
    public class Animator : Behaviour
    {
        Dictionary<string, List<KeyValuePair<float, string>>> events =
            new Dictionary<string, List<KeyValuePair<float, string>>>();
        Dictionary<string, KeyValuePair<float, string>> exits = new Dictionary<string, KeyValuePair<float, string>>();
        ulong sent;   // bit i: event i of the current state was sent in this play

        public string currentState { get; private set; }
        public float stateTime { get; private set; }
        public AnimatorUpdateMode updateMode { get; set; }

        public void AddEvent(string state, float seconds, string method)
        {
            if (!events.TryGetValue(state, out List<KeyValuePair<float, string>> list))
                events[state] = list = new List<KeyValuePair<float, string>>();
            var entry = new KeyValuePair<float, string>(seconds, method);
            if (!list.Contains(entry) && list.Count < 64) list.Add(entry);
        }

        public void AddExit(string state, float seconds, string next)
        {
            exits[state] = new KeyValuePair<float, string>(seconds, next);
        }

        /// <summary>Starts the state; the state already playing goes on undisturbed.</summary>
        public void Play(string stateName)
        {
            if (stateName == currentState) return;
            currentState = stateName;
            stateTime = 0f;
            sent = 0;
        }

        internal override void OnFrame()
        {
            if (!enabled || currentState == null) return;
            stateTime += updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
            string state = currentState;
            if (events.TryGetValue(state, out List<KeyValuePair<float, string>> list))
            {
                for (int i = 0; i < list.Count && state == currentState; i++)
                {
                    ulong bit = 1UL << i;
                    if ((sent & bit) != 0 || stateTime < list[i].Key) continue;
                    sent |= bit;
                    gameObject.SendMessage(list[i].Value);
                }
            }
            if (state == currentState && exits.TryGetValue(state, out KeyValuePair<float, string> exit) && stateTime >= exit.Key)
                Play(exit.Value);
        }
    }
}
