// Stand-in for the Unity engine's audio and Resources: no sound device. Clips know their name and
// length, read from the WAV files under the game's Resources folder; sources know what they play.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };

        /// <summary>Reads the length in seconds from a WAV file's header: the data size over the byte rate.</summary>
        internal static AudioClip FromWav(string path)
        {
            byte[] bytes = File.ReadAllBytes(path);
            int byteRate = 0, dataSize = 0;
            for (int at = 12; at + 8 <= bytes.Length;)
            {
                string id = System.Text.Encoding.ASCII.GetString(bytes, at, 4);
                int size = BitConverter.ToInt32(bytes, at + 4);
                if (id == "fmt ") byteRate = BitConverter.ToInt32(bytes, at + 16);
                if (id == "data") dataSize = size;
                at += 8 + size + (size & 1);
            }
            return new AudioClip { name = Path.GetFileNameWithoutExtension(path), length = byteRate == 0 ? 0 : (float)dataSize / byteRate };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = clip != null;
        public void Pause() => isPlaying = false;

        /// <summary>A one-shot sound at a place; there is no device, so nothing is heard.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    }

    public static class Resources
    {
        /// <summary>The game's Resources folder, copied beside the program.</summary>
        public static string Root { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>Every asset under Root at the path; only WAV files as AudioClips are known.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(Root, path);
            if (typeof(T) != typeof(AudioClip) || !Directory.Exists(folder)) return new T[0];
            return Directory.GetFiles(folder, "*", SearchOption.AllDirectories)
                .Where(f => f.EndsWith(".wav", StringComparison.OrdinalIgnoreCase))
                .OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => (T)(Object)AudioClip.FromWav(f)).ToArray();
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly System.Collections.Generic.Dictionary<string, float> parameters = new System.Collections.Generic.Dictionary<string, float>();

        public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }
}
