// Stand-in for Unity's UI: Canvas, CanvasGroup, RectOffset and UnityEngine.UI's graphics, button, scroll rect and layout groups.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public static void ForceUpdateCanvases() { LayoutGroup.LayoutAll(); }
    }

    public class CanvasGroup : Behaviour
    {
        public bool interactable = true;
    }

    [System.Serializable]
    public class RectOffset
    {
        public int left, top, bottom;
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        Material m;
        public Material material { get => m ??= new Material(Shader.Find("UI/Default")); }
    }

    public class Image : Graphic
    {
        public enum Type { Simple }
        public Sprite sprite;
        public Type type;
        float fill = 1;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class ScrollRect : MonoBehaviour
    {
        public bool horizontal = true, vertical = true;
        public RectTransform content;
    }

    public class ContentSizeFitter : MonoBehaviour
    {
        /// <summary>
        /// Empty here, so nothing is resized; Unity's sizes the rect's width according to its
        /// horizontal fit setting.
        /// </summary>
        public void SetLayoutHorizontal() { }
    }

    public abstract class LayoutGroup : MonoBehaviour
    {
        static readonly List<LayoutGroup> enabledGroups = new List<LayoutGroup>();
        public RectOffset padding = new RectOffset();

        internal static void LayoutAll()
        {
            enabledGroups.RemoveAll(g => g == null);
            foreach (var g in enabledGroups.ToArray()) if (g.isActiveAndEnabled) g.Layout();
        }
        internal abstract void Layout();
        void OnEnable() { if (!enabledGroups.Contains(this)) enabledGroups.Add(this); Layout(); }
        void OnDisable() { enabledGroups.Remove(this); }
        void LateUpdate() { Layout(); }
        void OnTransformChildrenChanged() { Layout(); }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing;

        /// <summary>
        /// Only moves children, centring each one at edge plus half its sizeDelta from the left or
        /// top padding, with spacing between them; unlike Unity's, it never resizes children and
        /// ignores alignment and right or bottom padding.
        /// </summary>
        internal override void Layout()
        {
            bool row = this is HorizontalLayoutGroup;
            float edge = row ? padding.left : padding.top;
            for (int i = 0; i < transform.childCount; i++)
            {
                var child = transform.GetChild(i);
                var rt = child.GetComponent<RectTransform>();
                if (!child.gameObject.activeSelf || rt == null) continue;
                var p = rt.anchoredPosition;
                float size = row ? rt.sizeDelta.x : rt.sizeDelta.y;
                rt.anchoredPosition = row ? new Vector2(edge + size / 2, p.y) : new Vector2(p.x, -(edge + size / 2));
                edge += size + spacing;
            }
        }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
}
