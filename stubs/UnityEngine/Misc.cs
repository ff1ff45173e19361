// Stand-ins for the Unity engine's smaller parts: Camera (orthographic), Screen, Input (set by the
// host), PlayerPrefs (kept in a file), Application, Debug, and parts that only hold what is set so it
// can be read back (Animator, Renderer, Material, LineRenderer, ParticleSystem, AudioSource,
// AudioMixer, NavMeshAgent, Text, InputField, Canvas, Analytics). Nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main => EngineHost.All().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        float Aspect => (float)Screen.width / Screen.height;

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(local.x / (2 * orthographicSize * Aspect) + 0.5f, local.y / (2 * orthographicSize) + 0.5f, local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            var local = new Vector3((position.x / Screen.width - 0.5f) * 2 * orthographicSize * Aspect, (position.y / Screen.height - 0.5f) * 2 * orthographicSize, 0);
            return new Ray(transform.position + transform.rotation * local, transform.forward);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 800 by 600 and writable by the host, whereas Unity's Screen.width and height
        /// are read-only and follow the real window.
        /// </summary>
        public static int width = 800, height = 600;
    }

    /// <summary>Keys, buttons and axes are set by the host; Down and Up hold for the frame after a change.</summary>
    public static class Input
    {
        static readonly HashSet<string> s_now = new HashSet<string>(), s_last = new HashSet<string>();
        static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
        public static Vector3 mousePosition;

        public static void SetKey(string name, bool down) => Set("key:" + name, down);
        public static void SetButton(string name, bool down) => Set("button:" + name, down);
        public static void SetAxis(string name, float value) => s_axes[name] = value;
        static void Set(string id, bool down) { if (down) s_now.Add(id); else s_now.Remove(id); }

        // As in the engine, a key is asked for by its key name ("space", "left ctrl"), and any other
        // name, such as a virtual button's, is refused.
        static readonly HashSet<string> s_keyNames = new HashSet<string>(
            Enumerable.Range('a', 26).Select(c => ((char)c).ToString())
            .Concat(Enumerable.Range(0, 10).Select(i => i.ToString()))
            .Concat(Enumerable.Range(1, 15).Select(i => "f" + i))
            .Concat(Enumerable.Range(0, 7).Select(i => "mouse " + i))
            .Concat(new[] { "up", "down", "left", "right", "space", "return", "enter", "escape", "tab", "backspace", "delete", "insert", "home", "end", "page up", "page down",
                "left shift", "right shift", "left ctrl", "right ctrl", "left alt", "right alt", "left cmd", "right cmd" }));

        static string Key(string name) => s_keyNames.Contains(name) ? "key:" + name : throw new ArgumentException("No key is named " + name);

        public static bool GetKey(string name) => s_now.Contains(Key(name));
        public static bool GetKeyDown(string name) => GetKey(name) && !s_last.Contains(Key(name));
        public static bool GetKeyUp(string name) => !GetKey(name) && s_last.Contains(Key(name));
        /// <summary>
        /// Unset buttons read as false here and unset axes as 0, whereas Unity throws
        /// ArgumentException for names missing from its input settings.
        /// </summary>
        public static bool GetButton(string name) => s_now.Contains("button:" + name);
        public static bool GetButtonDown(string name) => GetButton(name) && !s_last.Contains("button:" + name);
        public static bool GetButtonUp(string name) => !GetButton(name) && s_last.Contains("button:" + name);
        public static float GetAxisRaw(string name) => s_axes.TryGetValue(name, out var v) ? v : 0;

        internal static void EndFrame() { s_last.Clear(); s_last.UnionWith(s_now); }
        internal static void Reset() { s_now.Clear(); s_last.Clear(); s_axes.Clear(); mousePosition = Vector3.zero; }
    }

    /// <summary>Values are written to a file beside the program at every change, so they outlive the run.</summary>
    public static class PlayerPrefs
    {
        public static string path = Path.Combine(AppContext.BaseDirectory, "player.prefs");
        static Dictionary<string, string> s_values;

        static Dictionary<string, string> Values => s_values ??= File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        static void Save() => File.WriteAllLines(path, Values.Select(p => p.Key + "\t" + p.Value));

        public static void SetInt(string key, int value) { Values[key] = value.ToString(); Save(); }
        /// <summary>
        /// Values are kept as strings, so GetInt parses a value saved by SetString, where Unity
        /// returns the default for a key saved as the other type.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }

    public static class Application
    {
        /// <summary>
        /// Taken from the Assembly-CSharp assembly version, whereas Unity returns the version set
        /// in the player settings.
        /// </summary>
        public static string version => Assembly.Load("Assembly-CSharp").GetName().Version.ToString(3);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// Empty here, where Unity draws the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> m_values = new Dictionary<string, object>();
        public void SetFloat(string name, float value) => m_values[name] = value;
        public void SetBool(string name, bool value) => m_values[name] = value;
        public float GetFloat(string name) => m_values.TryGetValue(name, out var v) ? (float)v : 0;
        public bool GetBool(string name) => m_values.TryGetValue(name, out var v) && (bool)v;
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> m_scale = new Dictionary<string, Vector2>(), m_offset = new Dictionary<string, Vector2>();
        public void SetTextureScale(string name, Vector2 value) => m_scale[name] = value;
        public Vector2 GetTextureScale(string name) => m_scale.TryGetValue(name, out var v) ? v : new Vector2(1, 1);
        public void SetTextureOffset(string name, Vector2 value) => m_offset[name] = value;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class LineRenderer : Renderer
    {
        readonly Vector3[] m_positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => m_positions[index] = position;
        public Vector3 GetPosition(int index) => m_positions[index];
    }

    public struct ParticleCollisionEvent
    {
        public Vector3 intersection, velocity;
    }

    public class ParticleSystem : Component
    {
        readonly List<(GameObject other, ParticleCollisionEvent contact)> m_contacts = new List<(GameObject, ParticleCollisionEvent)>();

        /// <summary>The host reports a particle's contact; the system sends OnParticleCollision.</summary>
        public void Collide(GameObject other, Vector3 intersection, Vector3 velocity)
        {
            m_contacts.Add((other, new ParticleCollisionEvent { intersection = intersection, velocity = velocity }));
            gameObject.SendMessage("OnParticleCollision", other);
            m_contacts.Clear();
        }

        public int GetSafeCollisionEventSize() => m_contacts.Count;

        public int GetCollisionEvents(GameObject go, List<ParticleCollisionEvent> collisionEvents)
        {
            collisionEvents.Clear();
            collisionEvents.AddRange(m_contacts.Where(c => c.other == go).Select(c => c.contact));
            return collisionEvents.Count;
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        /// <summary>What PlayClipAtPoint played, and where.</summary>
        public static readonly List<(AudioClip clip, Vector3 position)> s_played = new List<(AudioClip, Vector3)>();
        public bool isPlaying;

        /// <summary>
        /// isPlaying never turns false here, unlike Unity at the clip's end, and PlayClipAtPoint
        /// only records the call instead of creating an object that plays the sound.
        /// </summary>
        public void Play() => isPlaying = true;
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => s_played.Add((clip, position));
    }

    public class Canvas : Behaviour { }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> m_values = new Dictionary<string, float>();
        /// <summary>
        /// Any name is accepted and gives true, where Unity returns false for a parameter the mixer
        /// does not expose.
        /// </summary>
        public bool SetFloat(string name, float value) { m_values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => m_values.TryGetValue(name, out value);
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour { }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) =>
            Debug.Log("Analytics " + customEventName + ": " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
    }
}
