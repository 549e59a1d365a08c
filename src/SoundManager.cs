using UnityEngine;

/// <summary>
/// Plays the game's sound effects.
/// </summary>
public static class SoundManager
{
    public static void PlaySFX(AudioSource source)
    {
        source.Play();
    }
}
