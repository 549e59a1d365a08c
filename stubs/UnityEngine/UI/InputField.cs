// Engine stand-in (Unity): UnityEngine.UI.InputField, a text box.
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public string text { get; set; } = "";
    }
}
