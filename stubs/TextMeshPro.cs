// Stand-in for TextMeshPro (TMPro): a text and an input field. Not TextMeshPro's code.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Component
    {
        public string text;
    }

    public class TMP_InputField : Component
    {
        public TextMeshProUGUI textComponent;
        string value;

        // The field shows its text on its text component, followed by an invisible zero-width
        // space.
        public string text
        {
            get { return value; }
            set
            {
                this.value = value;
                if (textComponent != null)
                {
                    textComponent.text = value + "\u200B";
                }
            }
        }
    }
}
