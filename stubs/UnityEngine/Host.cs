// A plain stand-in for the Unity engine, not Unity: the host's part, which Unity itself does. It
// steps frames (Start, Update, then the coroutines), holds the input and the screen, and says
// whether the game quit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static double time;
        internal static float deltaTime;
        internal static int frame;
        internal static HashSet<string> keysDown = new HashSet<string>();
        static HashSet<string> keysPressed = new HashSet<string>();
        internal static readonly bool[] buttonsHeld = new bool[3];
        internal static bool[] buttonsDown = new bool[3];
        static bool[] buttonsPressed = new bool[3];

        /// <summary>Where the mouse is, in screen pixels.</summary>
        public static Vector3 MousePosition;
        /// <summary>The texture that the game last gave Cursor.SetCursor.</summary>
        public static Texture2D CursorTexture { get; internal set; }
        /// <summary>Whether the game called Application.Quit().</summary>
        public static bool Quitted { get; internal set; }
        /// <summary>Every live object, in the order they were made.</summary>
        public static IEnumerable<GameObject> Objects { get { return objects.ToList(); } }

        /// <summary>Drops every object, coroutine, input and screen state; PlayerPrefs stay.</summary>
        public static void Reset()
        {
            foreach (var aObject in objects.ToList()) aObject.DestroyTree();
            behaviours.Clear();
            coroutines.Clear();
            time = 0;
            deltaTime = 0;
            keysPressed.Clear();
            Array.Clear(buttonsHeld);
            Array.Clear(buttonsPressed);
            MousePosition = Vector3.zero;
            CursorTexture = null;
            Quitted = false;
            Screen.SetResolution(1280, 960, false);
            AudioListener.volume = 1.0f;
        }

        /// <summary>Presses a key ("3", or "[3]" on the keypad); GetKeyDown sees it in the next frame.</summary>
        public static void PressKey(string theKey)
        {
            keysPressed.Add(theKey);
        }

        /// <summary>Holds or releases a mouse button; a new hold is a GetMouseButtonDown in the next frame.</summary>
        public static void SetMouseButton(int theButton, bool theHeld)
        {
            buttonsPressed[theButton] |= theHeld && !buttonsHeld[theButton];
            buttonsHeld[theButton] = theHeld;
        }

        public static void Frame(float theDeltaTime)
        {
            ++frame;
            time += theDeltaTime;
            deltaTime = theDeltaTime;
            keysDown = keysPressed;
            keysPressed = new HashSet<string>();
            buttonsDown = buttonsPressed;
            buttonsPressed = new bool[3];

            for (var aCount = -1; aCount != 0;)
            {
                aCount = 0;
                foreach (var aBehaviour in Live())
                {
                    if (!aBehaviour.started)
                    {
                        aBehaviour.started = true;
                        ++aCount;
                        Call(aBehaviour, "Start");
                    }
                }
            }
            foreach (var aBehaviour in Live())
            {
                if (aBehaviour.started && Running(aBehaviour)) Call(aBehaviour, "Update");
            }
            foreach (var aCoroutine in coroutines.ToList())
            {
                if (!aCoroutine.stopped && aCoroutine.yieldFrame < frame && Ready(aCoroutine.routine.Current))
                    Step(aCoroutine);
            }
            coroutines.RemoveAll(c => c.stopped);
            behaviours.RemoveAll(b => b.destroyed);
            keysDown.Clear();
            buttonsDown = new bool[3];
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            return behaviours.ToList().Where(Running);
        }

        static bool Running(MonoBehaviour theBehaviour)
        {
            return !theBehaviour.destroyed && theBehaviour.enabled && theBehaviour.gameObject.activeInHierarchy;
        }

        static bool Ready(object theYield)
        {
            if (theYield is WaitForSeconds aWait) return aWait.until <= time;
            if (theYield is WaitUntil aUntil) return aUntil.predicate();
            return true;
        }

        internal static MethodInfo Method(Type theType, string theName, int theArgCount)
        {
            if (!methods.TryGetValue((theType, theName, theArgCount), out var aMethod))
            {
                aMethod = theType.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == theName && m.GetParameters().Length == theArgCount);
                methods[(theType, theName, theArgCount)] = aMethod;
            }
            return aMethod;
        }

        /// <summary>Calls a script's method, if it has one, letting its exceptions through unwrapped.</summary>
        internal static object Invoke(MethodInfo theMethod, MonoBehaviour theBehaviour, object[] theArgs)
        {
            return theMethod?.Invoke(theBehaviour, BindingFlags.DoNotWrapExceptions, null, theArgs, null);
        }

        static void Call(MonoBehaviour theBehaviour, string theName)
        {
            Invoke(Method(theBehaviour.GetType(), theName, 0), theBehaviour, new object[0]);
        }

        /// <summary>Awake once, then OnEnable while the object stays active.</summary>
        internal static void Wake(MonoBehaviour theBehaviour)
        {
            if (!theBehaviour.awoken)
            {
                theBehaviour.awoken = true;
                Call(theBehaviour, "Awake");
            }
            if (Running(theBehaviour)) Call(theBehaviour, "OnEnable");
        }

        internal static List<(GameObject, bool)> Snapshot(GameObject theObject)
        {
            return theObject.Tree().Select(g => (g, g.activeInHierarchy)).ToList();
        }

        /// <summary>Wakes the behaviours of objects that became active; stops the coroutines of those that did not stay.</summary>
        internal static void Activate(List<(GameObject, bool)> theBefore)
        {
            foreach (var (aObject, aWasActive) in theBefore)
            {
                var aActive = aObject.activeInHierarchy;
                if (aActive == aWasActive || aObject.destroyed) continue;
                foreach (var aBehaviour in aObject.components.OfType<MonoBehaviour>().ToList())
                {
                    if (aActive)
                    {
                        if (!aBehaviour.destroyed && aObject.activeInHierarchy) Wake(aBehaviour);
                    }
                    else
                    {
                        StopCoroutines(aBehaviour, null);
                    }
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour theOwner, string theName, object[] theArgs)
        {
            var aMethod = Method(theOwner.GetType(), theName, theArgs.Length);
            if (aMethod == null || !theOwner.gameObject.activeInHierarchy) return null;
            var aCoroutine = new Coroutine { owner = theOwner, name = theName };
            aCoroutine.routine = (IEnumerator)Invoke(aMethod, theOwner, theArgs);
            coroutines.Add(aCoroutine);
            Step(aCoroutine);
            return aCoroutine;
        }

        static void Step(Coroutine theCoroutine)
        {
            if (theCoroutine.routine.MoveNext())
            {
                theCoroutine.yieldFrame = frame;
                if (theCoroutine.routine.Current is WaitForSeconds aWait) aWait.until = time + aWait.seconds;
            }
            else
            {
                theCoroutine.stopped = true;
            }
        }

        /// <summary>Stops the owner's coroutines of that name, or all of them for a null name.</summary>
        internal static void StopCoroutines(Component theOwner, string theName)
        {
            foreach (var aCoroutine in coroutines)
            {
                if (aCoroutine.owner == theOwner && (theName == null || aCoroutine.name == theName)) aCoroutine.stopped = true;
            }
        }
    }
}
