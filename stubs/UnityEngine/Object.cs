// A stand-in for the Unity engine, not the engine: objects, components, messages and the frame
// that the start runs. Only what the game's scripts and the start call is here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject can be copied here: a component as original fails this cast, while
            // Unity's Instantiate also takes a component and copies its object.
            var transform = ((GameObject)(Object)original).transform;
            return Instantiate(original, transform.position, transform.rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var clone = Clone((GameObject)(Object)original);
            clone.name += "(Clone)";
            clone.transform.localPosition = position;
            clone.transform.localRotation = rotation;
            return (T)(Object)clone;
        }

        static GameObject Clone(GameObject original)
        {
            var clone = new GameObject(original.name) { tag = original.tag };
            clone.SetActive(original.activeSelf);
            foreach (var component in original.components.Skip(1)) {
                clone.components.Add(component.CloneTo(clone));
            }
            clone.transform.localScale = original.transform.localScale;
            foreach (var child in original.transform.children) {
                var childClone = Clone(child.gameObject).transform;
                childClone.localPosition = child.localPosition;
                childClone.localRotation = child.localRotation;
                childClone.SetParent(clone.transform, false);
            }
            return clone;
        }

        public static void Destroy(Object obj) {
            // A component fails this cast here, while Unity's Destroy can remove a single
            // component.
            Engine.Destroyed.Add((GameObject)obj);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name) {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) {
            // Only the flag changes here; Unity also calls OnEnable or OnDisable on the object's
            // scripts.
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component {
            // Awake waits here for the next Engine.Frame, whereas Unity calls it during
            // AddComponent on an active object.
            var component = (T)Activator.CreateInstance(typeof(T), true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        // Delivers a message to every component that has a method of that name, as Unity does.
        public void SendMessage(string methodName, object value) {
            // A message that no component takes is dropped silently here; Unity's SendMessage logs
            // an error by default.
            foreach (var component in components.ToArray()) {
                component.Call(methodName, value);
            }
        }

        internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);
    }

    public class Component : Object
    {
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponents<T>() => gameObject.GetComponents<T>();

        internal Component CloneTo(GameObject owner) {
            // This is a shallow copy: fields that point at parts of the original keep pointing
            // there. Unity's Instantiate points references within the copied hierarchy at the
            // copy's own parts.
            var clone = (Component)MemberwiseClone();
            clone.gameObject = owner;
            clone.awoken = clone.started = false;
            return clone;
        }

        internal object Call(string methodName, object value = null) {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var arguments = method?.GetParameters().Length > 0 ? new[] { value } : null;
            return method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) {
            Engine.Resume(this, routine);
        }

        public void StartCoroutine(string methodName) {
            StartCoroutine((IEnumerator)Call(methodName));
        }
    }

    // What Unity's player loop does for this game; the start and the tests run it.
    public static class Engine
    {
        public static readonly List<GameObject> Objects = new List<GameObject>();
        public static Action<int> BuildScene;
        internal static readonly List<GameObject> Destroyed = new List<GameObject>();

        private static readonly List<(MonoBehaviour owner, IEnumerator routine, float until, int frame)> _routines = new();
        private static int _frame;
        private static double _clock;

        // Takes a prefab out of the scene: it doesn't run, its clones do.
        public static GameObject Prefab(GameObject prefab) {
            foreach (var o in prefab.Tree().ToList()) {
                Objects.Remove(o);
            }
            return prefab;
        }

        public static void Load(int index) {
            Objects.Clear();
            _routines.Clear();
            BuildScene(index);
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine) {
            if (routine.MoveNext()) {
                float until = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
                _routines.Add((owner, routine, until, _frame));
            }
        }

        public static void Frame(float deltaTime) {
            _frame++;
            Time.deltaTime = deltaTime;
            Time.time = (float)(_clock += deltaTime);

            var live = Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList();
            foreach (var c in live.Where(c => !c.awoken)) {
                c.awoken = true;
                c.Call("Awake");
            }
            foreach (var c in live.Where(c => !c.started && Enabled(c))) {
                c.started = true;
                c.Call("Start");
            }
            foreach (var c in live.Where(c => c.started && Enabled(c) && c.gameObject.activeInHierarchy)) {
                c.Call("Update");
            }
            foreach (var r in _routines.ToArray().Where(r => r.frame < _frame && Time.time >= r.until)) {
                _routines.Remove(r);
                if (Objects.Contains(r.owner.gameObject)) Resume(r.owner, r.routine);
            }
            foreach (var body in live.OfType<Rigidbody>()) {
                body.transform.position += body.velocity * deltaTime;
            }
            foreach (var o in Destroyed.SelectMany(o => o.Tree()).ToList()) {
                Objects.Remove(o);
            }
            Destroyed.Clear();
            Input.EndFrame();
            if (SceneManager.pending >= 0) {
                int index = SceneManager.pending;
                SceneManager.pending = -1;
                Load(index);
            }
        }

        private static bool Enabled(Component c) => !(c is Behaviour b) || b.enabled;
    }
}
