// Stand-in for the engine's audio device: playing a source prints "sound: <clip name>".
using System;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Engine.Print("sound: " + (clip != null ? clip.name : gameObject.name));
        }

        public void Stop() { isPlaying = false; }
    }
}
