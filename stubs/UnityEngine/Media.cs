// Stand-in for Unity's renderer, audio, video, particles and animation: nothing is drawn or played;
// each keeps the state it is given so the game's code runs and the state can be read.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Components hold plain fields or forward to one another, and playback is timed against
    /// Time.time with no progress of its own.
    /// </summary>
    public enum RenderTextureFormat
    {
        ARGB32,
        Depth,
        ARGBHalf
    }

    public class RenderTexture : Texture
    {
        public int width;
        public int height;

        /// <summary>
        /// Depth and format are dropped; Unity's RenderTexture keeps both as properties.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;
        public float fieldOfView = 60f;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.AllObjects())
                {
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && go.CompareTag("MainCamera") && cam.isActiveAndEnabled)
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// A plain perspective projection onto the screen; z is the depth in front of the camera.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float focal = Screen.height / 2f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            float z = Math.Abs(local.z) < 1e-6f ? 1e-6f : local.z;
            return new Vector3(Screen.width / 2f + local.x / z * focal, Screen.height / 2f + local.y / z * focal, local.z);
        }
    }

    public class Mesh : Object
    {
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;

        public Material material
        {
            get
            {
                // Gives back the shared material itself, made only when none is set, whereas
                // Unity's material getter clones the shared material for this renderer.
                if (sharedMaterial == null)
                {
                    sharedMaterial = new Material();
                }
                return sharedMaterial;
            }
            set { sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh = new Mesh();

        /// <summary>
        /// Gets the shared mesh itself; Unity's mesh getter makes a copy for this filter.
        /// </summary>
        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
    }

    public static class Graphics
    {
        internal static int s_InstancedDraws;

        public static void DrawMeshInstanced(Mesh mesh, int submeshIndex, Material material, Matrix4x4[] matrices)
        {
            // Draws nothing and only counts the call.
            s_InstancedDraws++;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        float m_Started = -1;

        public bool isPlaying
        {
            get { return m_Started >= 0 && (loop || clip == null || Time.time - m_Started < clip.length); }
        }

        public void Play() { m_Started = Time.time; }
        public void Stop() { m_Started = -1; }
    }

    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constant;

            public static implicit operator MinMaxCurve(float value) { return new MinMaxCurve { constant = value }; }
        }

        public struct MinMaxGradient
        {
            public Color color;

            public static implicit operator MinMaxGradient(Color value) { return new MinMaxGradient { color = value }; }
        }

        /// <summary>
        /// Forwards to its particle system, as Unity's module does.
        /// </summary>
        public struct MainModule
        {
            internal ParticleSystem m_System;

            public MinMaxCurve startLifetime { get { return m_System.startLifetime; } set { m_System.startLifetime = value.constant; } }
            public MinMaxGradient startColor { get { return m_System.startColor; } set { m_System.startColor = value.color; } }
            public bool loop { get { return m_System.loop; } set { m_System.loop = value; } }
        }

        public float startLifetime = 1f;
        public Color startColor = Color.white;
        public bool loop;

        public MainModule main { get { return new MainModule { m_System = this }; } }
    }

    public class AnimationState
    {
        public float length;
    }

    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> m_Clips = new Dictionary<string, AnimationState>();
        string m_Playing;
        float m_Started;

        /// <summary>
        /// The prefab's clip list, `Name:seconds` pieces split by ';' or ','.
        /// </summary>
        public string clips
        {
            set
            {
                foreach (string piece in value.Split(';', ','))
                {
                    string[] p = piece.Split(':');
                    m_Clips[p[0]] = new AnimationState { length = float.Parse(p[1], CultureInfo.InvariantCulture) };
                }
            }
        }

        public AnimationState this[string name] { get { AnimationState s; return m_Clips.TryGetValue(name, out s) ? s : null; } }

        public bool isPlaying { get { return m_Playing != null && Time.time - m_Started < m_Clips[m_Playing].length; } }

        internal string playing { get { return isPlaying ? m_Playing : null; } }

        public bool Play(string animation)
        {
            if (!m_Clips.ContainsKey(animation))
            {
                return false;
            }
            m_Playing = animation;
            m_Started = Time.time;
            return true;
        }

        public void Stop() { m_Playing = null; }
    }

    public class Animator : Behaviour
    {
        internal string m_State;

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            // Layer and normalizedTime are ignored; only the state name is kept.
            m_State = stateName;
        }
    }
}

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public string url;
        bool m_Playing;

        /// <summary>
        /// Stays true until Stop, whereas Unity's becomes false once a non-looping video reaches
        /// its end.
        /// </summary>
        public bool isPlaying { get { return m_Playing && isActiveAndEnabled; } }
        public void Play() { m_Playing = true; }
        public void Stop() { m_Playing = false; }
    }
}
