// Stand-in for the Unity engine's scene objects (UnityEngine): only the members that the game's scripts and the
// example host call. A scene is a list of GameObjects in memory; Engine runs its frames for the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
    }

    public class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = Attach(new Transform());
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = Attach(new T());
            if (component is TextMesh) Attach(new Renderer());
            if (component is MonoBehaviour) Engine.Call(component, "Awake");
            return component;
        }

        T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>The first active object of that name, or for "a/b" an object b whose parent is a, at any depth.</summary>
        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            return Engine.objects.FirstOrDefault(go => go.activeInHierarchy && go.transform.Ends(path, path.Length - 1));
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        /// <summary>What the component shows, for the host's listing; empty where it shows nothing.</summary>
        public override string ToString() => "";
    }

    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 position { get; set; }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        /// <summary>A child by name, or a descendant by a path of names; inactive ones too.</summary>
        public Transform Find(string n)
        {
            Transform found = this;
            foreach (string part in n.Split('/'))
                found = found?.children.FirstOrDefault(child => child.gameObject.name == part);
            return found;
        }

        internal bool Ends(string[] path, int last) =>
            gameObject.name == path[last] && (last == 0 || parent != null && parent.Ends(path, last - 1));

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public override string ToString() => position.Equals(default(Vector3)) ? "" : "position " + position;
    }

    public class RectTransform : Component
    {
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }

        public override string ToString() => "offsetMin " + offsetMin + " offsetMax " + offsetMax;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void Invoke(string methodName, float time) => Engine.invokes.Add((Engine.Now + time, this, methodName));

        public static void print(object message) => Debug.Log(message);
    }
}
