// Stand-in for the Unity engine (UnityEngine): not the real engine, a plain stand-in. Objects,
// components, transforms, messages and Instantiate/Destroy, as the scripts in src/ use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int count;
        internal int id = ++count;
        internal bool destroyed;
        public virtual string name { get; set; }

        /// <summary>A destroyed object equals null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o == null);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => id;

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj is not null) Host.destroys.Add(obj);
        }

        /// <summary>A deep copy of original, its children and their components, in the scene.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var copy = Copy(original, null, map);
            foreach (var component in map.Values.OfType<Component>()) Remap(component, map);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var transform = (Transform)original.transform.MemberwiseClone();
            transform.id = ++count;
            transform.children = new List<Transform>();
            transform.parentTransform = null;
            var copy = new GameObject(original.name, transform) { tag = original.tag, layer = original.layer, active = original.active };
            map[original] = copy;
            map[original.transform] = transform;
            transform.parent = parent;
            foreach (var component in original.components.Where(c => c is not Transform))
            {
                var clone = (Component)component.MemberwiseClone();
                clone.id = ++count;
                if (clone is MonoBehaviour behaviour) behaviour.awoken = behaviour.started = false;
                copy.Attach(clone);
                map[component] = clone;
            }
            foreach (var child in original.transform.children.ToArray()) Copy(child.gameObject, transform, map);
            return copy;
        }

        /// <summary>Arrays, lists, sets and dictionaries are copied; references into the original's hierarchy point at the copy.</summary>
        static void Remap(Component component, Dictionary<Object, Object> map)
        {
            for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = field.GetValue(component);
                    if (value is Object o && map.TryGetValue(o, out var mapped)) field.SetValue(component, mapped);
                    if (value is IEnumerable && value is not Array && value is not string) field.SetValue(component, Activator.CreateInstance(value.GetType(), value));
                    if (value is Array array)
                    {
                        var copy = (Array)array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object element && map.TryGetValue(element, out var m)) copy.SetValue(m, i);
                        field.SetValue(component, copy);
                    }
                }
            }
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws when a tag that is not defined
        /// in the project is assigned.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }

        /// <summary>Joins the current scene.</summary>
        public GameObject(string name) : this(name, new Transform()) { }

        internal GameObject(string name, Transform transform)
        {
            this.name = name;
            this.transform = transform;
            Attach(transform);
            Host.objects.Add(this);
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        public bool activeSelf => active;
        internal bool activeInHierarchy => active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only the flag changes here. Unity also calls OnEnable or OnDisable on the object's
        /// scripts when the state changes.
        /// </summary>
        public void SetActive(bool value) => active = value;

        /// <summary>AddComponent&lt;RectTransform&gt;() makes it the object's transform.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            if (component is RectTransform rect)
            {
                rect.position = transform.position;
                rect.parent = transform.parent;
                foreach (var child in transform.children.ToArray()) child.parent = rect;
                transform.parent = null;
                components[0] = rect;
                rect.gameObject = this;
                transform = rect;
                return component;
            }
            Attach(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Inactive children are searched here too, while Unity's parameterless
        /// GetComponentInChildren skips inactive objects.
        /// </summary>
        public T GetComponentInChildren<T>() where T : Component =>
            GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c is not null);

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options are ignored, so a missing receiver passes silently. Unity logs an error
            // for that under RequireReceiver.
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray()) Host.Call(behaviour, methodName, value);
        }

        /// <summary>This object, then its parent, and so on up.</summary>
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            for (var t = transform; t is not null; t = t.parent) t.gameObject.SendMessage(methodName, value, options);
        }

        /// <summary>An active object by name.</summary>
        public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            gameObject.SendMessage(methodName, value, options);
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            gameObject.SendMessageUpwards(methodName, value, options);
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>Calls the method after that many seconds of scaled time.</summary>
        public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Host.now + time));

        /// <summary>Whether any Invoke of this behaviour is still pending.</summary>
        public bool IsInvoking() => Host.invokes.Any(i => i.behaviour == this);

        /// <summary>Runs the method up to its first yield now, and the rest in later frames.</summary>
        public void StartCoroutine(string methodName) => Host.StartRoutine(this, (IEnumerator)Host.Call(this, methodName, null));
    }

    /// <summary>World position; a child keeps its offset when its parent moves. Scale is not held.</summary>
    public class Transform : Component
    {
        Vector3 worldPosition;
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Vector3 position
        {
            get => worldPosition;
            set
            {
                var delta = value - worldPosition;
                worldPosition = value;
                foreach (var child in children) child.position += delta;
            }
        }

        /// <summary>Setting it keeps the world position.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value is null || value.destroyed ? null : value;
                parentTransform?.children.Add(this);
            }
        }

        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 forward => rotation * Vector3.forward;
        public void Rotate(float x, float y, float z) => rotation = rotation * Quaternion.Euler(x, y, z);
        public void Rotate(Vector3 eulers) => Rotate(eulers.x, eulers.y, eulers.z);
        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position, Vector3.up);
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public static class RectTransformUtility
    {
        /// <summary>Inside position +- size/2; the camera is ignored.</summary>
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam) =>
            Math.Abs(screenPoint.x - rect.position.x) <= rect.sizeDelta.x / 2 && Math.Abs(screenPoint.y - rect.position.y) <= rect.sizeDelta.y / 2;
    }

    public class Camera : Behaviour
    {
    }
}
