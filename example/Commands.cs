using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A person's actions on the running game. An object is named by its name or by the end of its
/// path, e.g. "PanItem2/Get".
/// </summary>
public static class Commands
{
    /// <summary>Invokes onClick of the first active, enabled, interactable button of that name.</summary>
    public static bool Click(string name)
    {
        Button button = FirstActive<Button>(name, b => b.interactable);
        if (button != null) button.onClick.Invoke();
        return button != null;
    }

    /// <summary>Sets the text of the first active, enabled input field of that name.</summary>
    public static bool Type(string name, string text)
    {
        InputField field = FirstActive<InputField>(name, f => true);
        if (field != null) field.text = text;
        return field != null;
    }

    /// <summary>"name: text" for each active, enabled, non-empty Text under the named objects, or under every root.</summary>
    public static List<string> Show(string name = null)
    {
        List<string> lines = new List<string>();
        IEnumerable<GameObject> tops = name == null
            ? HostLoop.Objects.Where(o => o.transform.parent == null)
            : Named(name);
        foreach (GameObject top in tops) Collect(top, lines);
        return lines;
    }

    /// <summary>Mouse down at the first point, a drag over ten frames, up at the second: one input a frame.</summary>
    public static IEnumerable<Action> Swipe(Vector3 from, Vector3 to)
    {
        const int steps = 10;
        yield return () => HostLoop.SetMouse(from, true);
        for (int i = 1; i <= steps; i++)
        {
            Vector3 at = Vector3.Lerp(from, to, (float)i / steps);
            yield return () => HostLoop.SetMouse(at, true);
        }
        yield return () => HostLoop.SetMouse(to, false);
    }

    static void Collect(GameObject go, List<string> lines)
    {
        if (!go.activeInHierarchy) return;
        Text text = Own<Text>(go);
        if (text != null && text.enabled && !string.IsNullOrEmpty(text.text)) lines.Add(go.name + ": " + text.text);
        foreach (Transform child in go.transform) Collect(child.gameObject, lines);
    }

    static T FirstActive<T>(string name, Func<T, bool> usable) where T : Behaviour
    {
        return Named(name).Select(Own<T>).FirstOrDefault(c => c != null && c.isActiveAndEnabled && usable(c));
    }

    static IEnumerable<GameObject> Named(string name)
    {
        return HostLoop.Objects.Where(o => o.activeInHierarchy && (o.name == name || Path(o).EndsWith("/" + name)));
    }

    static string Path(GameObject go)
    {
        Transform parent = go.transform.parent;
        return parent == null ? go.name : Path(parent.gameObject) + "/" + go.name;
    }

    // GetComponent would add a missing stand-in component, so look without making one.
    static T Own<T>(GameObject go) where T : Component
    {
        T found = go.GetComponentInChildren<T>();
        return found != null && found.gameObject == go ? found : null;
    }
}
