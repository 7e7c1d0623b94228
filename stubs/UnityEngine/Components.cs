// Stand-in for the Unity engine's built-in components that the game only sets or triggers. They
// hold their state so that it can be read back (an animator's state and triggers, a camera, a
// canvas group's alpha); nothing is animated, rendered or played.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private string state = "";
        private readonly HashSet<string> triggers = new HashSet<string>();

        public float speed { get; set; } = 1f;

        internal static int StringToHash(string name)
        {
            int hash = 17;
            foreach (char c in name) hash = hash * 31 + c;
            return hash;
        }

        public void Play(string stateName) { state = stateName; }

        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            if (stateNameHash != StringToHash(state)) state = "#" + stateNameHash;
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration) { state = stateName; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(state); }

        public void SetTrigger(string name) { triggers.Add(name); }

        /// <summary>For a trigger: whether it was set.</summary>
        public bool GetBool(string name) { return triggers.Contains(name); }
    }

    public struct AnimatorStateInfo
    {
        private readonly string name;

        internal AnimatorStateInfo(string name) { this.name = name; }

        public int shortNameHash { get { return Animator.StringToHash(name); } }

        public bool IsName(string name) { return this.name == name; }
    }

    public sealed class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }

        public bool Play()
        {
            isPlaying = true;
            return true;
        }
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] private float m_Volume = 1f;

        public float volume { get { return m_Volume; } set { m_Volume = value; } }

        public AudioClip clip { get; set; }

        public bool loop { get; set; }

        /// <summary>Nothing is heard: the source only remembers that it plays its clip.</summary>
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = clip != null; }

        public void Stop() { isPlaying = false; }
    }

    public sealed class ParticleSystem : Component
    {
        [SerializeField] private int m_RowIndex;

        public TextureSheetAnimationModule textureSheetAnimation { get { return new TextureSheetAnimationModule(this); } }

        /// <summary>A view of the system: setting a value on it sets it on the system.</summary>
        public struct TextureSheetAnimationModule
        {
            private readonly ParticleSystem system;

            internal TextureSheetAnimationModule(ParticleSystem system) { this.system = system; }

            public int rowIndex { get { return system.m_RowIndex; } set { system.m_RowIndex = value; } }
        }
    }

    public class Renderer : Component { }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] private Color m_Color = Color.white;

        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;

        public float alpha { get { return m_Alpha; } set { m_Alpha = value; } }
    }

    /// <summary>The alpha that Graphic.CrossFadeAlpha fades.</summary>
    public sealed class CanvasRenderer : Component
    {
        private float alpha = 1f;

        public float GetAlpha() { return alpha; }

        public void SetAlpha(float alpha) { this.alpha = alpha; }
    }

    public sealed class Canvas : Behaviour
    {
        [SerializeField] private float m_ReferencePixelsPerUnit = 100f;

        public float referencePixelsPerUnit { get { return m_ReferencePixelsPerUnit; } set { m_ReferencePixelsPerUnit = value; } }
    }

    public sealed class Camera : Behaviour
    {
        /// <summary>The first enabled camera on an active object.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.SceneObjects())
                {
                    var camera = go.activeInHierarchy ? go.GetComponent<Camera>() : null;
                    if (camera != null && camera.enabled) return camera;
                }
                return null;
            }
        }

        public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }
    }
}
