// Stand-in for the Unity engine: physics, rendering data, camera, particles, animator and UI.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        /// <summary>Axis-aligned boxes from position and lossy scale; rotation is not counted.</summary>
        internal bool Overlaps(BoxCollider other)
        {
            Vector3 a = transform.TransformPoint(center);
            Vector3 b = other.transform.TransformPoint(other.center);
            Vector3 ha = Vector3.Scale(transform.lossyScale, size) / 2;
            Vector3 hb = Vector3.Scale(other.transform.lossyScale, other.size) / 2;
            return Math.Abs(a.x - b.x) < Math.Abs(ha.x) + Math.Abs(hb.x)
                && Math.Abs(a.y - b.y) < Math.Abs(ha.y) + Math.Abs(hb.y)
                && Math.Abs(a.z - b.z) < Math.Abs(ha.z) + Math.Abs(hb.z);
        }
    }

    public enum ForceMode
    {
        Force = 0,
        Acceleration = 5,
        Impulse = 1,
        VelocityChange = 2,
    }

    public class Rigidbody : Component
    {
        public Vector3 angularVelocity { get; set; }
        public float maxAngularVelocity { get; set; } = 7;

        /// <summary>Acceleration and VelocityChange, in local axes; the spin is capped.</summary>
        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            // Unity accepts all four modes and applies Force and Impulse through the body's
            // inertia tensor, while this stub throws for those two.
            if (mode != ForceMode.Acceleration && mode != ForceMode.VelocityChange)
            {
                throw new NotSupportedException("the stand-in has no inertia tensor for " + mode);
            }
            Vector3 change = transform.rotation * torque * (mode == ForceMode.Acceleration ? Time.fixedDeltaTime : 1);
            Vector3 v = angularVelocity + change;
            // Only the stored value changes. Unlike Unity's physics step, nothing here turns the
            // transform by angularVelocity.
            angularVelocity = v.magnitude > maxAngularVelocity ? v.normalized * maxAngularVelocity : v;
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> _ids = new Dictionary<string, int>();

        public Shader(string name)
        {
            this.name = name;
        }

        /// <summary>A shader the host added as an asset under its name.</summary>
        public static Shader Find(string name) => Host.GetAsset(name) as Shader;

        public static int PropertyToID(string name)
        {
            lock (_ids)
            {
                int id;
                if (!_ids.TryGetValue(name, out id))
                {
                    id = _ids.Count + 1;
                    _ids[name] = id;
                }
                return id;
            }
        }
    }

    public class Material : Object
    {
        Dictionary<int, float> _floats = new Dictionary<int, float>();

        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            name = source.name;
            _floats = new Dictionary<int, float>(source._floats);
        }

        public void SetFloat(string name, float value) => SetFloat(Shader.PropertyToID(name), value);
        public void SetFloat(int nameID, float value) => _floats[nameID] = value;
        public float GetFloat(string name) => GetFloat(Shader.PropertyToID(name));

        public float GetFloat(int nameID)
        {
            float value;
            _floats.TryGetValue(nameID, out value);
            return value;
        }
    }

    public class Renderer : Component
    {
        Material _material;
        bool _own;

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get { return _material; }
            set { _material = value; _own = false; }
        }

        /// <summary>The renderer's own copy, made on first use.</summary>
        public Material material
        {
            get
            {
                if (!_own && _material != null)
                {
                    _material = new Material(_material) { name = _material.name + " (Instance)" };
                }
                _own = true;
                return _material;
            }
            set { _material = value; _own = true; }
        }

        internal override void OnCloned() => _own = false;
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    [Flags]
    public enum DepthTextureMode
    {
        None = 0,
        Depth = 1,
        DepthNormals = 2,
        MotionVectors = 4,
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60;
        public float nearClipPlane { get; set; } = 0.3f;
        public DepthTextureMode depthTextureMode { get; set; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Nothing is emitted and isPlaying is never cleared, whereas in Unity a system that does
        /// not loop stops on its own.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    /// <summary>Keeps its parameters; a trigger reads as a bool that is set.</summary>
    public class Animator : Behaviour
    {
        Dictionary<string, object> _parameters = new Dictionary<string, object>();

        public void SetInteger(string name, int value) => _parameters[name] = value;
        public void SetFloat(string name, float value) => _parameters[name] = value;
        public void SetBool(string name, bool value) => _parameters[name] = value;
        public void SetTrigger(string name) => _parameters[name] = true;
        public void ResetTrigger(string name) => _parameters[name] = false;
        public int GetInteger(string name) => _parameters.TryGetValue(name, out object v) ? (int)v : 0;
        public float GetFloat(string name) => _parameters.TryGetValue(name, out object v) ? (float)v : 0;
        public bool GetBool(string name) => _parameters.TryGetValue(name, out object v) && (bool)v;

        internal override void OnCloned() => _parameters = new Dictionary<string, object>(_parameters);
    }

    public class Texture : Object { }

    public class Sprite : Object { }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => _listeners.Add(call);
        public void RemoveAllListeners() => _listeners.Clear();

        public void Invoke()
        {
            foreach (UnityAction call in _listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        /// <summary>Runtime listeners stay with the original, as in Unity.</summary>
        internal override void OnCloned() => onClick = new ButtonClickedEvent();
    }
}
