// Stand-in for the game engine's scripting API (namespace UnityEngine); the engine itself is not here.
// This part: the immediate-mode GUI (GUI, GUILayout, GUIStyle, GUISkin), GUIText, GUITexture,
// Texture and Texture2D. Nothing is drawn: each Label, Button and Toggle records its
// text for the frame (GUI.shown), and GUI.Press makes the next Button or Toggle with a text react.
using System.Collections.Generic;

namespace UnityEngine;

public class GUIStyle { }

public class GUISkin
{
    readonly Dictionary<string, GUIStyle> styles = new();

    public GUIStyle GetStyle(string styleName)
    {
        if (!styles.TryGetValue(styleName, out var style)) styles[styleName] = style = new GUIStyle();
        return style;
    }
}

public sealed class GUILayoutOption
{
    internal GUILayoutOption() { }
}

public static class GUI
{
    static List<string> current = new();
    static readonly List<string> presses = new();

    public static GUISkin skin { get; set; } = new GUISkin();

    // Host side: the texts recorded in the most recent OnGUI pass.
    public static IReadOnlyList<string> shown => current;
    // Host side: the next Button with this text returns true once (a Toggle flips once).
    public static void Press(string text) => presses.Add(text);

    internal static void Record(string text) { if (text != null) current.Add(text); }
    internal static bool Pressed(string text)
    {
        Record(text);
        return presses.Remove(text);
    }
    internal static void BeginFrame() => current = new List<string>();
    internal static void Reset() { current = new List<string>(); presses.Clear(); skin = new GUISkin(); }
}

public static class GUILayout
{
    public static void BeginArea(Rect screenRect) { }
    public static void EndArea() { }
    public static void BeginHorizontal(params GUILayoutOption[] options) { }
    public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
    public static void EndHorizontal() { }
    public static void BeginVertical(params GUILayoutOption[] options) { }
    public static void EndVertical() { }
    // No content is laid out, so only the top and left edges hold the position.
    public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style) => new Vector2(Mathf.Max(scrollPosition.x, 0), Mathf.Max(scrollPosition.y, 0));
    public static void EndScrollView() { }
    public static void Space(float pixels) { }
    public static void FlexibleSpace() { }

    public static void Label(string text, params GUILayoutOption[] options) => GUI.Record(text);
    public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.Record(text);
    public static void Box(Texture image, GUIStyle style, params GUILayoutOption[] options) { }
    public static bool Button(string text, params GUILayoutOption[] options) => GUI.Pressed(text);
    public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.Pressed(text);
    public static bool Toggle(bool value, string text, params GUILayoutOption[] options) => GUI.Pressed(text) ? !value : value;
    public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
    {
        return Mathf.Clamp(value, Mathf.Min(leftValue, rightValue), Mathf.Max(leftValue, rightValue));
    }

    public static GUILayoutOption Width(float width) => new GUILayoutOption();
    public static GUILayoutOption Height(float height) => new GUILayoutOption();
    public static GUILayoutOption MinWidth(float minWidth) => new GUILayoutOption();
    public static GUILayoutOption MaxHeight(float maxHeight) => new GUILayoutOption();
}

// Placed by its transform in viewport units: the rect centred at position (x, y in 0..1 of the
// screen) with the size localScale (x, y as fractions of the screen).
public class GUIElement : Behaviour
{
    public bool HitTest(Vector3 screenPosition)
    {
        Vector3 p = transform.position, s = transform.localScale;
        float x = screenPosition.x / Screen.width, y = screenPosition.y / Screen.height;
        return Mathf.Abs(x - p.x) <= Mathf.Abs(s.x) / 2 && Mathf.Abs(y - p.y) <= Mathf.Abs(s.y) / 2;
    }
}

public class GUIText : GUIElement
{
    public string text { get; set; } = "";
}

public class GUITexture : GUIElement
{
    public Texture texture { get; set; }
}

// Blank textures.
public class Texture : Object { }

public class Texture2D : Texture
{
    public Texture2D(int width, int height) { }
}
