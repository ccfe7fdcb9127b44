/*
 * Small builders the scenes use to assemble objects in code. Obj makes named objects with a
 * RectTransform. Add attaches or reuses a component and fills its fields by name through
 * reflection, with Convert adapting each given value to the field's type. Prefab and Common create
 * registered prefabs and the objects every scene needs.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

// The few builders that every scene of the start shares: objects, components with their inspector fields, windows, prefabs.
public static class SceneKit
{
	public static GameObject Obj(string name, Transform parent = null)
	{
		var go = new GameObject(name);
		// Every object gets a RectTransform so callers can cast its transform and set sizeDelta.
		go.AddComponent<RectTransform>();
		// Passing false keeps the local values, so the position set next is relative to the
		// parent.
		if (parent != null) go.transform.SetParent(parent, false);
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	public static GameObject Obj(string name, Transform parent, float x, float y, float w = 100, float h = 100)
	{
		var go = Obj(name, parent);
		go.transform.localPosition = new Vector3(x, y, 0);
		((RectTransform)go.transform).sizeDelta = new Vector2(w, h);
		return go;
	}

	public static T Add<T>(GameObject go, params object[] fields) where T : Component
	{
		var c = go.GetComponent<T>() ?? go.AddComponent<T>();
		// Fields come as name, value pairs; a trailing name without a value is skipped.
		for (int i = 0; i + 1 < fields.Length; i += 2) Set(c, (string)fields[i], fields[i + 1]);
		return c;
	}

	public static void Set(object target, string field, object value)
	{
		// DeclaredOnly, together with the walk up BaseType, finds private fields declared in base
		// classes.
		const BindingFlags all = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (var t = target.GetType(); t != null; t = t.BaseType)
		{
			var f = t.GetField(field, all);
			// A field wins over a property of the same name; a property without a setter is passed
			// over.
			if (f != null) { f.SetValue(target, Convert(value, f.FieldType)); return; }
			var p = t.GetProperty(field, all);
			if (p != null && p.CanWrite) { p.SetValue(target, Convert(value, p.PropertyType)); return; }
		}
		throw new MissingFieldException(target.GetType().Name, field);
	}

	// Arrays of components or objects are given as object[]/Component[]; they are copied into the field's element type.
	static object Convert(object value, Type type)
	{
		if (value is Array a && type.IsArray && !type.IsInstanceOfType(value))
		{
			var r = Array.CreateInstance(type.GetElementType(), a.Length);
			for (int i = 0; i < a.Length; i++) r.SetValue(Convert(a.GetValue(i), type.GetElementType()), i);
			return r;
		}
		// A GameObject given for a component field becomes its component of that type.
		if (value is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
		if (value is Component c && type == typeof(GameObject)) return c.gameObject;
		// A number given for an enum field becomes that enum value.
		if (value != null && type.IsEnum && !(value.GetType().IsEnum)) return Enum.ToObject(type, value);
		// A primitive of another type, such as an int 60 given for a float field, is changed with
		// Convert.ChangeType.
		if (value is IConvertible && type.IsPrimitive && value.GetType() != type) return System.Convert.ChangeType(value, type);
		return value;
	}

	public static TextMeshProUGUI Text(string name, Transform parent)
	{
		return Obj(name, parent).AddComponent<TextMeshProUGUI>();
	}

	public static Button Button(string name, Transform parent, float x = 0, float y = 0)
	{
		var go = Obj(name, parent, x, y);
		go.AddComponent<Image>();
		return go.AddComponent<Button>();
	}

	public static GameObject Window(string name, Transform windowManager)
	{
		var go = Obj(name, windowManager);
		go.AddComponent<RENDATIA.RENDATIA_UGUIWindow>();
		return go;
	}

	public static GameObject Prefab(string path, string name = null)
	{
		// Without a name, the last path segment names it:
		// "TutorialImplementations/TutorialImplement01" gives "TutorialImplement01".
		var go = EngineHost.NewPrefab(name ?? path?.Substring(path.LastIndexOfAny(new[] { '/', '\\' }) + 1));
		if (go.GetComponent<RectTransform>() == null) go.AddComponent<RectTransform>();
		if (path != null) EngineHost.RegisterPrefab(path, go);
		return go;
	}

	// FadeManager, a "Main Camera", an EventSystem and, if asked, the "WindowManager" that holds the scene's windows (returned).
	public static Transform Common(bool windows)
	{
		Obj("FadeManager").AddComponent<FadeManager>();
		new GameObject("Main Camera").AddComponent<Camera>();
		new GameObject("EventSystem").AddComponent<EventSystem>();
		// Returns null when no windows are asked for.
		if (!windows) return null;
		var wm = Obj("WindowManager");
		wm.AddComponent<RENDATIA.RENDATIA_WindowManager>();
		return wm.transform;
	}
}
