using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The buttons of an offer prefab: accept, and exit to the next offer.
/// </summary>
public class Offer : MonoBehaviour
{
    public Button OKButton;
    public Button exitButton;
}
