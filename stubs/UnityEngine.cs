// Stand-in for the Unity engine (UnityEngine), which is not here: only the members that the game's
// scripts and the host call. It runs the scripts as Unity does: Awake at first activation, Start before
// the first frame, Update every frame, OnDestroy; Destroy at the end of the frame; a destroyed object
// equals null. Every object gets a RectTransform, as this game is all UI.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static readonly List<Object> toDestroy = new List<Object>();
        string objectName;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        internal virtual bool alive
        {
            get { return !destroyed; }
        }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && o.alive;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (!a || !b)
            {
                return !a && !b;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object o)
        {
            return ReferenceEquals(this, o);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Copy(original, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return Copy(original, copy =>
            {
                copy.transform.SetParent(parent, false);
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            });
        }

        // The copy is built inactive and wakes once it stands where it belongs.
        static T Copy<T>(T original, Action<GameObject> place) where T : Object
        {
            Component component = original as Component;
            GameObject source = component ? component.gameObject : original as GameObject;
            GameObject copy = source.Copy();
            copy.name = source.name + "(Clone)";
            if (place != null)
            {
                place(copy);
            }
            copy.SetActive(source.activeSelf);
            return component ? (T)(Object)copy.components[source.components.IndexOf(component)] : (T)(Object)copy;
        }

        public static void Destroy(Object obj)
        {
            toDestroy.Add(obj);
        }

        public static void DestroyObject(Object obj)
        {
            Destroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            obj.DestroyNow();
        }

        internal virtual void DestroyNow()
        {
            // A component, script or not, destroyed on its own is only marked as destroyed: no
            // OnDestroy is called and it stays in its object's component list. Unity instead calls
            // OnDestroy on an awakened script and removes the component.
            destroyed = true;
        }

        internal static void EndOfFrame()
        {
            Object[] objects = toDestroy.ToArray();
            toDestroy.Clear();
            foreach (Object obj in objects)
            {
                if (obj)
                {
                    obj.DestroyNow();
                }
            }
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool isAsset;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new RectTransform { gameObject = this });
            all.Add(this);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        // A registered asset (a prefab) is kept out of the running scene.
        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transform.parent;
                return active && (parent ? parent.gameObject.activeInHierarchy : !isAsset);
            }
        }

        /// <summary>
        /// No OnEnable or OnDisable is sent here, unlike Unity, which sends them whenever activity
        /// in the hierarchy changes.
        /// </summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy)
            {
                Wake();
            }
        }

        internal void Wake()
        {
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour behaviour = c as MonoBehaviour;
                if (behaviour)
                {
                    behaviour.Awaken();
                }
            }
            foreach (Transform child in transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    child.gameObject.Wake();
                }
            }
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
            {
                if (c is T)
                {
                    return (T)c;
                }
            }
            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            MonoBehaviour behaviour = c as MonoBehaviour;
            if (behaviour && activeInHierarchy)
            {
                behaviour.Awaken();
            }
            return c;
        }

        /// <summary>
        /// A name that no script answers is passed over in silence, unlike Unity, whose default
        /// option logs an error.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour behaviour = c as MonoBehaviour;
                if (behaviour)
                {
                    behaviour.Call(methodName);
                }
            }
        }

        internal GameObject Copy()
        {
            GameObject copy = new GameObject(name);
            copy.active = false;
            copy.components.Clear();
            foreach (Component c in components)
            {
                copy.components.Add(c.CloneFor(copy));
            }
            foreach (Transform child in transform.children)
            {
                GameObject childCopy = child.gameObject.Copy();
                childCopy.active = child.gameObject.active;
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        internal override void DestroyNow()
        {
            if (destroyed)
            {
                return;
            }
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.DestroyNow();
            }
            foreach (Component c in components)
            {
                MonoBehaviour behaviour = c as MonoBehaviour;
                if (behaviour && behaviour.awake)
                {
                    behaviour.Call("OnDestroy");
                }
            }
            destroyed = true;
            if (transform.parent)
            {
                transform.parent.children.Remove(transform);
            }
            all.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        internal override bool alive
        {
            get { return !destroyed && gameObject.alive; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component CloneFor(GameObject owner)
        {
            // MemberwiseClone copies every field as it is. A copied script's references to objects
            // inside the copied hierarchy therefore still point at the original's, unlike Unity,
            // which redirects them to the matching copies.
            Component c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awake;
        internal bool started;

        public static void print(object message)
        {
            Console.WriteLine(message);
        }

        internal void Awaken()
        {
            if (!awake)
            {
                awake = true;
                Call("Awake");
            }
        }

        // Calls the script's own method of that name, whatever its access, as Unity's messages do.
        internal void Call(string methodName)
        {
            for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    // An exception thrown by the script reaches the caller and cuts short the
                    // frame or the call chain, unlike Unity, which logs it and goes on with the
                    // other scripts.
                    method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
                    return;
                }
            }
        }

        internal override Component CloneFor(GameObject owner)
        {
            MonoBehaviour copy = (MonoBehaviour)base.CloneFor(owner);
            copy.awake = copy.started = false;
            return copy;
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        /// <summary>
        /// This is a plain field with no link to the parent, unlike Unity, where rotation is the
        /// world rotation worked out through the parents.
        /// </summary>
        public Quaternion rotation;

        public Transform parent
        {
            get { return parentTransform; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        // The sum of the local positions up the chain.
        public Vector3 position
        {
            // The parents' rotation and scale are ignored here, unlike Unity, whose world position
            // applies them.
            get { return parentTransform ? parentTransform.position + localPosition : localPosition; }
            set { localPosition = parentTransform ? value - parentTransform.position : value; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            bool was = gameObject.activeInHierarchy;
            if (!ReferenceEquals(parentTransform, null))
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = newParent;
            if (newParent)
            {
                newParent.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = world;
            }
            if (!was && gameObject.activeInHierarchy)
            {
                gameObject.Wake();
            }
        }

        // "a/b/c": direct children by name at each step, inactive ones too.
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                current = current.children.Find(child => child.name == part);
                if (current == null)
                {
                    return null;
                }
            }
            return current;
        }

        internal override Component CloneFor(GameObject owner)
        {
            Transform copy = (Transform)base.CloneFor(owner);
            copy.parentTransform = null;
            copy.children = new List<Transform>();
            return copy;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float k)
        {
            return new Vector3(a.x * k, a.y * k, a.z * k);
        }
    }

    // Rotations are only carried from one object to another here.
    public struct Quaternion
    {
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        // A device: this stand-in plays nothing.
        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            Object asset;
            assets.TryGetValue(path, out asset);
            return asset;
        }

        public static Object Load(string path, Type type)
        {
            Object asset = Load(path);
            return type.IsInstanceOfType(asset) ? asset : null;
        }
    }

    // Kept in memory.
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }
    }

    public static class Application
    {
        // The host chooses these.
        public static string persistentDataPath { get; set; }
        public static string identifier { get; set; }
        public static string companyName { get; set; }

        // The scene asked for last.
        public static string loadedLevelName { get; private set; }

        // The address last handed to the phone.
        public static string openedURL { get; private set; }

        public static void LoadLevelAsync(string levelName)
        {
            // Only the name is recorded: no scene is loaded and the objects in play stay, unlike
            // Unity.
            loadedLevelName = levelName;
        }

        public static void OpenURL(string url)
        {
            // Nothing is opened here; the address is only kept and printed, unlike Unity, which
            // passes it on to the system.
            openedURL = url;
            Console.WriteLine("OpenURL " + url);
        }
    }

    // For the host alone: Unity's player loop and its asset folder.
    public static class Host
    {
        // Start for the behaviours that have not started, Update for all active ones, then the frame's destroys.
        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject go in GameObject.all)
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is MonoBehaviour)
                        {
                            behaviours.Add((MonoBehaviour)c);
                        }
                    }
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour && behaviour.gameObject.activeInHierarchy && !behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.Call("Update");
                }
            }
            Object.EndOfFrame();
        }

        // Register before adding behaviours: an asset's behaviours wake only in its copies.
        public static void Register(string path, Object asset)
        {
            GameObject go = asset as GameObject;
            if (go)
            {
                go.isAsset = true;
            }
            Resources.assets[path] = asset;
        }

        public static void UnloadScene()
        {
            foreach (GameObject go in GameObject.all.ToArray())
            {
                if (!go.transform.parent)
                {
                    go.DestroyNow();
                }
            }
            Object.EndOfFrame();
            PlayerPrefs.ints.Clear();
            Resources.assets.Clear();
        }
    }
}
