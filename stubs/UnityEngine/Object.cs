// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour, ScriptableObject): only the members that the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Object {
        public string name;
        internal bool destroyed;

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) {
            return !(a == b);
        }

        public override bool Equals(object other) {
            return this == other as Object;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        public static void Destroy(Object obj) {
            EngineHost.destroyQueue.Add(obj);
        }

        /// <summary>
        /// Only a GameObject original can be cloned here, and any other type fails the cast;
        /// Unity's Instantiate also clones components and other objects.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object {
            return (T)(Object)Resources.Build((GameObject)(Object)original, parent);
        }

        /// <summary>
        /// Does nothing in this stub, whereas in Unity it keeps the object alive across scene
        /// loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) {
        }

        public static T FindObjectOfType<T>() where T : Object {
            return EngineHost.ActiveObjects().SelectMany(go => go.components).OfType<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal string prefab;
        public readonly Transform transform;
        public bool activeSelf { get; internal set; } = true;

        public GameObject(string name) : this(name, true) {
        }

        internal GameObject(string name, bool inScene) {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            if (inScene) {
                EngineHost.roots.Add(this);
            }
        }

        public bool activeInHierarchy {
            get { return activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) {
            if (activeSelf == value) {
                return;
            }
            activeSelf = value;
            // Only activation calls OnEnable here; deactivating calls nothing, while Unity calls
            // OnDisable on components that become inactive.
            if (activeInHierarchy) {
                foreach (var go in EngineHost.Tree(this).Where(go => go.activeInHierarchy)) {
                    go.components.ForEach(c => EngineHost.Call(c, "OnEnable"));
                }
            }
        }

        public T GetComponent<T>() {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component {
            return (T)AddComponent(typeof(T), true);
        }

        internal Component AddComponent(Type type, bool wake) {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (wake) {
                EngineHost.Wake(component);
            }
            return component;
        }

        /// <summary>
        /// Matches the name exactly. Unity's GameObject.Find also accepts a path with '/', which
        /// here matches nothing.
        /// </summary>
        public static GameObject Find(string name) {
            return EngineHost.ActiveObjects().FirstOrDefault(go => go.name == name);
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }

        public Transform transform {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent {
            get { return parentTransform; }
            set {
                Detach();
                parentTransform = value;
                if (value is null) {
                    EngineHost.roots.Add(gameObject);
                }
                else {
                    value.children.Add(this);
                }
            }
        }

        internal void Detach() {
            if (parentTransform is null) {
                EngineHost.roots.Remove(gameObject);
            }
            else {
                parentTransform.children.Remove(this);
            }
        }

        public int childCount {
            get { return children.Count; }
        }

        public Transform GetChild(int index) {
            return children[index];
        }

        /// <summary>
        /// Takes a path "a/b/c" below this transform; null where a part is missing.
        /// </summary>
        public Transform Find(string path) {
            Transform found = this;
            foreach (var part in path.Split('/')) {
                found = found?.children.FirstOrDefault(child => child.gameObject.name == part);
            }
            return found;
        }
    }

    public class Behaviour : Component {
    }

    public class MonoBehaviour : Behaviour {
        internal bool started;

        public void Invoke(string methodName, float time) {
            EngineHost.Schedule(this, methodName, null, time);
        }

        public void StartCoroutine(IEnumerator routine) {
            EngineHost.Schedule(this, null, routine, 0);
        }
    }

    public class ScriptableObject : Object {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute {
        public string menuName;
    }
}
