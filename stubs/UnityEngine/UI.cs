/*
 * Stand-in for Unity's events and for TextMesh Pro's text, input field and dropdown: they hold
 * their values and pass events on to their listeners. Nothing is drawn.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray())
                call(arg0);
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text = "";

        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class TMP_InputField : MonoBehaviour
    {
        public string text = "";
        public TextMeshProUGUI textComponent;
        public TMP_InputValidator inputValidator;
        public UnityEngine.Events.UnityEvent<string> onEndEdit = new UnityEngine.Events.UnityEvent<string>();
        public UnityEngine.Events.UnityEvent<string> onSelect = new UnityEngine.Events.UnityEvent<string>();
    }

    public class TMP_Dropdown : MonoBehaviour
    {
        public int value;
    }

    /// <summary>
    /// Given each typed character with the text and caret so far, it writes the text and caret
    /// itself.
    /// </summary>
    public abstract class TMP_InputValidator
    {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }
}
