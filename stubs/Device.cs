// Stand-in for the Unity engine's camera, screen, touch input and PlayerPrefs. No window and no
// device: the screen is 1920 x 1080, the host sets the touches, and PlayerPrefs is a JSON file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main => Engine.Objects.Where(o => o.tag == "MainCamera" && o.Live)
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        /// <summary>An orthographic view centred on the camera: the top right corner is (8.89, 5) from it.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfHeight = orthographicSize, halfWidth = orthographicSize * Screen.width / Screen.height;
            Vector3 at = transform.position;
            return new Vector3(at.x + (position.x / Screen.width * 2 - 1) * halfWidth,
                               at.y + (position.y / Screen.height * 2 - 1) * halfHeight, at.z + position.z);
        }
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

    public static class Input
    {
        private static readonly List<Touch> touches = new List<Touch>();

        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];

        /// <summary>For the host: finger 0 held at a screen pixel, moving by delta each frame.</summary>
        public static void SetTouch(Vector2 position, Vector2 delta)
        {
            touches.Clear();
            touches.Add(new Touch { position = position, deltaPosition = delta });
        }

        public static void ClearTouches() => touches.Clear();
    }

    /// <summary>Kept in a file, so the next launch reads them. FilePath chooses the file.</summary>
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
        }

        private static string filePath;
        private static Store store;

        public static string FilePath
        {
            get => filePath ??= Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "asteroid-waves", "playerprefs.json");
            set { filePath = value; store = null; }
        }

        private static Store Data => store ??= File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();

        private static void Write()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        }

        public static void SetString(string key, string value) { Data.Floats.Remove(key); Data.Strings[key] = value; Write(); }
        public static string GetString(string key) => Data.Strings.TryGetValue(key, out var v) ? v : "";
        public static void SetFloat(string key, float value) { Data.Strings.Remove(key); Data.Floats[key] = value; Write(); }
        public static float GetFloat(string key) => Data.Floats.TryGetValue(key, out var v) ? v : 0f;
        public static bool HasKey(string key) => Data.Strings.ContainsKey(key) || Data.Floats.ContainsKey(key);
        public static void DeleteKey(string key) { Data.Strings.Remove(key); Data.Floats.Remove(key); Write(); }
    }
}
