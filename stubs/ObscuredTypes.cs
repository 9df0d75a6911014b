// Stand-in for the Anti-Cheat Toolkit's obscured types (CodeStage.AntiCheat.ObscuredTypes). Not
// the toolkit: written from this project's callers, values are held and stored as they are, with
// no encryption and no cheat detection.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes;

public struct ObscuredLong
{
    readonly long value;
    ObscuredLong(long value) { this.value = value; }
    public static implicit operator ObscuredLong(long value) => new ObscuredLong(value);
    public static implicit operator long(ObscuredLong o) => o.value;
}

public struct ObscuredBool
{
    readonly bool value;
    ObscuredBool(bool value) { this.value = value; }
    public static implicit operator ObscuredBool(bool value) => new ObscuredBool(value);
    public static implicit operator bool(ObscuredBool o) => o.value;
}

/// <summary>PlayerPrefs under the same keys, values stored as they are.</summary>
public static class ObscuredPrefs
{
    public static void SetInt(string key, int value) => PlayerPrefs.SetInt(key, value);
    public static int GetInt(string key, int defaultValue = 0) => PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) : defaultValue;
}
