// Stands in for the Unity engine's assets and audio. The art and sound files are missing, so
// sprites and clips are blank named placeholders, and with no sound device an AudioSource prints
// what it would play.
using System;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Texture : Object
    {
        public int width { get; set; }

        public int height { get; set; }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public static class Resources
    {
        /// <summary>The art is missing: a blank placeholder named after the path.</summary>
        public static T Load<T>(string path) where T : Object, new()
        {
            return new T { name = path };
        }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Say("Play", clip);
        }

        public void Stop()
        {
            isPlaying = false;
            Say("Stop", clip);
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            Say("PlayOneShot", oneShot);
        }

        void Say(string what, AudioClip c)
        {
            Console.WriteLine($"[audio] {name}: {what} {c?.name ?? "(no clip)"} at volume {AudioListener.volume:0.##}");
        }

        public override string ToString()
        {
            return "AudioSource " + (clip?.name ?? "(no clip)") + (isPlaying ? " playing" : "");
        }
    }
}
