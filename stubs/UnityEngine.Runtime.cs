// Stand-in for the game engine's scripting API (namespace UnityEngine); the engine itself is not here.
// This part: Time, Input, Screen, Camera, Debug, PlayerPrefs, Application, WWW/WWWForm, 2D physics
// (Rigidbody2D, colliders, trigger entry), Renderer, ParticleSystem, AudioSource, enums, attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace UnityEngine;

public static class Time
{
    internal static double now, real, sinceLevel;

    public static float time => (float)now;
    public static float deltaTime { get; internal set; }
    public static float unscaledDeltaTime { get; internal set; }
    public static float fixedDeltaTime { get; set; } = 0.02f;
    public static float timeScale { get; set; } = 1f;
    public static float realtimeSinceStartup => (float)real;
    public static float timeSinceLevelLoad => (float)sinceLevel;
    public static int frameCount { get; internal set; }

    internal static void Advance(double dt)
    {
        frameCount++;
        real += dt;
        unscaledDeltaTime = (float)dt;
        double scaled = dt * (double)(decimal)timeScale;
        deltaTime = (float)scaled;
        now += scaled;
        sinceLevel += scaled;
    }

    // Real time since startup goes on across resets, as in one process, so a real-time stamp that
    // a static keeps from an earlier run (EscapeButtonCheck's back-key gap) is never far ahead.
    internal static void Reset()
    {
        now = sinceLevel = 0;
        deltaTime = unscaledDeltaTime = 0;
        fixedDeltaTime = 0.02f;
        timeScale = 1f;
        frameCount = 0;
    }
}

public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

public enum KeyCode
{
    None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
    UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Menu = 319
}

public struct Touch
{
    public int fingerId { get; set; }
    public TouchPhase phase { get; set; }
    public Vector2 position { get; set; }
    public Vector2 deltaPosition { get; set; }
}

public static class Input
{
    static Touch[] current = new Touch[0];
    static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();

    public static int touchCount => current.Length;
    public static Touch[] touches => (Touch[])current.Clone();
    public static Touch GetTouch(int index) => current[index];
    public static bool GetKey(KeyCode key) => held.Contains(key);
    public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);

    // Host side: the touches stay until set again; a key pressed here is "down" for the next frame.
    public static void SetTouches(params Touch[] touches) => current = touches == null ? new Touch[0] : (Touch[])touches.Clone();
    public static void SetKey(KeyCode key, bool down)
    {
        if (!down) held.Remove(key);
        else if (held.Add(key)) pressed.Add(key);
    }
    internal static void EndFrame() => pressed.Clear();
    internal static void Reset() { current = new Touch[0]; held.Clear(); pressed.Clear(); }
}

public static class Screen
{
    public static int width { get; set; } = 1080;
    public static int height { get; set; } = 1920;
}

// Orthographic only.
public class Camera : Behaviour
{
    float? fixedAspect;
    public bool orthographic { get; set; } = true;
    public float orthographicSize { get; set; } = 5f;
    public float aspect
    {
        get => fixedAspect ?? (float)Screen.width / Screen.height;
        set => fixedAspect = value;
    }

    public Vector3 ViewportToWorldPoint(Vector3 position)
    {
        Vector3 c = transform.position;
        float h = orthographicSize;
        return new Vector3(c.x + (2 * position.x - 1) * h * aspect, c.y + (2 * position.y - 1) * h, c.z + position.z);
    }

    public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
}

