// A plain stand-in for the Unity engine, not Unity: time, input, screen, camera, cursor,
// application, PlayerPrefs, the 2D point test, sprites, textures, text assets and silent audio.
// Nothing is drawn and nothing is heard.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get { return (float)Host.time; } }
        public static float deltaTime { get { return Host.deltaTime; } }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get { return Host.MousePosition; } }
        public static bool GetKeyDown(string name) { return Host.keysDown.Contains(name); }
        public static bool GetMouseButton(int button) { return Host.buttonsHeld[button]; }
        public static bool GetMouseButtonDown(int button) { return Host.buttonsDown[button]; }
    }

    public struct Resolution
    {
        public int width;
        public int height;
    }

    public static class Screen
    {
        /// <summary>
        /// These sizes are fixed starting values in this stub, unlike Unity, where Screen.width and
        /// height report the actual window.
        /// </summary>
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 960;
        public static bool fullScreen { get; private set; }
        /// <summary>The desktop's resolution.</summary>
        public static Resolution currentResolution { get { return new Resolution { width = 1920, height = 1080 }; } }

        /// <summary>
        /// The new size applies at once in this stub, while Unity applies SetResolution when the
        /// current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    /// <summary>An orthographic camera; the aspect comes from the Screen.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5.0f;

        /// <summary>
        /// Returns the first active object that has a Camera, with no tag check, whereas Unity's
        /// Camera.main looks for an enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get { return Host.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }

        float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var aCentre = transform.position;
            return new Vector3(aCentre.x + (position.x / Screen.width * 2 - 1) * HalfWidth,
                               aCentre.y + (position.y / Screen.height * 2 - 1) * orthographicSize, aCentre.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var aCentre = transform.position;
            return new Vector3(((position.x - aCentre.x) / HalfWidth + 1) / 2 * Screen.width,
                               ((position.y - aCentre.y) / orthographicSize + 1) / 2 * Screen.height, position.z - aCentre.z);
        }
    }

    public class Texture2D : Object
    {
        public int width { get; }
        public int height { get; }

        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public enum CursorMode { Auto }

    public static class Cursor
    {
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { Host.CursorTexture = texture; }
    }

    public enum RuntimePlatform { WindowsPlayer, LinuxPlayer }

    public static class Application
    {
        /// <summary>
        /// Fixed values in this stub: never the editor and always LinuxPlayer, whatever the
        /// machine.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        /// <summary>
        /// Only raises a flag that the host can read, and the process keeps running, unlike Quit in
        /// a Unity player.
        /// </summary>
        public static void Quit() { Host.Quitted = true; }
    }

    /// <summary>Kept in memory and written through to playerprefs.txt in the working directory.</summary>
    public static class PlayerPrefs
    {
        const string itsFile = "playerprefs.txt";
        static Dictionary<string, int> itsValues;

        static Dictionary<string, int> Values
        {
            get
            {
                if (itsValues == null)
                {
                    itsValues = new Dictionary<string, int>();
                    if (File.Exists(itsFile))
                        foreach (var aLine in File.ReadAllLines(itsFile).Where(l => l.Contains('=')))
                            itsValues[aLine.Substring(0, aLine.LastIndexOf('='))] = int.Parse(aLine.Substring(aLine.LastIndexOf('=') + 1));
                }
                return itsValues;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out var aValue) ? aValue : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        static void Save()
        {
            File.WriteAllLines(itsFile, itsValues.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        /// <summary>With a zero direction: the enabled box of an active object that holds the point, the nearest (lowest z) first.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            // The direction is ignored and only the origin point is tested, while Unity casts a
            // ray along the direction.
            var aHit = Host.objects.Where(g => g.activeInHierarchy)
                .Select(g => g.GetComponent<BoxCollider2D>())
                .Where(c => c != null && c.enabled && Box(c).Contains(origin))
                .OrderBy(c => c.transform.position.z).FirstOrDefault();
            return new RaycastHit2D { collider = aHit };
        }

        static Rect Box(BoxCollider2D theCollider)
        {
            var aCentre = theCollider.transform.position;
            return new Rect(aCentre.x - theCollider.size.x / 2, aCentre.y - theCollider.size.y / 2, theCollider.size.x, theCollider.size.y);
        }
    }

    public enum SpriteMeshType { FullRect }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType)
        {
            return new Sprite { texture = texture, rect = rect };
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
        {
            return Create(texture, rect, pivot, pixelsPerUnit, extrude, meshType);
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Vector2 size;
        public Color color = Color.white;
        public bool enabled = true;
    }

    public class TextAsset : Object
    {
        public string text { get; }

        public TextAsset(string text) { this.text = text; }
    }

    /// <summary>Silent: only its name is kept.</summary>
    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name };
        }
    }

    /// <summary>Plays nothing; it only keeps its state.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1.0f;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public static class AudioListener
    {
        public static float volume = 1.0f;
    }
}
