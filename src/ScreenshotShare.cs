using UnityEngine;

/// <summary>
/// The share button of the result screen's render variant.
/// </summary>
public class ScreenshotShare : MonoBehaviour
{
    /// <summary>
    /// Called once the variant is shown; there is no native share plugin to prepare here.
    /// </summary>
    public void Init()
    {
    }
}
