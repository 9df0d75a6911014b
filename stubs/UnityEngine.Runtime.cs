// Stand-in for the game engine's scripting API (namespace UnityEngine); the engine itself is not here.
// This part: Time, Input, Screen, Camera, Debug, PlayerPrefs, Application, WWW/WWWForm, 2D physics
// (Rigidbody2D, colliders, trigger entry), Renderer, ParticleSystem, AudioSource, enums, attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;

namespace UnityEngine;

public static class Time
{
    internal static double now, real;

    public static float time => (float)now;
    public static float deltaTime { get; internal set; }
    public static float unscaledDeltaTime { get; internal set; }
    public static float timeScale { get; set; } = 1f;
    public static float realtimeSinceStartup => (float)real;
    public static int frameCount { get; internal set; }

    internal static void Advance(double dt)
    {
        frameCount++;
        real += dt;
        unscaledDeltaTime = (float)dt;
        double scaled = dt * (double)(decimal)timeScale;
        deltaTime = (float)scaled;
        now += scaled;
    }

    // Real time since startup goes on across resets, as in one process, so a real-time stamp that
    // a static keeps from an earlier run (EscapeButtonCheck's back-key gap) is never far ahead.
    internal static void Reset()
    {
        now = 0;
        deltaTime = unscaledDeltaTime = 0;
        timeScale = 1f;
        frameCount = 0;
    }
}

public enum TouchPhase { Began, Moved, Ended }

public enum KeyCode { Escape = 27 }

public struct Touch
{
    public TouchPhase phase { get; set; }
    public Vector2 position { get; set; }
    public Vector2 deltaPosition { get; set; }
}

public static class Input
{
    static Touch[] current = new Touch[0];
    static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

    public static int touchCount => current.Length;
    public static Touch[] touches => (Touch[])current.Clone();
    public static Touch GetTouch(int index) => current[index];
    public static bool GetKey(KeyCode key) => held.Contains(key);

    // Host side: the touches and the keys stay as set until set again.
    public static void SetTouches(params Touch[] touches) => current = touches == null ? new Touch[0] : (Touch[])touches.Clone();
    public static void SetKey(KeyCode key, bool down)
    {
        if (down) held.Add(key); else held.Remove(key);
    }
    internal static void Reset() { current = new Touch[0]; held.Clear(); }
}

public static class Screen
{
    /// <summary>
    /// Settable here and fixed at 1080x1920 until set, unlike Unity, where both are read-only and
    /// report the real window size.
    /// </summary>
    public static int width { get; set; } = 1080;
    public static int height { get; set; } = 1920;
}

// Orthographic only.
public class Camera : Behaviour
{
    public float orthographicSize { get; set; } = 5f;
    public float aspect => (float)Screen.width / Screen.height;

    public Vector3 ViewportToWorldPoint(Vector3 position)
    {
        Vector3 c = transform.position;
        float h = orthographicSize;
        return new Vector3(c.x + (2 * position.x - 1) * h * aspect, c.y + (2 * position.y - 1) * h, c.z + position.z);
    }

    public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
}

public enum LogType { Error, Warning, Log, Exception }

public static class Debug
{
    // Host side: stops the console printing; the log callback is still called.
    public static bool isQuiet;
    static bool inCallback;

    public static void Log(object message) => Write(LogType.Log, Text(message), null);
    public static void LogWarning(object message) => Write(LogType.Warning, Text(message), null);
    public static void LogError(object message) => Write(LogType.Error, Text(message), null);
    public static void LogException(Exception exception)
    {
        Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
    }

    static string Text(object message) => message == null ? "Null" : message.ToString();

    static void Write(LogType type, string text, string stackTrace)
    {
        if (!isQuiet) Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
        var callback = Application.logCallback;
        if (callback == null || inCallback) return;
        inCallback = true;
        try { callback(text, stackTrace ?? new System.Diagnostics.StackTrace(2, false).ToString(), type); }
        catch (Exception e) { if (!isQuiet) Console.WriteLine("Exception in log callback: " + e.Message); }
        finally { inCallback = false; }
    }
}

// Kept in memory only.
public static class PlayerPrefs
{
    static readonly Dictionary<string, object> prefs = new();

    public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
    public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
    public static void SetString(string key, string value) => prefs[key] = value;
    public static void SetInt(string key, int value) => prefs[key] = value;
    public static bool HasKey(string key) => prefs.ContainsKey(key);
    public static void DeleteAll() => prefs.Clear();
}

public static class Application
{
    public delegate void LogCallback(string condition, string stackTrace, LogType type);

    internal static LogCallback logCallback;
    // Host side: the last URL passed to OpenURL.
    public static string lastOpenedURL;
    static string dataPath;
    // A blank 1x1 PNG.
    const string BlankPng = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==";

    /// <summary>
    /// Always false in this stub; Unity gives true while running inside the Editor.
    /// </summary>
    public static bool isEditor => false;
    public static string persistentDataPath
    {
        get
        {
            // A temp folder named for the process in this stub, unlike Unity, whose folder is
            // fixed for the app and kept between runs.
            if (dataPath == null) dataPath = Path.Combine(Path.GetTempPath(), "standin-engine-" + Environment.ProcessId);
            Directory.CreateDirectory(dataPath);
            return dataPath;
        }
    }

    /// <summary>
    /// Writes the same blank image whatever is on screen, unlike Unity, which saves the rendered
    /// frame.
    /// </summary>
    public static void CaptureScreenshot(string filename)
    {
        File.WriteAllBytes(Path.Combine(persistentDataPath, filename), Convert.FromBase64String(BlankPng));
    }

