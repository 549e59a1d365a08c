/*
 * Assigns a random clip from the array to the audio source and hands the source to SoundManager to
 * play as a sound effect.
 */
using UnityEngine;

public class ButtonSounds : MonoBehaviour
{
    [SerializeField] private AudioClip[] audioClips;
	[SerializeField] private AudioSource audioSource;



    public void Play()
    {
        audioSource.clip = audioClips.RandomElement();
        SoundManager.PlaySFX(audioSource);
    }
}
