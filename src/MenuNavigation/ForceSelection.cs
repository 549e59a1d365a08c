using UnityEngine;

namespace MenuNavigation
{
    /// <summary>
    /// Marks a button whose selection is forced on TV menus; it holds no behaviour of its own.
    /// </summary>
    public class ForceSelection : MonoBehaviour
    {
    }
}
