using UnityEngine;

/// <summary>
/// The cross-promotion panel of the studio's other games on the continue screen.
/// </summary>
public class OtherGames : MonoBehaviour
{
}
