using System;
using UnityEngine;

/// <summary>
/// Checks once, when the first scene starts, whether the device is a TV and tells the menu
/// elements that wait for the answer.
/// </summary>
public class TVDetector : MonoBehaviour
{
    public static bool WasChecked;
    public static event Action<bool> OnTVCheck;

    private void Start()
    {
        bool isTV = PlatformRecognition.IsTV;
        WasChecked = true;
        if (OnTVCheck != null)
        {
            OnTVCheck(isTV);
        }
    }
}
