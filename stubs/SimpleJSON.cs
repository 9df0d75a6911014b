// Stand-in for the SimpleJSON library (namespace SimpleJSON: JSON, JSONNode, JSONArray, JSONClass,
// JSONData). Not the library: written from this project's callers, parsing is handed to
// System.Text.Json and the result turned into a JSONNode tree.
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON;

public static class JSON
{
    /// <summary>Throws on malformed text, as System.Text.Json does.</summary>
    public static JSONNode Parse(string text)
    {
        using (JsonDocument doc = JsonDocument.Parse(text)) return From(doc.RootElement);
    }

    static JSONNode From(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                var o = new JSONClass();
                foreach (JsonProperty p in e.EnumerateObject()) o.items[p.Name] = From(p.Value);
                return o;
            case JsonValueKind.Array:
                var a = new JSONArray();
                foreach (JsonElement item in e.EnumerateArray()) a.items.Add(From(item));
                return a;
            case JsonValueKind.String: return new JSONData(e.GetString());
            case JsonValueKind.Number:
            case JsonValueKind.True:
            case JsonValueKind.False: return new JSONData(e.GetRawText());
            default: return JSONNode.Missing;
        }
    }
}

/// <summary>A missing key (or a JSON null) gives a node equal to null, with Value "", whose
/// indexers give missing nodes again and which converts to a null string.</summary>
public class JSONNode
{
    internal static readonly JSONNode Missing = new JSONNode();

    public virtual JSONNode this[string key] => Missing;
    public virtual string Value => "";

    public int AsInt => (int)AsLong;
    public long AsLong
    {
        get
        {
            if (long.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out long l)) return l;
            return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? (long)d : 0;
        }
    }
    public JSONArray AsArray => this as JSONArray;
    public JSONClass AsObject => this as JSONClass;

    bool IsNull => ReferenceEquals(this, Missing);

    public static implicit operator string(JSONNode node) => node is null || node.IsNull ? null : node.Value;

    public static bool operator ==(JSONNode a, object b)
    {
        bool aNull = a is null || a.IsNull;
        if (b is null || (b is JSONNode n && n.IsNull)) return aNull;
        if (aNull) return false;
        if (b is string s) return a is JSONData && a.Value == s;
        if (b is JSONData d) return a is JSONData && a.Value == d.Value;
        return ReferenceEquals(a, b);
    }
    public static bool operator !=(JSONNode a, object b) => !(a == b);
    public override bool Equals(object obj) => this == obj;
    public override int GetHashCode() => IsNull ? 0 : this is JSONData ? Value.GetHashCode() : base.GetHashCode();
}

public class JSONArray : JSONNode
{
    internal readonly List<JSONNode> items = new List<JSONNode>();
    public JSONNode this[int index] => index >= 0 && index < items.Count ? items[index] : Missing;
    public int Count => items.Count;
}

public class JSONClass : JSONNode
{
    internal readonly Dictionary<string, JSONNode> items = new Dictionary<string, JSONNode>();
    public override JSONNode this[string key] => key != null && items.TryGetValue(key, out JSONNode n) ? n : Missing;
}

/// <summary>A string, number or bool; numbers and bools keep their JSON text as Value.</summary>
public class JSONData : JSONNode
{
    readonly string value;
    internal JSONData(string value) { this.value = value ?? ""; }
    public override string Value => value;
}