    /// <summary>
    /// Opens nothing in this stub: it only prints the URL and keeps it, where Unity hands it to the
    /// system to open.
    /// </summary>
    public static void OpenURL(string url)
    {
        if (!Debug.isQuiet) Console.WriteLine("OpenURL: " + url);
        lastOpenedURL = url;
    }

    public static void RegisterLogCallback(LogCallback handler) => logCallback = handler;
}

// Fetches at once (the request is synchronous), through the standard proxy settings.
public class WWW : YieldInstruction
{
    static HttpClient client;
    static IWebProxy clientProxy;

    public string text { get; private set; } = "";
    public string error { get; private set; }

    public WWW(string url)
    {
        try
        {
            using (var response = Client().Send(new HttpRequestMessage(HttpMethod.Get, url)))
            using (var body = new MemoryStream())
            {
                response.Content.ReadAsStream().CopyTo(body);
                text = Encoding.UTF8.GetString(body.ToArray());
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
        }
        catch (Exception e) { error = e.Message; }
    }

    // A new client when HttpClient.DefaultProxy was replaced, so a changed proxy is honoured.
    static HttpClient Client()
    {
        var proxy = HttpClient.DefaultProxy;
        if (client == null || !ReferenceEquals(proxy, clientProxy))
        {
            client?.Dispose();
            client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
            clientProxy = proxy;
        }
        return client;
    }
}

public class WWWForm
{
    // Host side: what was added, so a stand-in server can read it.
    public Dictionary<string, string> fields { get; } = new();
    public Dictionary<string, byte[]> binaryData { get; } = new();

    public void AddField(string fieldName, string value) => fields[fieldName] = value;
    /// <summary>
    /// fileName and mimeType are dropped here, unlike Unity, which sends them with the uploaded
    /// part.
    /// </summary>
    public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) => binaryData[fieldName] = contents;
}

public class Rigidbody2D : Component
{
    public Vector2 velocity { get; set; }
}

public class Collider2D : Behaviour { }

public class CircleCollider2D : Collider2D
{
    public float radius { get; set; } = 0.5f;
}

public class BoxCollider2D : Collider2D
{
    public Vector2 size { get; set; } = new Vector2(1, 1);
}

// One physics step: bodies move by velocity; pairs that start to overlap get OnTriggerEnter2D.
internal static class Physics2D
{
    /// <summary>
    /// Any two enabled colliders on different objects raise OnTriggerEnter2D here, with no trigger
    /// flag or Rigidbody2D needed, unlike Unity, which needs both.
    /// </summary>
    internal static void Step(float dt)
    {
        var live = SceneState.LiveObjects();
        foreach (var rb in live.SelectMany(g => g.components.OfType<Rigidbody2D>()).ToArray())
            rb.transform.position += (Vector3)(rb.velocity * dt);
        var colliders = live.SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToArray();
        var touching = new HashSet<(Collider2D, Collider2D)>();
        var entered = new List<(Collider2D, Collider2D)>();
        for (int i = 0; i < colliders.Length; i++)
            for (int j = i + 1; j < colliders.Length; j++)
            {
                Collider2D a = colliders[i], b = colliders[j];
                if (ReferenceEquals(a.gameObject, b.gameObject) || !Overlap(a, b)) continue;
                touching.Add((a, b));
                if (!SceneState.overlaps.Contains((a, b)) && !SceneState.overlaps.Contains((b, a))) entered.Add((a, b));
            }
        SceneState.overlaps = touching;
        foreach (var (a, b) in entered)
        {
            if (a.gameObject.Live && b.gameObject.Live) SceneState.SendToAll(a.gameObject, "OnTriggerEnter2D", b);
            if (a.gameObject.Live && b.gameObject.Live) SceneState.SendToAll(b.gameObject, "OnTriggerEnter2D", a);
        }
    }

    /// <summary>
    /// Shapes sit at the transform position with the size as set, ignoring offset, scale and
    /// rotation, which Unity applies.
    /// </summary>
    static bool Overlap(Collider2D a, Collider2D b)
    {
        Vector2 pa = a.transform.position, pb = b.transform.position;
        if (a is CircleCollider2D ca && b is CircleCollider2D cb)
            return (pa - pb).sqrMagnitude < (ca.radius + cb.radius) * (ca.radius + cb.radius);
        if (a is BoxCollider2D ba && b is BoxCollider2D bb)
            return Mathf.Abs(pa.x - pb.x) < (ba.size.x + bb.size.x) / 2 && Mathf.Abs(pa.y - pb.y) < (ba.size.y + bb.size.y) / 2;
        var circle = a as CircleCollider2D ?? b as CircleCollider2D;
        var box = a as BoxCollider2D ?? b as BoxCollider2D;
        if (circle == null || box == null) return false;
        Vector2 c = circle.transform.position, p = box.transform.position;
        var nearest = new Vector2(Mathf.Clamp(c.x, p.x - box.size.x / 2, p.x + box.size.x / 2), Mathf.Clamp(c.y, p.y - box.size.y / 2, p.y + box.size.y / 2));
        return (nearest - c).sqrMagnitude < circle.radius * circle.radius;
    }
}

public class Renderer : Component
{
    public string sortingLayerName { get; set; } = "Default";
    public int sortingOrder { get; set; }
}

// Its renderer is the Renderer on its GameObject (Component.renderer).
public class ParticleSystem : Component { }

public class AudioSource : Behaviour
{
    public bool mute { get; set; }
}

public enum ScreenOrientation { Portrait }

public sealed class HideInInspector : Attribute { }

public sealed class ExecuteInEditMode : Attribute { }
