// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour, Transform):
// not Unity itself, only the members that the game and its start use. The lifecycle lives in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static GameObject Instantiate(GameObject original) { return Engine.Copy(original); }

        public static void Destroy(Object obj, float t = 0f) {
            // A component passed here queues its whole GameObject for removal, where Unity's
            // Destroy removes only that component.
            Engine.destroys.Add((obj as GameObject ?? ((Component)obj).gameObject, Time.time + t));
        }

        // (host) every component of type T on an active object.
        public static T[] FindObjectsOfType<T>() {
            return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        internal Object Clone() { return (Object)MemberwiseClone(); }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool destroyed;
        bool active = true;

        public string tag = "Untagged";
        public Transform transform { get; private set; }

        // (host) a new object, with a RectTransform when typeof(RectTransform) is given.
        public GameObject(string name, params Type[] components) {
            this.name = name;
            Engine.objects.Add(this);
            // Types in components other than RectTransform are ignored, where Unity adds a
            // component of each listed type.
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Engine.Attach(transform, this);
        }

        GameObject(GameObject original) {
            name = original.name;
            tag = original.tag;
            active = original.active;
            Engine.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) {
            if (active == value) return;
            active = value;
            Engine.Sync(this);
        }

        public bool CompareTag(string t) { return tag == t; }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        // (host)
        public T AddComponent<T>() where T : Component, new() {
            T c = new T();
            Engine.Attach(c, this);
            Engine.Sync(this);
            return c;
        }

        public void SendMessage(string methodName, object value) {
            foreach (var b in components.OfType<MonoBehaviour>().ToArray()) Engine.Call(b, methodName, value);
        }

        public static GameObject Find(string name) {
            // Only an exact name is matched here; Unity also reads a name containing '/' as a path
            // through the hierarchy.
            return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        // A copy of this object, its children and their components, not yet wired up (see Engine.Copy).
        internal GameObject CopyTree(Dictionary<Object, Object> map, Transform parent) {
            var g = new GameObject(this);
            map[this] = g;
            foreach (var c in components) {
                var k = (Component)c.Clone();
                map[c] = k;
                Engine.Attach(k, g);
                if (k is Transform t) g.transform = t;
            }
            parent?.Adopt(g.transform);
            foreach (var child in transform.children) child.gameObject.CopyTree(map, g.transform);
            return g;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        // Creation order, which orders Start.
        internal int id;

        public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public T GetComponentInChildren<T>() {
            T c = GetComponent<T>();
            if (c != null) return c;
            foreach (var child in transform.children) {
                if (!child.gameObject.activeInHierarchy) continue;
                c = child.GetComponentInChildren<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        // Called on a component and on each copy of one: clears what a copy must not share.
        internal virtual void Reset() { }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled {
            get { return isEnabled; }
            set { isEnabled = value; if (this is MonoBehaviour b) Engine.Sync(b); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;

        internal override void Reset() { awoken = live = started = false; }

        public void StartCoroutine(IEnumerator routine) {
            var c = new Coroutine { routine = routine, owner = this };
            Engine.coroutines.Add(c);
            Engine.Step(c);
        }

        public void StopAllCoroutines() {
            foreach (var c in Engine.coroutines.Where(c => c.owner == this).ToArray()) {
                c.done = true;
                Engine.coroutines.Remove(c);
            }
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        internal override void Reset() { parentTransform = null; children = new List<Transform>(); }

        internal void Adopt(Transform child) { child.parentTransform = this; children.Add(child); }

        // Setting the parent keeps the world position and rotation.
        public Transform parent {
            get { return parentTransform; }
            set {
                Vector3 p = position;
                var r = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
                Engine.Sync(gameObject);
            }
        }

        // Parents move and turn their children; scale is left out.
        internal System.Numerics.Quaternion rotation {
            get { return parent == null ? localRotation.N : parent.rotation * localRotation.N; }
            set { localRotation = Quaternion.From(parent == null ? value : System.Numerics.Quaternion.Inverse(parent.rotation) * value); }
        }

        public Vector3 position {
            get { return parent == null ? localPosition : parent.position + Quaternion.Rotate(parent.rotation, localPosition); }
            set { localPosition = parent == null ? value : Quaternion.Rotate(System.Numerics.Quaternion.Inverse(parent.rotation), value - parent.position); }
        }

        public Vector3 forward {
            get { return Quaternion.Rotate(rotation, Vector3.forward); }
            set { if (value != Vector3.zero) rotation = Quaternion.Look(value); }
        }

        public Vector3 up {
            get { return Quaternion.Rotate(rotation, Vector3.up); }
            set { if (value != Vector3.zero) rotation = Quaternion.FromTo(Vector3.up, value); }
        }

        public void Translate(Vector3 translation) { position += Quaternion.Rotate(rotation, translation); }
    }

    public class RectTransform : Transform
    {
        public Vector2 pivot;
    }
}
