// The host's part: builds the scene that the engine would load, then runs frames and reads typed
// commands, one frame after each. Nothing of the game's own logic is here.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
    /// <summary>
    /// Seconds passed to each EngineHost.Step. Every command ends with one such frame, and wait
    /// adds more.
    /// </summary>
    public const float Frame = 0.1f;

    public static void Main() {
        BuildScene();
        // One frame runs before the first prompt, matching the frame that follows every command.
        EngineHost.Step(Frame);
        Console.WriteLine("Commands: show, click PATH, type PATH TEXT, key escape, wait SECONDS, win, lose, quit");
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit") {
            Console.WriteLine("> " + line);
            Execute(line.Trim());
        }
    }

    public static void BuildScene() {
        var camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>();
        var canvas = new GameObject("Canvas");
        Child(canvas, "LevelText").AddComponent<Text>();
        new GameObject("Levels");
        new GameObject("Quad").AddComponent<MeshRenderer>();
        var game = new GameObject("Game");
        // levelNum is the number of .prefab files in Resources/Levels beside the program, so three
        // files give 3.
        var levels = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", "Levels"), "*.prefab");
        Child(game, "LevelManager").AddComponent<LevelManager>().levelNum = levels.Length;
        Child(game, "LanguageManager").AddComponent<LanguageManager>();
        Child(game, "LoginAndExitManager").AddComponent<LoginAndExitManager>();
        // Once built, the menu is named UI_MAIN(Clone), which is the root of the menu paths that
        // commands use.
        UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/UI_MAIN"), canvas.transform);
    }

    private static GameObject Child(GameObject parent, string name) {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    public static void Execute(string line) {
        // Splitting at the first space only keeps the argument whole: "type A/B Ann Lee" gives the
        // command type and the argument "A/B Ann Lee".
        var words = line.Split(' ', 2);
        var arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0]) {
            case "show":
                foreach (var go in EngineHost.ActiveObjects()) {
                    Console.WriteLine(PathOf(go.transform) + Describe(go));
                }
                break;
            case "click":
            case "type":
                // For type, the path ends at the first space and the rest is the text, so "A/B Ann
                // Lee" types "Ann Lee" into A/B. A click path may hold spaces, as in logo/Particle
                // System.
                var path = words[0] == "type" ? arg.Split(' ')[0] : arg;
                var target = Find(path);
                // A missing object and an object under an inactive parent are both refused, and
                // the command still ends with a frame.
                if (target == null || !target.activeInHierarchy) {
                    Console.WriteLine("no active object " + path);
                }
                else if (words[0] == "click") {
                    EngineHost.Click(target);
                }
                else {
                    target.GetComponent<InputField>().text = arg.Substring(path.Length).Trim();
                }
                break;
            // Only escape is known here; any other key falls through to unknown command.
            case "key" when arg == "escape":
                EngineHost.ReleaseKey(KeyCode.Escape);
                break;
            case "wait":
                // Steps once per 0.1 seconds: wait 1.5 runs 15 steps, or 16 with the closing one.
                // The 1e-3 slack keeps the last step when the float sum drifts just past the
                // target.
                for (var t = Frame; t <= float.Parse(arg) + 1e-3f; t += Frame) {
                    EngineHost.Step(Frame);
                }
                break;
            case "win":
                LevelManager.Instance.FinishLevel();
                break;
            case "lose":
                LevelManager.Instance.FailedThisLevel();
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
        EngineHost.Step(Frame);
    }

    /// <summary>
    /// The object at a path "Root/child/..." of the scene, or null.
    /// </summary>
    public static GameObject Find(string path) {
        // Only the first segment is looked up among the scene's objects. The rest, such as
        // UI_MAIN(Clone)/AllContain under Canvas, is walked child by child through Transform.Find.
        var names = path.Split('/', 2);
        var root = GameObject.Find(names[0]);
        if (root == null || names.Length == 1) {
            return root;
        }
        var found = root.transform.Find(names[1]);
        return found == null ? null : found.gameObject;
    }

    private static string PathOf(Transform transform) {
        return transform.parent == null ? transform.gameObject.name : PathOf(transform.parent) + "/" + transform.gameObject.name;
    }

    private static string Describe(GameObject go) {
        var text = go.GetComponent<Text>();
        var input = go.GetComponent<InputField>();
        var image = go.GetComponent<Image>();
        var renderer = go.GetComponent<MeshRenderer>();
        var animation = go.GetComponent<Animation>();
        // A part is appended only for each component that is present, so an object with none
        // prints just its path.
        return (text != null ? "  text \"" + text.text + "\"" : "")
            + (input != null ? "  input \"" + input.text + "\"" : "")
            + (image != null && image.sprite != null ? "  sprite " + image.sprite.name : "")
            + (renderer != null && renderer.material.mainTexture != null ? "  texture " + renderer.material.mainTexture.name : "")
            + (animation != null ? (animation.isPlaying ? "  animation playing" : "  animation stopped") : "");
    }
}
