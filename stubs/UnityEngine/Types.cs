// Stand-in for the engine's value types, assets, device parts and services that the game's scripts
// call. The device's parts print what they do.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine {
    public struct Vector2 {
        public float x, y;

        public Vector2(float x, float y) {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero {
            get { return new Vector3(0, 0, 0); }
        }

        public static Vector3 one {
            get { return new Vector3(1, 1, 1); }
        }
    }

    public struct Rect {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public class Texture : Object {
        public int width, height;
    }

    public class Texture2D : Texture {
        // The size is read from the PNG header.
        internal Texture2D(byte[] png) {
            width = BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16));
            height = BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20));
        }
    }

    public class Sprite : Object {
        public Texture2D texture;

        /// <summary>
        /// Ignores rect and pivot, both of which Unity's Sprite.Create uses, and copies the
        /// texture's name.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) {
            return new Sprite { texture = texture, name = texture.name };
        }
    }

    public class Material : Object {
        public Texture mainTexture;
    }

    public class MeshRenderer : Component {
        public Material material = new Material();
    }

    public class Animation : Behaviour {
        /// <summary>
        /// isPlaying stays true until Stop is called, while in Unity it turns false when the clip
        /// ends.
        /// </summary>
        public bool isPlaying;

        public void Play() {
            isPlaying = true;
        }

        public void Stop() {
            isPlaying = false;
        }
    }

    public class Camera : Behaviour {
        /// <summary>
        /// Returns the first active Camera and ignores tags; Unity's Camera.main takes the first
        /// enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main {
            get { return Object.FindObjectOfType<Camera>(); }
        }
    }

    public class AudioClip : Object {
    }

    public class AudioSource : Behaviour {
        public bool mute;

        public void PlayOneShot(AudioClip clip, float volumeScale) {
            if (!mute) {
                Console.WriteLine("AudioSource: plays " + clip.name + " at volume " + volumeScale);
            }
        }
    }

    public class WaitForSeconds {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Reads a file: or http URL at once; error holds what went wrong.
    /// </summary>
    public class WWW : IDisposable {
        public string error;
        public Texture2D texture;

        public WWW(string url) {
            try {
                var uri = new Uri(url);
                var bytes = uri.IsFile ? File.ReadAllBytes(uri.LocalPath) : new HttpClient().GetByteArrayAsync(uri).Result;
                texture = new Texture2D(bytes) { name = Path.GetFileNameWithoutExtension(uri.LocalPath) };
            }
            catch (Exception e) {
                error = e.Message;
            }
        }

        // The constructor has read the whole file or download, so nothing is left open.
        public void Dispose() {
        }
    }

    public enum KeyCode {
        Escape
    }

    public static class Input {
        public static bool GetKeyUp(KeyCode key) {
            return EngineHost.keyUp == key;
        }
    }

    public static class Random {
        private static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) {
            return random.Next(min, max);
        }
    }

    public static class Debug {
        public static void Log(object message) {
            Console.WriteLine(message);
        }

        public static void LogError(object message) {
            Console.WriteLine("Error: " + message);
        }
    }

    public static class Application {
        public static void OpenURL(string url) {
            Console.WriteLine("Application: opens " + url);
        }
    }

    /// <summary>
    /// Keeps its values in PlayerPrefs.json beside the program, so a second start remembers them.
    /// </summary>
    public static class PlayerPrefs {
        private static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
        private static Dictionary<string, string> values;

        private static Dictionary<string, string> Values {
            get {
                return values ??= File.Exists(file)
                    ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
                    : new Dictionary<string, string>();
            }
        }

        public static int GetInt(string key, int defaultValue = 0) {
            // A key stored as text that is not a number makes int.Parse throw here, while Unity
            // keeps ints and strings apart and returns the default.
            return Values.TryGetValue(key, out var value) ? int.Parse(value) : defaultValue;
        }

        public static void SetInt(string key, int value) {
            SetString(key, value.ToString());
        }

        public static string GetString(string key, string defaultValue = "") {
            return Values.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static void SetString(string key, string value) {
            Values[key] = value;
            // Writes the whole file on every set, whereas Unity writes to disk on Save or when the
            // application quits.
            File.WriteAllText(file, JsonSerializer.Serialize(values));
        }

        public static void DeleteAll() {
            values = new Dictionary<string, string>();
            File.Delete(file);
        }
    }
}
