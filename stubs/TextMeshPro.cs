// Stand-in for TextMeshPro (TMPro), written for these scripts: texts keep their string; typed text from the host goes to the focused field.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    [RequireComponent(typeof(RectTransform))]
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text = "";

        public RectTransform rectTransform => GetComponent<RectTransform>();
    }

    public class TMP_InputField : MonoBehaviour
    {
        static TMP_InputField _focused;

        public string text = "";
        public UnityEvent<string> onSubmit = new UnityEvent<string>();

        public bool isFocused => _focused == this;

        public void ActivateInputField() => _focused = this;

        public void DeactivateInputField()
        {
            if (isFocused) _focused = null;
        }

        /// <summary>Typed text goes to the focused field on an active object.</summary>
        internal static void Type(string typed)
        {
            if (_focused && _focused.gameObject.activeInHierarchy) _focused.text += typed;
        }

        /// <summary>Enter raises the focused field's onSubmit with its text.</summary>
        internal static void Submit()
        {
            if (_focused && _focused.gameObject.activeInHierarchy) _focused.onSubmit.Invoke(_focused.text);
        }
    }
}
