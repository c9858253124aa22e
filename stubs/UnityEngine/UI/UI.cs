// Stand-in for the Unity engine: UnityEngine.UI (state only: nothing is laid out or drawn).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Canvas : Behaviour { public float scaleFactor = 1f; }

    public class CanvasRenderer : Component
    {
        float alpha = 1f;
        public float GetAlpha() => alpha;
        public void SetAlpha(float a) => alpha = a;
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour
    {
        public static Material defaultGraphicMaterial { get; } = new Material(Shader.Find("UI/Default")) { name = "Default UI Material" };
        [SerializeField] Material m_Material;
        public Color color = Color.white;
        public Material material { get => m_Material != null ? m_Material : defaultGraphicMaterial; set => m_Material = value; }
        public RectTransform rectTransform => transform as RectTransform;
        public bool IsActive() => enabled && gameObject.activeInHierarchy;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        /// <summary>Sizes the rect to the sprite's pixel size.</summary>
        public void SetNativeSize()
        {
            if (sprite != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    /// <summary>
    /// This Button implements no pointer or submit handler, so nothing here invokes onClick. A
    /// Unity Button invokes it on a click or submit.
    /// </summary>
    public class Button : UIBehaviour
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public static class LayoutUtility
    {
        /// <summary>The widest of a Text (characters x fontSize / 2) and an Image's sprite on the object.</summary>
        public static float GetPreferredWidth(RectTransform rect)
        {
            float w = 0f;
            foreach (var t in rect.GetComponents<Text>()) w = Math.Max(w, (t.text ?? "").Length * t.fontSize * 0.5f);
            foreach (var i in rect.GetComponents<Image>()) if (i.sprite != null) w = Math.Max(w, i.sprite.rect.width);
            return w;
        }
    }
}
