// Stand-in for the Unity engine's UI (uGUI) components: nothing is drawn; they keep their state (sprites, colours,
// texts, values) and raise their events as the engine does when the player clicks, toggles, drags or types.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public partial class Sprite : Object
    {
    }

    public partial class RectTransform : Transform
    {
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color color;
    }
}

namespace UnityEngine.UI
{
    public abstract partial class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        /// <summary>The alpha the last cross-fade ends on.</summary>
        public float crossFadeAlpha { get; private set; } = 1f;

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            crossFadeAlpha = alpha;
        }

        /// <summary>Fills the vertices the graphic draws with (nothing is drawn here).</summary>
        protected virtual void OnFillVBO(List<UIVertex> vbo)
        {
        }
    }

    public partial class Image : Graphic
    {
        public Sprite sprite;
        public Sprite overrideSprite;
        public float fillAmount = 1f;
    }

    public partial class RawImage : Graphic
    {
        public Texture texture;
    }

    public partial class Text : Graphic
    {
        public string text = "";
    }

    public struct SpriteState
    {
        public Sprite pressedSprite;
    }

    public partial class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public SpriteState spriteState;
    }

    /// <summary>A click reaches onClick only while the button is interactable.</summary>
    public partial class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        internal override void ResetForClone(GameObject go)
        {
            base.ResetForClone(go);
            // A clone keeps none of the listeners added to its original at run time.
            onClick = new ButtonClickedEvent();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable && isActiveAndEnabled) onClick.Invoke();
        }
    }

    public partial class ToggleGroup : MonoBehaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();
    }

    /// <summary>A click turns the toggle on, or off when it is not in a group; turning on turns its group's others off.</summary>
    public partial class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();
        private bool _isOn;
        private ToggleGroup _group;

        public ToggleGroup group
        {
            get { return _group; }
            set
            {
                if (_group != null) _group.toggles.Remove(this);
                _group = value;
                if (_group != null) _group.toggles.Add(this);
            }
        }

        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn == value) return;
                _isOn = value;
                if (value && _group != null)
                {
                    foreach (var other in _group.toggles.ToArray()) if (other != this) other.isOn = false;
                }
                onValueChanged.Invoke(value);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable && isActiveAndEnabled) isOn = _group == null ? !_isOn : true;
        }
    }

    /// <summary>onValueChanged is raised only when the value really changes.</summary>
    public partial class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue;
        public float maxValue = 1f;
        private float _value;

        public float value
        {
            get { return _value; }
            set
            {
                var clamped = Mathf.Clamp(value, minValue, maxValue);
                if (clamped == _value) return;
                _value = clamped;
                onValueChanged.Invoke(clamped);
            }
        }
    }

    public partial class InputField : Selectable
    {
        public string text = "";
    }
}
