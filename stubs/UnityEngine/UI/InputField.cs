// Engine stand-in (Unity): UnityEngine.UI.InputField, a text box.
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public string text { get; set; } = "";

        // Nothing here raises onValueChanged, so this is the same as setting text.
        public void SetTextWithoutNotify(string input)
        {
            text = input;
        }
    }
}
