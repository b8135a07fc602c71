// Stand-in for the engine's Resources: reads Resources/<path>.<ext> beside the program, in the formats
// that shared/DESIGN.md gives (.prefab, .asset, .png, .wav).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine {
    public static class Resources {
        private static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>
        /// Builds a new object on every call, from the first extension found, whereas Unity returns
        /// the same loaded asset again.
        /// </summary>
        public static Object Load(string path) {
            var name = Path.GetFileName(path);
            foreach (var ext in new[] { ".prefab", ".asset", ".png", ".wav" }) {
                var file = Path.Combine(root, path + ext);
                if (!File.Exists(file)) {
                    continue;
                }
                switch (ext) {
                    case ".prefab":
                        return new GameObject(name, false) { prefab = File.ReadAllText(file) };
                    case ".asset":
                        // First line the ScriptableObject's type, the rest JSON of its public fields.
                        var text = File.ReadAllText(file).Split('\n', 2);
                        var options = new JsonSerializerOptions { IncludeFields = true };
                        var asset = (Object)JsonSerializer.Deserialize(text[1], FindType(text[0].Trim()), options);
                        asset.name = name;
                        return asset;
                    case ".png":
                        return new Texture2D(File.ReadAllBytes(file)) { name = name };
                    default:
                        // A .wav gives only a named clip with no samples, where Unity loads the
                        // sound itself.
                        return new AudioClip { name = name };
                }
            }
            return null;
        }

        /// <summary>
        /// Gives null when the first file found is not a T, even if another extension holds one;
        /// Unity's Load&lt;T&gt; picks the asset by type.
        /// </summary>
        public static T Load<T>(string path) where T : Object {
            return Load(path) as T;
        }

        /// <summary>
        /// Builds a copy of a loaded prefab under the parent, then wakes its components. Each line is
        /// "path | Component field=value ... Component ..."; a leading '-' makes the object inactive.
        /// </summary>
        internal static GameObject Build(GameObject prefab, Transform parent) {
            var copy = new GameObject(prefab.name + "(Clone)");
            copy.transform.parent = parent;
            var added = new System.Collections.Generic.List<Component>();
            foreach (var line in prefab.prefab.Split('\n').Select(l => l.Trim()).Where(l => l != "")) {
                var parts = line.TrimStart('-').Split('|');
                var go = copy;
                if (parts[0].Trim() != ".") {
                    foreach (var part in parts[0].Trim().Split('/')) {
                        var child = go.transform.Find(part);
                        if (child is null) {
                            child = new GameObject(part).transform;
                            child.parent = go.transform;
                        }
                        go = child.gameObject;
                    }
                }
                go.activeSelf = !line.StartsWith("-");
                foreach (var token in parts.Skip(1).SelectMany(p => p.Split(' ', StringSplitOptions.RemoveEmptyEntries))) {
                    if (!token.Contains('=')) {
                        added.Add(go.AddComponent(FindType(token), false));
                        continue;
                    }
                    var field = token.Split('=', 2);
                    var info = added.Last().GetType().GetField(field[0]);
                    info.SetValue(added.Last(), Convert.ChangeType(field[1], info.FieldType, CultureInfo.InvariantCulture));
                }
            }
            added.ForEach(EngineHost.Wake);
            return copy;
        }

        private static Type FindType(string name) {
            return typeof(Resources).Assembly.GetTypes().First(type => type.Name == name);
        }
    }
}
