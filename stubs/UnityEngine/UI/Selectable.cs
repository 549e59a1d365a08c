// Engine stand-in (Unity): UnityEngine.UI.Selectable, the base of Button and InputField.
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
    }
}
