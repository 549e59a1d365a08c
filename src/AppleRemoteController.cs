using UnityEngine;

/// <summary>
/// Settings holder for the Apple TV remote; it has no behaviour of its own.
/// </summary>
public class AppleRemoteController : MonoBehaviour
{
}
