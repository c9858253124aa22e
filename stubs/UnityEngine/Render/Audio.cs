// Stand-in for the Unity engine: AudioSource and AudioClip (play state and clip length only, no audio device), Font, FontStyle.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        float start = -1f, pausedAt = -1f; // unscaled seconds; start < 0 when stopped

        static float Now => Time.realtimeSinceStartup;
        /// <summary>Playing from Play until Stop, a Pause, or the end of a clip that does not loop.</summary>
        public bool isPlaying => clip != null && start >= 0f && pausedAt < 0f && (loop || Now - start < clip.length);
        public void Play() { start = Now; pausedAt = -1f; }
        public void Stop() { start = pausedAt = -1f; }
        public void Pause() { if (isPlaying) pausedAt = Now; }
        public void UnPause() { if (pausedAt >= 0f) { start += Now - pausedAt; pausedAt = -1f; } }
    }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class Font : Object
    {
        /// <summary>There is no glyph texture here, so nothing needs adding to it.</summary>
        public void RequestCharactersInTexture(string characters, int size = 0, FontStyle style = FontStyle.Normal) { }
    }
}
