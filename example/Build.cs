using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The host's scene-building helpers: plain objects, widgets, buttons with their listeners, and
/// blank placeholders for art and for fields a scene leaves unassigned.
/// </summary>
public static class Build
{
    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0) where T : Component
    {
        return Obj(name, parent, x, y).AddComponent<T>();
    }

    public static GameObject Prefab(string name)
    {
        return Engine.MakePrefab(new GameObject(name));
    }

    public static Button Button(string name, Transform parent, UnityAction onClick)
    {
        Button button = Add<Button>(name, parent);
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// Gives every unassigned object field of the component a blank child object named after the
    /// field: a GameObject, a component of the field's type, or a blank sprite, clip or material.
    /// </summary>
    public static T Fill<T>(T component) where T : Component
    {
        foreach (FieldInfo f in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (f.GetValue(component) is UnityEngine.Object existing && existing != null) continue;
            Type t = f.FieldType;
            if (t == typeof(GameObject)) f.SetValue(component, Obj(f.Name, component.transform));
            else if (typeof(Component).IsAssignableFrom(t)) f.SetValue(component, AddComponent(Obj(f.Name, component.transform), t));
            else if (typeof(UnityEngine.Object).IsAssignableFrom(t))
            {
                var blank = (UnityEngine.Object)Activator.CreateInstance(t);
                blank.name = f.Name;
                f.SetValue(component, blank);
            }
        }
        return component;
    }

    static Component AddComponent(GameObject go, Type type)
    {
        MethodInfo add = typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type);
        return (Component)add.Invoke(go, null);
    }
}