public enum LogType { Error, Assert, Warning, Log, Exception }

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
    public static float GetFloat(string key, float defaultValue = 0f) => prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
    public static void SetString(string key, string value) => prefs[key] = value;
    public static void SetInt(string key, int value) => prefs[key] = value;
    public static void SetFloat(string key, float value) => prefs[key] = value;
    public static bool HasKey(string key) => prefs.ContainsKey(key);
    public static void DeleteKey(string key) => prefs.Remove(key);
    public static void DeleteAll() => prefs.Clear();
    public static void Save() { }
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

    public static bool isEditor => false;
    public static string persistentDataPath
    {
        get
        {
            if (dataPath == null) dataPath = Path.Combine(Path.GetTempPath(), "standin-engine-" + Environment.ProcessId);
            Directory.CreateDirectory(dataPath);
            return dataPath;
        }
    }

    public static void CaptureScreenshot(string filename)
    {
        File.WriteAllBytes(Path.Combine(persistentDataPath, filename), Convert.FromBase64String(BlankPng));
    }

    public static void OpenURL(string url)
    {
        if (!Debug.isQuiet) Console.WriteLine("OpenURL: " + url);
        lastOpenedURL = url;
    }

    public static void RegisterLogCallback(LogCallback handler) => logCallback = handler;
    public static void Quit() { }
}

// Fetches at once (the request is synchronous), through the standard proxy settings.
public class WWW : YieldInstruction, IDisposable
{
    static HttpClient client;
    static IWebProxy clientProxy;

    public string url { get; private set; }
    public bool isDone => true;
    public string text { get; private set; } = "";
    public byte[] bytes { get; private set; } = new byte[0];
    public string error { get; private set; }

    public WWW(string url) : this(url, null) { }
    public WWW(string url, WWWForm form)
    {
        this.url = url;
        try
        {
            var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (form != null) request.Content = form.ToContent();
            using (var response = Client().Send(request))
            using (var body = new MemoryStream())
            {
                response.Content.ReadAsStream().CopyTo(body);
                bytes = body.ToArray();
                text = Encoding.UTF8.GetString(bytes);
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

    public void Dispose() { }
}

public class WWWForm
{
    readonly Dictionary<string, (string fileName, string mimeType)> files = new();

    // Host side: what was added, so a stand-in server can read it.
    public Dictionary<string, string> fields { get; } = new();
    public Dictionary<string, byte[]> binaryData { get; } = new();

    public void AddField(string fieldName, string value) => fields[fieldName] = value;
    public void AddField(string fieldName, int i) => fields[fieldName] = i.ToString(CultureInfo.InvariantCulture);
    public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
    {
        binaryData[fieldName] = contents;
        files[fieldName] = (fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream");
    }

    internal HttpContent ToContent()
    {
        if (binaryData.Count == 0) return new FormUrlEncodedContent(fields);
        var content = new MultipartFormDataContent();
        foreach (var f in fields) content.Add(new StringContent(f.Value), f.Key);
        foreach (var b in binaryData)
        {
            var part = new ByteArrayContent(b.Value);
            part.Headers.ContentType = MediaTypeHeaderValue.Parse(files[b.Key].mimeType);
            content.Add(part, b.Key, files[b.Key].fileName);
        }
        return content;
    }
}

public class Rigidbody2D : Component
{
    public Vector2 velocity { get; set; }
}

public class Collider2D : Behaviour
{
    public bool isTrigger { get; set; }
    public Rigidbody2D attachedRigidbody => GetComponent<Rigidbody2D>();
}

public class CircleCollider2D : Collider2D
{
    public float radius { get; set; } = 0.5f;
}

public class BoxCollider2D : Collider2D
{
    public Vector2 size { get; set; } = Vector2.one;
}

// One physics step: bodies move by velocity; pairs that start to overlap get OnTriggerEnter2D.
internal static class Physics2D
{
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
    public bool enabled { get; set; } = true;
}

// Its renderer is the Renderer on its GameObject (Component.renderer).
public class ParticleSystem : Component { }

public class AudioSource : Behaviour
{
    public bool mute { get; set; }
    public float volume { get; set; } = 1f;
    public bool isPlaying { get; private set; }
    public void Play() => isPlaying = true;
    public void Stop() => isPlaying = false;
}

public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

public sealed class HideInInspector : Attribute { }

public sealed class SerializeField : Attribute { }

public sealed class ExecuteInEditMode : Attribute { }

public sealed class RequireComponent : Attribute
{
    public readonly Type type;
    public RequireComponent(Type requiredComponent) => type = requiredComponent;
}
