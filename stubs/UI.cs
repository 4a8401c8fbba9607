// Stand-in for Unity's UI package (UnityEngine.UI), written for these scripts: controls keep their state; layout is rendering and does nothing.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : MonoBehaviour
    {
        float _value;

        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        /// <summary>A change raises onValueChanged, as a dragged slider does.</summary>
        public float value
        {
            get => _value;
            set
            {
                if (_value == value) return;
                _value = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        public float verticalNormalizedPosition;
    }

    public class RectTransform : Component { }

    public class Canvas : Behaviour
    {
        public static void ForceUpdateCanvases() { }
    }

    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}
