// Stand-in for NGUI 3.x helpers (global namespace): NGUITools, NGUIMath, NGUIText, RealTime.
using UnityEngine;

public static class NGUITools
{
    // The UI sound volume, kept in PlayerPrefs like NGUI does.
    public static float soundVolume
    {
        get { return PlayerPrefs.GetFloat("Sound", 1f); }
        set { PlayerPrefs.SetFloat("Sound", value); }
    }

    // Instantiates the prefab as a child of parent (local transform reset, parent's layer).
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.SetParent(parent.transform, false);
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    public static void SetLayer(GameObject go, int layer)
    {
        go.layer = layer;
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; ++i) SetLayer(t.GetChild(i).gameObject, layer);
    }

    public static T AddMissingComponent<T>(GameObject go) where T : Component
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        return comp;
    }

    internal static T FindInParents<T>(Transform t) where T : Component
    {
        for (; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null) return comp;
        }
        return null;
    }
}

public static class NGUIMath
{
    // Frame-rate independent approach of `to`: the remaining distance shrinks by e^(-strength * deltaTime).
    public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
    {
        return Vector3.Lerp(from, to, 1f - Mathf.Exp(-strength * deltaTime));
    }

    // Bounds (min, max corners) of the active widgets under content, in relativeTo's local space.
    internal static bool CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, out Vector3 min, out Vector3 max)
    {
        min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
        max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
        bool any = false;
        foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>())
        {
            for (int c = 0; c < 4; ++c)
            {
                Vector3 corner = new Vector3((c & 1) == 0 ? -w.width * 0.5f : w.width * 0.5f, (c & 2) == 0 ? -w.height * 0.5f : w.height * 0.5f, 0f);
                Vector3 p = relativeTo.InverseTransformPoint(w.transform.TransformPoint(corner));
                min = Vector3.Min(min, p);
                max = Vector3.Max(max, p);
            }
            any = true;
        }
        if (!any) min = max = Vector3.zero;
        return any;
    }
}

public static class NGUIText
{
    // If an encoding symbol ([b], [-], [ff0000], [url=...], ...) starts at index, moves index past it.
    public static bool ParseSymbol(string text, ref int index)
    {
        if (index < 0 || index + 2 >= text.Length || text[index] != '[') return false;
        int close = text.IndexOf(']', index + 1);
        if (close < 0) return false;
        string s = text.Substring(index + 1, close - index - 1);
        bool known;
        switch (s)
        {
            case "-": case "b": case "i": case "u": case "s": case "c": case "sub": case "sup":
            case "/b": case "/i": case "/u": case "/s": case "/c": case "/sub": case "/sup": case "/url":
                known = true;
                break;
            default:
                known = s.StartsWith("url=") || ((s.Length == 2 || s.Length == 6 || s.Length == 8) && IsHex(s));
                break;
        }
        if (known) index = close + 1;
        return known;
    }

    static bool IsHex(string s)
    {
        foreach (char c in s)
        {
            if (!((c >= '0' && c <= '9') || (c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F'))) return false;
        }
        return true;
    }
}

// Time that ignores the time scale.
public static class RealTime
{
    public static float time { get { return Time.realtimeSinceStartup; } }

    public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
