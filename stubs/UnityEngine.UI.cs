// Stand-in for Unity's UI (UnityEngine.UI): texts, buttons and sliders hold their state; nothing is drawn.
using System;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
    }

    public struct ColorBlock
    {
        public Color normalColor;
        public Color highlightedColor;
        public Color pressedColor;
    }

    public class Button : Behaviour
    {
        public ColorBlock colors;

        /// <summary>
        /// What the scene's OnClick calls; the host presses it.
        /// </summary>
        public Action onClick;
    }

    public class Slider : Behaviour
    {
        float m_sngValue;

        /// <summary>
        /// Kept within 0..1.
        /// </summary>
        public float value
        {
            get { return m_sngValue; }
            set { m_sngValue = Mathf.Clamp(value, 0, 1); }
        }
    }
}
