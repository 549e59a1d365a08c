using UnityEngine;

/// <summary>
/// Holds the tint colour of the text-transformation shader on this text.
/// </summary>
public class TextTransformationShaderHelper : MonoBehaviour
{
    [SerializeField] private Color tintColor = Color.white;

    public Color TintColor
    {
        get { return tintColor; }
        set { tintColor = value; }
    }
}
