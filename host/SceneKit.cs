/*
 * Builds scene objects in code: Obj makes a named GameObject, optionally parented, and Label and
 * Btn chain it with Add, so each returns a component already placed in the hierarchy.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// Small helpers the scene builders share: objects, components, labels, buttons.
public static class SceneKit
{
    public static GameObject Obj(string name, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent.transform, false);
        return go;
    }

    public static T Add<T>(GameObject go) where T : Component
    {
        return go.AddComponent<T>();
    }

    public static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Add<Text>(Obj(name, parent));
        label.text = text;
        return label;
    }

    // Stretched over its parent (anchors 0,0 to 1,1), as a full-screen blocker is laid out.
    public static GameObject Fill(GameObject go)
    {
        // The cast throws InvalidCastException when the object has only a plain Transform and no
        // RectTransform.
        RectTransform rect = (RectTransform)go.transform;
        rect.anchorMin = new Vector2(0, 0);
        rect.anchorMax = new Vector2(1, 1);
        return go;
    }

    public static Button Btn(string name, GameObject parent, UnityAction onClick)
    {
        Button button = Add<Button>(Obj(name, parent));
        // With a null onClick the button is made with no listener.
        if (onClick != null)
            button.onClick.AddListener(onClick);
        return button;
    }
}
