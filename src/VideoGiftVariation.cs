/*
 * Serializable settings for one video gift: sprite, a gift factor from 0 to 1, and a popup.
 */
using UnityEngine;

[System.Serializable]
public class VideoGiftVariation
{
    public Sprite sprite;
    [Range(0f, 1f)]
    public float giftFactor;
    public GameObject popup;
}
