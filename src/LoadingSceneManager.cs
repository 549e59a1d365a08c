using UnityEngine;

/// <summary>
/// The loading screen; it knows whether a cross-promotion full-screen ad is up over it.
/// </summary>
public class LoadingSceneManager : MonoBehaviour
{
    public bool IsCustomAdShowing { get; set; }
}
