// Stands in for Unity's UI API (UnityEngine.UI, Canvas, EventSystems); it is not the engine.
// Nothing is drawn: graphics keep their state.
using System;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public sealed class Canvas : Behaviour
    {
        // A CanvasScaler beside it sets the scale (constant pixel size, its scaleFactor), as in Unity.
        public float scaleFactor
        {
            get { UI.CanvasScaler s = GetComponent<UI.CanvasScaler>(); return s != null && s.enabled ? s.scaleFactor : 1f; }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }

    /// <summary>
    /// This EventSystem has an empty body: unlike Unity's, it runs no input module and sends no
    /// pointer events of its own.
    /// </summary>
    public class EventSystem : MonoBehaviour { }

    public class PointerEventData
    {
        public enum InputButton { Left, Right, Middle }
        /// <summary>
        /// The eventSystem argument is ignored here, whereas Unity's PointerEventData keeps it in
        /// its base event data.
        /// </summary>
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

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public virtual Material material { get { return m_Material; } set { m_Material = value; } }
        public RectTransform rectTransform { get { return (RectTransform)transform; } }

        // Unity redraws a dirty graphic at the end of the frame; nothing is drawn here.
        public virtual void SetVerticesDirty() { }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public void SetNativeSize()
        {
            if (!(m_Sprite is null)) rectTransform.m_Size = m_Sprite.rect.size;
        }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        public int fontSize = 14;
        public TextAnchor alignment = TextAnchor.UpperLeft;

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }

        // Layout estimate: glyphs half the font size wide, lines fontSize high, wrapped at the rect's width.
        string[] Lines { get { return m_Text.Split('\n'); } }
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
                return lines * fontSize;
            }
        }
    }

    public class Slider : MonoBehaviour
    {
        /// <summary>
        /// Setting value here only stores the clamped number; Unity's Slider also invokes
        /// onValueChanged when the value changes, and this stub has no such event.
        /// </summary>
        [SerializeField] float m_Value;
        // Kept in the slider's default 0..1 range.
        public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
    }

    public class CanvasScaler : MonoBehaviour
    {
        public Vector2 referenceResolution = new Vector2(800, 600);
        public float scaleFactor = 1f;
    }
}
