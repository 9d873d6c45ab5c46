// A plain stand-in for the Unity engine, not Unity: objects, components, the behaviours' life
// cycle and coroutines, as far as the game's scripts call them. The frame loop is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { DontRequireReceiver }

    public class Object
    {
        internal bool destroyed;
        string itsName;

        public virtual string name { get { return itsName; } set { itsName = value; } }

        public static implicit operator bool(Object theObject)
        {
            return theObject != null && !theObject.destroyed;
        }

        /// <summary>
        /// Destroy acts at once here and removes the object or component immediately, while Unity
        /// destroys it at the end of the current frame.
        /// </summary>
        public static void Destroy(Object theObject)
        {
            if (theObject is GameObject aGameObject)
            {
                aGameObject.DestroyTree();
            }
            else if (theObject is Component aComponent && !aComponent.destroyed)
            {
                aComponent.destroyed = true;
                aComponent.gameObject.components.Remove(aComponent);
                Host.StopCoroutines(aComponent, null);
            }
        }

        /// <summary>Copies a GameObject with its children and their components' field values.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject can be copied here: a component passed in fails the cast, while
            // Unity copies the component's object and returns the copy's component.
            GameObject aCopy = ((GameObject)(Object)original).Copy(null);
            Host.Activate(aCopy.Tree().Select(g => (g, false)).ToList());
            return (T)(Object)aCopy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Host.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value != activeSelf)
            {
                var aBefore = Host.Snapshot(this);
                activeSelf = value;
                Host.Activate(aBefore);
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var aComponent = new T();
            aComponent.gameObject = this;
            components.Add(aComponent);
            if (aComponent is MonoBehaviour aBehaviour)
            {
                Host.behaviours.Add(aBehaviour);
                if (activeInHierarchy) Host.Wake(aBehaviour);
            }
            return aComponent;
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>Active objects only.</summary>
        public static GameObject Find(string name)
        {
            return Host.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (var aChild in transform.children.ToList())
                foreach (var aObject in aChild.gameObject.Tree()) yield return aObject;
        }

        internal void DestroyTree()
        {
            if (destroyed) return;
            foreach (var aObject in Tree().ToList())
            {
                aObject.destroyed = true;
                Host.objects.Remove(aObject);
                foreach (var aComponent in aObject.components.ToList()) Destroy(aComponent);
            }
            transform.parent = null;
        }

        internal GameObject Copy(Transform theParent)
        {
            var aCopy = new GameObject(theParent == null ? name + "(Clone)" : name);
            aCopy.activeSelf = activeSelf;
            aCopy.transform.parent = theParent;
            aCopy.transform.localPosition = transform.localPosition;
            foreach (var aComponent in components.Skip(1))
            {
                var aNew = (Component)Activator.CreateInstance(aComponent.GetType());
                aNew.gameObject = aCopy;
                // The scripts' public fields and the engine components' own; not the life cycle's.
                for (var aType = aComponent.GetType(); aType != typeof(MonoBehaviour) && aType != typeof(Component); aType = aType.BaseType)
                    foreach (var aField in aType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (aField.IsPublic || aType.Assembly == typeof(Object).Assembly)
                            aField.SetValue(aNew, aField.GetValue(aComponent));
                aCopy.components.Add(aNew);
                if (aNew is MonoBehaviour aBehaviour) Host.behaviours.Add(aBehaviour);
            }
            foreach (var aChild in transform.children) aChild.gameObject.Copy(aCopy.transform);
            return aCopy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            Send(methodName, new object[0]);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            Send(methodName, new[] { value });
        }

        void Send(string theName, object[] theArgs)
        {
            foreach (var aBehaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
                Host.Invoke(Host.Method(aBehaviour.GetType(), theName, theArgs.Length), aBehaviour, theArgs);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform itsParent;
        public Vector3 localPosition;

        public Transform parent
        {
            get { return itsParent; }
            set
            {
                var aBefore = Host.Snapshot(gameObject);
                itsParent?.children.Remove(this);
                itsParent = value;
                value?.children.Add(this);
                Host.Activate(aBefore);
            }
        }

        /// <summary>World position: the parent's position plus the local one (no rotation or scale).</summary>
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        /// <summary>A child's name, or a path of names such as "A/B".</summary>
        public Transform Find(string n)
        {
            Transform aFound = this;
            foreach (var aName in n.Split('/'))
            {
                aFound = aFound?.children.FirstOrDefault(t => t.name == aName);
            }
            return aFound;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// enabled is a plain field here, so turning it off or on calls no OnDisable or OnEnable,
        /// as Unity's enabled property does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(string methodName)
        {
            return Host.StartCoroutine(this, methodName, new object[0]);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            return Host.StartCoroutine(this, methodName, new[] { value });
        }

        public void StopCoroutine(string methodName)
        {
            Host.StopCoroutines(this, methodName);
        }

        public static void print(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal string name;
        internal IEnumerator routine;
        internal int yieldFrame;
        internal bool stopped;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        internal double until;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitUntil
    {
        internal readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }
    }
}
