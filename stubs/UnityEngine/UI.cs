// Stands in for Unity's UI API (UnityEngine.UI, Canvas, UnityEvent, EventSystems); it is not the engine.
// Nothing is drawn: graphics keep their state and rebuild their quad at the end of a frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }

    public sealed class Canvas : Behaviour
    {
        float m_ScaleFactor = 1f;
        // With a CanvasScaler the scale follows the screen size, as the scaler sets it in Unity.
        public float scaleFactor
        {
            get { UI.CanvasScaler s = GetComponent<UI.CanvasScaler>(); return s != null && s.enabled ? s.ScaleFor() : m_ScaleFactor; }
            set { m_ScaleFactor = value; }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in calls.ToArray()) c(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

    public class EventSystem : MonoBehaviour { }

    public class PointerEventData
    {
        public enum InputButton { Left, Right, Middle }
        public PointerEventData(EventSystem eventSystem) { }
        public InputButton button { get; set; }
        public Vector2 position { get; set; }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] Material m_Material;
        [NonSerialized] internal UIVertex[] mesh = new UIVertex[0];

        public virtual Color color { get { return m_Color; } set { m_Color = value; SetVerticesDirty(); } }
        public virtual Material material { get { return m_Material; } set { m_Material = value; SetVerticesDirty(); } }
        public RectTransform rectTransform { get { return (RectTransform)transform; } }

        public virtual void SetVerticesDirty() { if (!EngineHost.dirtyGraphics.Contains(this)) EngineHost.dirtyGraphics.Add(this); }

        // Unity redraws a dirty graphic at the end of the frame; here its mesh is the rect's quad in its colour.
        internal void Rebuild()
        {
            Rect r = rectTransform.rect;
            mesh = new[] { new Vector2(r.xMin, r.yMin), new Vector2(r.xMin, r.yMax), new Vector2(r.xMax, r.yMax), new Vector2(r.xMax, r.yMin) }
                .Select(p => new UIVertex { position = p, color = color }).ToArray();
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; SetVerticesDirty(); } }
        public void SetNativeSize()
        {
            if (m_Sprite is null) return;
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = m_Sprite.rect.size;
        }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        public int fontSize = 14;
        public TextAnchor alignment = TextAnchor.UpperLeft;
        public float lineSpacing = 1f;
        public bool supportRichText = true;

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; SetVerticesDirty(); } }

        // Layout estimate: glyphs half the font size wide, lines fontSize * lineSpacing high, wrapped at the rect's width.
        string[] Lines { get { return (supportRichText ? Regex.Replace(m_Text, "<[^>]+>", "") : m_Text).Split('\n'); } }
        float CharWidth { get { return fontSize * 0.5f; } }
        public float preferredWidth { get { return m_Text.Length == 0 ? 0f : Lines.Max(l => l.Length) * CharWidth; } }
        public float preferredHeight
        {
            get
            {
                if (m_Text.Length == 0) return 0f;
                int perLine = Math.Max(1, (int)(rectTransform.rect.width / CharWidth)), lines = 0;
                foreach (string line in Lines)
                {
                    int used = 0;
                    lines++;
                    foreach (string word in line.Split(' '))
                    {
                        int need = used == 0 ? word.Length : used + 1 + word.Length;
                        if (need <= perLine || used == 0) used = need;
                        else { lines++; used = word.Length; }
                        for (; used > perLine; used -= perLine) lines++;
                    }
                }
                return lines * fontSize * lineSpacing;
            }
        }
    }

    public class Slider : MonoBehaviour
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        [SerializeField] float m_MinValue, m_MaxValue = 1f, m_Value;
        public SliderEvent onValueChanged = new SliderEvent();

        public float minValue { get { return m_MinValue; } set { m_MinValue = value; this.value = m_Value; } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; this.value = m_Value; } }
        // Clamped to the range; listeners hear of real changes only.
        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp(value, m_MinValue, m_MaxValue);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class CanvasScaler : MonoBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize }
        public ScaleMode uiScaleMode = ScaleMode.ConstantPixelSize;
        public Vector2 referenceResolution = new Vector2(800, 600);
        public float matchWidthOrHeight;
        public float scaleFactor = 1f;

        // Unity's "match width or height" blend, done in log space.
        internal float ScaleFor()
        {
            if (uiScaleMode != ScaleMode.ScaleWithScreenSize) return scaleFactor;
            double w = Math.Log(Screen.width / referenceResolution.x, 2), h = Math.Log(Screen.height / referenceResolution.y, 2);
            return (float)Math.Pow(2, w + (h - w) * Mathf.Clamp01(matchWidthOrHeight));
        }
    }
}
