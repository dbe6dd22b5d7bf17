// Stand-in for UnityEngine.UI: the UI components as plain holders of what the code sets and reads
// (Text, Image, Button and its onClick, InputField, ScrollRect, the layout components, the canvas
// scaler...). Nothing is drawn; the host's `show` prints the texts.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, MiddleRight }

    [Serializable]
    public class RectOffset
    {
        public int top, bottom;
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public TextAnchor alignment;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor;
    }

    public class Selectable : Behaviour
    {
        public enum Transition { None, ColorTint }
        public bool interactable = true;
        public Transition transition = Transition.ColorTint;
        public ColorBlock colors = new ColorBlock { normalColor = Color.white };
        public virtual void Select() { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable) onClick.Invoke();
        }
    }

    // As in Unity, the field's Text child (its textComponent) shows the text typed.
    public class InputField : Selectable
    {
        string value = "";
        public string text
        {
            get { return value; }
            set { this.value = value ?? ""; foreach (Transform child in transform) if (child.name == "Text") child.GetComponent<Text>().text = this.value; }
        }
    }

    public class ScrollRect : Behaviour
    {
        public float decelerationRate = 0.135f;
    }

    public class CanvasScaler : Behaviour
    {
        public Vector2 referenceResolution = new Vector2(800, 600);
    }

    public class GraphicRaycaster : Behaviour { }

    public class LayoutElement : Behaviour
    {
        public float preferredHeight = -1;
    }

    public class VerticalLayoutGroup : Behaviour
    {
        public RectOffset padding = new RectOffset();
        public float spacing;
    }

    public class ContentSizeFitter : Behaviour { }

    public class Shadow : Behaviour { }

    public class Outline : Shadow { }
}
