/*
 * Builds scene content in code. Obj creates a named object, optionally tagged, under a parent at a
 * local position. The extension methods then add components to it: Art, Box and Body return the
 * object, so Obj(...).Art(...).Box(...).Body(...) chains in one expression, while With returns the
 * component it added. Field writes non-public fields by name through reflection.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>What a scene file holds, made in code: objects with their names, tags, layers and components.</summary>
static class Make
{
    public static GameObject Obj(string name, Transform parent = null, string tag = null, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        if (tag != null)
            go.tag = tag;
        // The parent is set before localPosition, so x and y are relative to the parent. With a
        // null parent they are world coordinates.
        go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    public static T With<T>(this GameObject go, Action<T> set = null) where T : Component
    {
        T c = go.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    /// <summary>A blank sprite of w by h units.</summary>
    public static Sprite Blank(float w, float h) => Sprite.Create(new Texture2D((int)(w * 100), (int)(h * 100)), new Rect(0, 0, w * 100, h * 100), new Vector2(0.5f, 0.5f), 100);

    /// <summary>
    /// Art draws through Blank at 100 pixels per unit, so Art(0.6f, 0.1f) makes a 60 by 10 pixel
    /// texture. A size under 0.01 unit truncates to 0 pixels.
    /// </summary>
    public static GameObject Art(this GameObject go, float w, float h)
    {
        go.With<SpriteRenderer>(r => r.sprite = Blank(w, h));
        return go;
    }

    /// <summary>
    /// dx and dy shift the collider from the pivot. For example, Box(0.6f, 1, true, 0, 0.9f) puts a
    /// 1-unit-tall trigger centred 0.9 above it.
    /// </summary>
    public static GameObject Box(this GameObject go, float w, float h, bool trigger, float dx = 0, float dy = 0)
    {
        go.With<BoxCollider2D>(b =>
        {
            b.size = new Vector2(w, h);
            b.offset = new Vector2(dx, dy);
            b.isTrigger = trigger;
        });
        return go;
    }

    public static GameObject Body(this GameObject go, float gravityScale)
    {
        go.With<Rigidbody2D>(b => b.gravityScale = gravityScale);
        return go;
    }

    public static Camera MainCamera()
    {
        // Camera.main finds the camera by this tag. A z of -10 keeps the camera in front of
        // sprites placed at z 0.
        GameObject go = Obj("Main Camera", null, "MainCamera");
        go.transform.position = new Vector3(0, 0, -10);
        return go.With<Camera>();
    }

    public static void EventSystem() => Obj("EventSystem").With<EventSystem>();

    public static Button Button(string name, Transform parent, string tag = null) => Obj(name, parent, tag).With<Button>();

    public static Text Text(string name, Transform parent) => Obj(name, parent).With<Text>();

    /// <summary>Sets a private serialized field, as the Inspector does.</summary>
    public static void Field(object target, string name, object value) =>
        target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
}
