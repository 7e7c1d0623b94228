// Stand-in for Unity's UI package (UnityEngine.UI): graphics, images, texts, buttons, input fields and
// the scroll rect hold their state so that it can be read back; CrossFadeAlpha fades over game time
// and the scroll rect's inertia moves its content. Nothing is drawn and no pointer input arrives.
using System;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        private IEnumerator fade;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }

        public RectTransform rectTransform { get { return transform as RectTransform; } }

        public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }

        public CanvasRenderer canvasRenderer { get { return GetComponent<CanvasRenderer>(); } }

        public virtual void SetNativeSize() { }

        /// <summary>Fades the canvas renderer's alpha over duration seconds; at once when inactive.</summary>
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            if (fade != null) StopCoroutine(fade);
            if (duration <= 0 || !gameObject.activeInHierarchy)
            {
                canvasRenderer.SetAlpha(alpha);
                return;
            }
            fade = Fade(canvasRenderer.GetAlpha(), alpha, duration);
            StartCoroutine(fade);
        }

        /// <summary>Like Unity's tween, each step first counts the frame's time, the first one too.</summary>
        private IEnumerator Fade(float from, float to, float duration)
        {
            for (float t = 0; t < duration; )
            {
                t += Time.deltaTime;
                canvasRenderer.SetAlpha(Mathf.Lerp(from, to, t / duration));
                yield return null;
            }
            canvasRenderer.SetAlpha(to);
            fade = null;
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }

        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

        /// <summary>Sizes the rect to the sprite's own size.</summary>
        public override void SetNativeSize()
        {
            if (m_Sprite != null) rectTransform.sizeDelta = new Vector2(m_Sprite.rect.width, m_Sprite.rect.height);
        }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = "";

        public virtual string text { get { return m_Text; } set { m_Text = value; } }
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private Graphic m_TargetGraphic;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

        /// <summary>The graphic on the same object when none was set, as the editor sets it.</summary>
        public Graphic targetGraphic
        {
            get { return m_TargetGraphic != null ? m_TargetGraphic : GetComponent<Graphic>(); }
            set { m_TargetGraphic = value; }
        }

        public Image image { get { return targetGraphic as Image; } }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } }
    }

    /// <summary>Holds the text typed in; the host sets it as a player would.</summary>
    public class InputField : Selectable
    {
        [SerializeField] private string m_Text = "";

        public string text { get { return m_Text; } set { m_Text = value; } }
    }

    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        [SerializeField] private RectTransform m_Content;
        [SerializeField] private bool m_Horizontal = true;
        [SerializeField] private bool m_Vertical = true;
        [SerializeField] private float m_DecelerationRate = 0.135f;
        private Vector2 m_Velocity;
        private bool m_Dragging;
        private Vector2 m_PrevPosition;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }

        public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }

        public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }

        public float decelerationRate { get { return m_DecelerationRate; } set { m_DecelerationRate = value; } }

        public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            m_Dragging = true;
            m_Velocity = Vector2.zero;
            m_PrevPosition = m_Content.anchoredPosition;
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            m_Dragging = false;
        }

        /// <summary>
        /// While dragged, the velocity follows the content's movement; after release it decays by
        /// decelerationRate per second and carries the content along the scrollable axes.
        /// </summary>
        protected virtual void LateUpdate()
        {
            float deltaTime = Time.deltaTime;
            if (m_Content == null || deltaTime <= 0) return;
            Vector2 position = m_Content.anchoredPosition;
            if (m_Dragging)
            {
                m_Velocity = Vector2.Lerp(m_Velocity, (position - m_PrevPosition) / deltaTime, deltaTime * 10);
            }
            else if (m_Velocity != Vector2.zero)
            {
                for (int axis = 0; axis < 2; axis++)
                {
                    m_Velocity[axis] *= Mathf.Pow(m_DecelerationRate, deltaTime);
                    if (Mathf.Abs(m_Velocity[axis]) < 1) m_Velocity[axis] = 0;
                    if (axis == 0 ? m_Horizontal : m_Vertical) position[axis] += m_Velocity[axis] * deltaTime;
                }
                m_Content.anchoredPosition = position;
            }
            m_PrevPosition = m_Content.anchoredPosition;
        }
    }

    public abstract class LayoutGroup : UIBehaviour { }

    public class GridLayoutGroup : LayoutGroup { }
}
