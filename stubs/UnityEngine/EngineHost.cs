// Stand-in for the engine's player loop and event system: the one class that the host's part
// (example/Program.cs) and the tests use to step frames, deliver clicks and release keys.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine {
    public static class EngineHost {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly List<Pending> pending = new List<Pending>();
        private static double time;
        private static KeyCode? nextKeyUp;
        internal static KeyCode? keyUp;

        private class Pending {
            public MonoBehaviour owner;
            public string method;
            public IEnumerator routine;
            public double due;
        }

        public static IEnumerable<GameObject> ActiveObjects() {
            return roots.ToList().SelectMany(Tree).Where(go => go.activeInHierarchy);
        }

        internal static IEnumerable<GameObject> Tree(GameObject go) {
            return new[] { go }.Concat(go.transform.children.ToList().SelectMany(child => Tree(child.gameObject)));
        }

        /// <summary>
        /// One frame of the given length: Start where due, Update, due Invokes and coroutines, then
        /// the frame's Destroys.
        /// </summary>
        public static void Step(float seconds) {
            time += seconds;
            keyUp = nextKeyUp;
            nextKeyUp = null;
            var behaviours = ActiveObjects().SelectMany(go => go.components).OfType<MonoBehaviour>().ToList();
            foreach (var behaviour in behaviours.Where(b => !b.started)) {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (var behaviour in behaviours.Where(b => !b.destroyed && b.gameObject.activeInHierarchy)) {
                Call(behaviour, "Update");
            }
            foreach (var due in pending.Where(p => p.due <= time).ToList()) {
                pending.Remove(due);
                // Invokes and coroutines still run while their object is inactive in this stub,
                // unlike Unity, which stops an object's coroutines when it is deactivated.
                if (due.owner.destroyed) {
                    continue;
                }
                if (due.routine == null) {
                    Call(due.owner, due.method);
                }
                else {
                    Resume(due);
                }
            }
            keyUp = null;
            while (destroyQueue.Count > 0) {
                if (destroyQueue[0] is GameObject go) {
                    DestroyNow(go);
                }
                else {
                    destroyQueue[0].destroyed = true;
                }
                destroyQueue.RemoveAt(0);
            }
        }

        /// <summary>
        /// Delivers a click to the object's IPointerClickHandler components, as the event system does.
        /// </summary>
        public static void Click(GameObject go) {
            foreach (var handler in go.components.OfType<IPointerClickHandler>().ToList()) {
                handler.OnPointerClick(new PointerEventData());
            }
        }

        /// <summary>
        /// The key counts as released during the next frame.
        /// </summary>
        public static void ReleaseKey(KeyCode key) {
            nextKeyUp = key;
        }

        /// <summary>
        /// For the tests: destroys the whole scene and drops pending calls, as when the game stops.
        /// </summary>
        public static void Clear() {
            roots.ToList().ForEach(DestroyNow);
            destroyQueue.Clear();
            pending.Clear();
            nextKeyUp = null;
        }

        internal static void Schedule(MonoBehaviour owner, string method, IEnumerator routine, float delay) {
            var call = new Pending { owner = owner, method = method, routine = routine, due = time + delay };
            if (routine == null) {
                pending.Add(call);
            }
            else {
                Resume(call);
            }
        }

        private static void Resume(Pending call) {
            if (call.routine.MoveNext()) {
                // A yielded IEnumerator or Coroutine only waits one frame here, unlike Unity,
                // which runs it as a nested coroutine and resumes the outer one after it ends.
                var wait = call.routine.Current as WaitForSeconds;
                // Anything but WaitForSeconds resumes on the next frame.
                call.due = time + (wait == null ? 1e-6 : wait.seconds);
                pending.Add(call);
            }
        }

        internal static void Wake(Component component) {
            Call(component, "Awake");
            if (component.gameObject.activeInHierarchy) {
                Call(component, "OnEnable");
            }
        }

        internal static void Call(Component component, string method) {
            for (var type = component.GetType(); type != null; type = type.BaseType) {
                var found = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
                    | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
                if (found != null) {
                    // Exceptions propagate and end the frame, unlike Unity, which logs an
                    // exception from one script and goes on with the rest.
                    found.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
                    return;
                }
            }
        }

        private static void DestroyNow(GameObject go) {
            if (go.destroyed) {
                return;
            }
            go.transform.children.ToList().ForEach(child => DestroyNow(child.gameObject));
            foreach (var component in go.components) {
                // No OnDisable is called before OnDestroy, unlike Unity, which disables active
                // behaviours first.
                Call(component, "OnDestroy");
                component.destroyed = true;
            }
            go.destroyed = true;
            go.transform.Detach();
        }
    }
}
