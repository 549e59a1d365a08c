// Engine stand-in (Unity): AudioSource and AudioClip; playing prints the clip's name, no sound is made.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public void Play()
        {
            Console.WriteLine("[Audio] " + (clip != null ? clip.name : "(no clip)"));
        }
    }
}
