// Stand-in for the Unity engine's object model (UnityEngine): game objects, components and their
// tree, enough for the game's scripts to run in a console host. Not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        /// <summary>
        /// Only a GameObject can be destroyed here, and it goes at once with its whole tree; a
        /// component argument throws an InvalidCastException. Unity also destroys a single
        /// component, and it defers the destruction to the end of the frame.
        /// </summary>
        public static void Destroy(Object o) => ((GameObject)o).DestroyTree();

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

        /// <summary>
        /// The original must be a GameObject and the rotation is ignored, unlike Unity, which also
        /// clones a component's object and returns the copy's component. A component original gives
        /// null here.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject copy = null;
            EngineLoop.Build(() =>
            {
                copy = (original as GameObject).CloneTree();
                copy.transform.position = position;
            });
            return copy as T;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

        /// <summary>
        /// Only components are searched, so asking for GameObject finds nothing, unlike Unity,
        /// which also returns game objects for that type.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type) =>
            EngineLoop.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components)
                .Where(type.IsInstanceOfType).ToArray();
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        private bool active = true;

        public Transform transform { get; private set; }

        /// <summary>A Transform subclass among the types (RectTransform) becomes the object's transform.</summary>
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            Type transformType = types.FirstOrDefault(typeof(Transform).IsAssignableFrom) ?? typeof(Transform);
            transform = (Transform)AddComponent(transformType);
            EngineLoop.objects.Add(this);
            foreach (Type type in types.Where(t => t != transformType))
                AddComponent(type);
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>Becoming active runs Awake (the first time) and OnEnable on the whole tree.</summary>
        public void SetActive(bool value)
        {
            if (active == value)
                return;
            active = value;
            if (value && activeInHierarchy)
                EngineLoop.Build(() => EngineLoop.Wake(this));
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            c.name = name;
            components.Add(c);
            if (transform != null && activeInHierarchy)
                EngineLoop.Build(() => EngineLoop.Wake(c));
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// The name is compared whole, unlike Unity, where a name containing '/' is read as a path
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => EngineLoop.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public static GameObject[] FindGameObjectsWithTag(string tag) => EngineLoop.objects.Where(go => go.tag == tag && go.activeInHierarchy).ToArray();

        /// <summary>Calls the method on every script of this object, private ones included; one argument is converted to the parameter's type.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            var receivers = components.OfType<MonoBehaviour>().ToList()
                .Select(script => (script, method: EngineLoop.Method(script.GetType(), methodName, value == null ? 0 : 1)))
                .Where(r => r.method != null).ToList();
            if (receivers.Count == 0)
                Debug.Log("SendMessage " + methodName + " has no receiver!");
            foreach ((MonoBehaviour script, MethodInfo method) in receivers)
            {
                Type parameter = value == null ? null : method.GetParameters()[0].ParameterType;
                object[] args = value == null ? null : new[] { parameter.IsInstanceOfType(value)
                    ? value : Convert.ChangeType(value, parameter, System.Globalization.CultureInfo.InvariantCulture) };
                method.Invoke(script, args);
            }
        }

        internal void DestroyTree()
        {
            foreach (Transform child in transform.children.ToList())
                child.gameObject.DestroyTree();
            destroyed = true;
            foreach (Component c in components)
                c.destroyed = true;
            transform.parent?.children.Remove(transform);
            EngineLoop.objects.Remove(this);
        }

        /// <summary>Copies the tree with each component's public fields, as the engine copies what a scene saves.</summary>
        internal GameObject CloneTree()
        {
            // The copy keeps the original's name and gets only public fields, unlike Unity, which
            // adds "(Clone)" to the name and also copies private serialized fields.
            GameObject copy = new GameObject(name, transform.GetType()) { tag = tag, active = active };
            copy.transform.localPosition = transform.localPosition;
            foreach (Component c in components.Where(c => !(c is Transform)))
            {
                Component cc = copy.AddComponent(c.GetType());
                foreach (FieldInfo field in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    field.SetValue(cc, field.GetValue(c));
            }
            foreach (Transform child in transform.children)
                child.gameObject.CloneTree().transform.SetParent(copy.transform, false);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponents<T>() => gameObject.components.OfType<T>().ToArray();

        public T[] GetComponentsInChildren<T>() => gameObject.activeInHierarchy
            ? GetComponents<T>().Concat(transform.children.SelectMany(c => c.GetComponentsInChildren<T>())).ToArray()
            : new T[0];

        public T GetComponentInParent<T>() => GetComponent<T>() ?? (transform.parent == null ? default : transform.parent.GetComponentInParent<T>());
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public void Invoke(string methodName, float time) => EngineLoop.AddTimer(this, methodName, time, 0);

        public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineLoop.AddTimer(this, methodName, time, repeatRate);
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;

        public Transform parent { get; private set; }

        public Vector3 position
        {
            // Positions only add offsets: the parent's rotation and scale are ignored, unlike
            // Unity.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
                position = world;
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }

        public Vector2 sizeDelta;

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            if (axis == Axis.Horizontal)
                sizeDelta.x = size;
            else
                sizeDelta.y = size;
        }
    }
}
