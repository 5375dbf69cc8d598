// Stand-in for Unity's rendering, physics, audio, animation, particle and input components and
// assets. Nothing is drawn, simulated or heard: each keeps the values set on it and does nothing
// else, as shared/DESIGN.md describes; only colliders that meet get their messages (Engine.Frame).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }

        /// <summary>Nothing is rendered, so shader properties have no effect.</summary>
        public void SetColor(string name, Color value)
        {
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
        }
    }

    public class TextAsset : Object
    {
        public string text { get; }

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            this.text = text;
        }
    }

    /// <summary>There is no clip data: a clip lasts no time.</summary>
    public class AnimationClip : Object
    {
        public float length => 0f;
    }

    public class AnimationState
    {
        public float speed { get; set; } = 1f;
        public float time { get; set; }
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        AnimationClip m_Clip;

        /// <summary>An Animation standing for scene content has a (blank) clip.</summary>
        public AnimationClip clip
        {
            get
            {
                if (m_Clip == null && gameObject.isPlaceholder)
                {
                    m_Clip = new AnimationClip { name = gameObject.name };
                }
                return m_Clip;
            }
            set { m_Clip = value; }
        }

        public AnimationState this[string name]
        {
            get
            {
                if (!states.TryGetValue(name, out AnimationState state))
                {
                    states[name] = state = new AnimationState();
                }
                return state;
            }
        }

        public bool Play(string animation)
        {
            this[animation].time = 0f;
            return true;
        }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; }

        internal AnimatorStateInfo(float normalizedTime)
        {
            this.normalizedTime = normalizedTime;
        }
    }

    /// <summary>
    /// Has no controller: every state lasts one second, so a state's normalized time is the seconds
    /// it has played (times speed) while the Animator is enabled.
    /// </summary>
    public class Animator : Behaviour
    {
        float stateTime;

        public float speed { get; set; } = 1f;

        void Update()
        {
            stateTime += Time.deltaTime * speed;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(stateTime);
        }

        public void Play(string stateName)
        {
            Play(stateName, -1, 0f);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            stateTime = normalizedTime;
        }

        public void Play(int stateNameHash)
        {
            Play(stateNameHash, -1, 0f);
        }

        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            stateTime = normalizedTime;
        }
    }

    public class AudioListener : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        /// <summary>The point of the collider's box nearest to position (a point at the transform for a plain Collider).</summary>
        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            Bounds(out Vector3 center, out Vector3 extents);
            return new Vector3(
                Mathf.Clamp(position.x, center.x - extents.x, center.x + extents.x),
                Mathf.Clamp(position.y, center.y - extents.y, center.y + extents.y),
                Mathf.Clamp(position.z, center.z - extents.z, center.z + extents.z));
        }

        /// <summary>The collider's box, unturned (a point at the transform for a plain Collider).</summary>
        internal void Bounds(out Vector3 center, out Vector3 extents)
        {
            center = transform.position;
            extents = Vector3.zero;
            if (this is BoxCollider box)
            {
                center = transform.TransformPoint(box.center);
                Vector3 scale = transform.localScale;
                extents = new Vector3(Mathf.Abs(box.size.x * scale.x), Mathf.Abs(box.size.y * scale.y), Mathf.Abs(box.size.z * scale.z)) / 2f;
            }
        }

        /// <summary>Whether the two boxes meet.</summary>
        internal bool Overlaps(Collider other)
        {
            Bounds(out Vector3 a, out Vector3 ea);
            other.Bounds(out Vector3 b, out Vector3 eb);
            return Mathf.Abs(a.x - b.x) <= ea.x + eb.x && Mathf.Abs(a.y - b.y) <= ea.y + eb.y && Mathf.Abs(a.z - b.z) <= ea.z + eb.z;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public struct ContactPoint
    {
        public Vector3 point { get; }

        public ContactPoint(Vector3 point)
        {
            this.point = point;
        }
    }

    /// <summary>What OnCollisionEnter gets: the other object, and one contact at the point of its box nearest to this one.</summary>
    public class Collision
    {
        public GameObject gameObject { get; }
        public ContactPoint[] contacts { get; }

        public Collision(GameObject gameObject, params ContactPoint[] contacts)
        {
            this.gameObject = gameObject;
            this.contacts = contacts;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        /// <summary>The camera of the object tagged "MainCamera", else any live camera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera camera = go.GetComponent<Camera>();
                    if (camera != null && camera.enabled)
                    {
                        return camera;
                    }
                }
                return (Camera)Object.FindObjectOfType(typeof(Camera));
            }
        }

        /// <summary>Nothing is projected: screen and world coordinates are the same.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    public class Canvas : Behaviour
    {
    }

    public class Renderer : Component
    {
        Material[] m_Materials;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }

        /// <summary>A renderer starts with one blank material.</summary>
        public Material[] materials
        {
            get
            {
                if (m_Materials == null)
                {
                    m_Materials = new[] { new Material { name = "Default-Material" } };
                }
                return m_Materials;
            }
            set { m_Materials = value; }
        }

        public Material sharedMaterial
        {
            get { return materials.Length > 0 ? materials[0] : null; }
            set
            {
                if (materials.Length > 0)
                {
                    materials[0] = value;
                }
                else
                {
                    materials = new[] { value };
                }
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];

        public int positionCount
        {
            get { return positions.Length; }
            set { System.Array.Resize(ref positions, value); }
        }

        /// <summary>Sets the first positionCount points from the array.</summary>
        public void SetPositions(Vector3[] positions)
        {
            System.Array.Copy(positions, this.positions, Mathf.Min(positions.Length, this.positions.Length));
        }

        /// <summary>Copies the points into the array and returns how many there are.</summary>
        public int GetPositions(Vector3[] positions)
        {
            System.Array.Copy(this.positions, positions, Mathf.Min(positions.Length, this.positions.Length));
            return this.positions.Length;
        }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
    }

    /// <summary>No particles are simulated: a system is alive from Play until Stop or Pause.</summary>
    public class ParticleSystem : Component
    {
        MinMaxCurve startSize = 1f;
        MinMaxCurve startSpeed = 5f;
        MinMaxCurve startLifetime = 5f;
        MinMaxCurve startRotationX;
        MinMaxCurve startRotationY;
        MinMaxCurve startSizeX = 1f;
        MinMaxCurve rateOverTime = 10f;

        public Color startColor { get; set; } = new Color(1f, 1f, 1f, 1f);
        public bool isPlaying { get; private set; }
        public bool isEmitting { get; private set; }

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);

        public bool IsAlive() => isPlaying;

        public void Play() => Play(true);

        public void Play(bool withChildren)
        {
            isPlaying = isEmitting = true;
        }

        public void Stop() => Stop(true);

        public void Stop(bool withChildren)
        {
            isPlaying = isEmitting = false;
        }

        public void Pause(bool withChildren)
        {
            isPlaying = isEmitting = false;
        }

        /// <summary>There are no particles to remove.</summary>
        public void Clear()
        {
        }

        /// <summary>A constant or a curve; the constant is constantMax, as in Unity.</summary>
        public struct MinMaxCurve
        {
            public float constantMin { get; set; }
            public float constantMax { get; set; }
            public float curveMultiplier { get; set; }

            public float constant
            {
                get { return constantMax; }
                set { constantMax = value; }
            }

            public MinMaxCurve(float constant)
            {
                constantMin = 0f;
                constantMax = constant;
                curveMultiplier = 1f;
            }

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        /// <summary>Reads and writes through to its particle system, as Unity's modules do; a multiplier is the constant of its curve.</summary>
        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public MinMaxCurve startSize
            {
                get { return system.startSize; }
                set { system.startSize = value; }
            }

            public MinMaxCurve startSpeed
            {
                get { return system.startSpeed; }
                set { system.startSpeed = value; }
            }

            public MinMaxCurve startRotationX
            {
                get { return system.startRotationX; }
                set { system.startRotationX = value; }
            }

            public float startSizeMultiplier
            {
                get { return system.startSize.constant; }
                set { system.startSize.constant = value; }
            }

            public float startSpeedMultiplier
            {
                get { return system.startSpeed.constant; }
                set { system.startSpeed.constant = value; }
            }

            public float startLifetimeMultiplier
            {
                get { return system.startLifetime.constant; }
                set { system.startLifetime.constant = value; }
            }

            public float startRotationYMultiplier
            {
                get { return system.startRotationY.constant; }
                set { system.startRotationY.constant = value; }
            }

            public float startSizeXMultiplier
            {
                get { return system.startSizeX.constant; }
                set { system.startSizeX.constant = value; }
            }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system)
            {
                this.system = system;
            }

            public MinMaxCurve rateOverTime
            {
                get { return system.rateOverTime; }
                set { system.rateOverTime = value; }
            }
        }
    }

    /// <summary>Immediate-mode GUI: nothing is drawn, and a slider keeps its value.</summary>
    public static class GUI
    {
        public static void Label(Rect position, string text)
        {
        }

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            return value;
        }
    }

    /// <summary>The pointer, as the host sets it between frames.</summary>
    public static class Input
    {
        static readonly bool[] held = new bool[3];
        static readonly int[] pressedFrame = new int[3];

        public static Vector3 mousePosition { get; set; }

        /// <summary>Host-facing: presses or releases a mouse button before the next frame.</summary>
        public static void SetMouseButton(int button, bool down)
        {
            if (down && !held[button])
            {
                pressedFrame[button] = Time.frameCount + 1;
            }
            held[button] = down;
        }

        public static bool GetMouseButton(int button) => held[button];

        /// <summary>True only during the frame in which the button went down.</summary>
        public static bool GetMouseButtonDown(int button) => held[button] && pressedFrame[button] == Time.frameCount;
    }

    public static class RectTransformUtility
    {
        /// <summary>Nothing is projected: a world point's screen point is its x and y.</summary>
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return worldPoint;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(screenPoint);
            return true;
        }
    }
}
