/*
 * Turns one text command into direct UI actions and returns a text report. Execute splits off the
 * command word and sends the rest to a handler. Handlers call pointer handlers and button
 * listeners directly, set input field text, or call a component method by reflection. Objects are
 * addressed by slash paths: Active walks the shown hierarchy to build them, and Find resolves a
 * path against that walk. Execute advances one frame unless the command was wait or quit or it
 * failed. It then appends the EngineHost.Log lines added since it started.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using TMPro;
using RENDATIA;

// The player's commands (README.md): each runs, then the loop goes on for a frame; the output and the new log lines are returned.
public static class Commands
{
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	public static string Execute(string line)
	{
		// Only log lines written after this count, by the command or by its frame, are reported at
		// the end.
		int logStart = EngineHost.Log.Count;
		var output = new StringBuilder();
		// A null separator splits on any whitespace, and the limit of 2 keeps everything after the
		// command word in one piece. So "drag Canvas/My Panel 10 20" gives "drag" and "Canvas/My
		// Panel 10 20", and paths with spaces survive.
		var parts = line.Trim().Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
		// A blank line returns at once, with no frame and no log lines.
		if (parts.Length == 0) return string.Empty;
		string rest = parts.Length > 1 ? parts[1].Trim() : string.Empty;
		bool frame = true;
		try
		{
			switch (parts[0].ToLowerInvariant())
			{
				case "show": Show(output); break;
				case "click": Click(Find(rest)); break;
				case "hover": Hover(Find(rest), true); break;
				case "unhover": Hover(Find(rest), false); break;
				case "drag":
					{
						// The last two words are the coordinates and the rest is the path:
						// "Canvas/My Panel 10 20" gives "Canvas/My Panel", "10" and "20".
						var a = SplitLast(rest, 2);
						Drag(Find(a[0]), new Vector3(Float(a[1]), Float(a[2]), 0));
						break;
					}
				case "type":
					{
						// The first space ends the path, so a typed path cannot contain spaces but
						// the text can: "type Name hello world" types "hello world".
						int sp = rest.IndexOf(' ');
						var go = Find(sp < 0 ? rest : rest.Substring(0, sp));
						Type(go, sp < 0 ? string.Empty : rest.Substring(sp + 1));
						break;
					}
				case "call": Call(rest, output); break;
				// A lone digit maps to the Alpha key name, so "key 5" is KeyCode.Alpha5. Any other
				// name is parsed without regard to case.
				case "key": EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest.Length == 1 && char.IsDigit(rest[0]) ? "Alpha" + rest : rest, true)); break;
				case "mouse":
					{
						var a = rest.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
						EngineHost.MousePosition = new Vector3(Float(a[0]), Float(a[1]), 0);
						break;
					}
				// Wait runs the engine for the given seconds itself, so the extra frame is
				// skipped.
				case "wait": EngineHost.Run(Float(rest)); frame = false; break;
				case "quit": frame = false; break;
				default: throw new ArgumentException("unknown command: " + parts[0]);
			}
		}
		catch (Exception e)
		{
			// A method invoked through reflection by call wraps its exception, so the inner one is
			// reported instead.
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			// Input mistakes (bad number, missing object, too few words) print only their message;
			// any other exception prints in full with its stack trace.
			output.AppendLine("error: " + (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException ? e.Message : e.ToString()));
			frame = false;
		}
		if (frame) EngineHost.Frame();
		for (int i = logStart; i < EngineHost.Log.Count; i++) output.AppendLine(EngineHost.Log[i]);
		return output.ToString().TrimEnd('\n', '\r');
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse the same under any system locale.
	/// </summary>
	static float Float(string s) { return float.Parse(s, Inv); }

	// The text before the last n words, then those words.
	static string[] SplitLast(string s, int n)
	{
		var w = s.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		// At least one word must remain for the path, so n words or fewer is rejected.
		if (w.Length <= n) throw new ArgumentException("expected PATH and " + n + " numbers");
		var r = new string[n + 1];
		r[0] = string.Join(" ", w.Take(w.Length - n));
		for (int i = 0; i < n; i++) r[i + 1] = w[w.Length - n + i];
		return r;
	}

	// ---- objects and paths
	static IEnumerable<KeyValuePair<string, GameObject>> Active()
	{
		var stack = new Stack<KeyValuePair<string, Transform>>();
		// Roots are pushed in reverse and children from last to first, so pops come out in
		// hierarchy order as a depth-first preorder. A hidden object is never pushed, which drops
		// its whole subtree.
		foreach (var root in EngineHost.RootObjects().Reverse())
			if (root != null && Shown(root.transform)) stack.Push(new KeyValuePair<string, Transform>(root.name, root.transform));
		while (stack.Count > 0)
		{
			var p = stack.Pop();
			yield return new KeyValuePair<string, GameObject>(p.Key, p.Value.gameObject);
			for (int i = p.Value.childCount - 1; i >= 0; i--)
			{
				var c = p.Value.GetChild(i);
				if (Shown(c)) stack.Push(new KeyValuePair<string, Transform>(p.Key + "/" + c.name, c));
			}
		}
	}

	// Active and not in a closed window (a closed window's object stays active, hidden by its state).
	static bool Shown(Transform t)
	{
		var w = t.GetComponent<RENDATIA_UGUIWindow>();
		return t.gameObject.activeSelf && (w == null || w.State != HGL.HGL_WindowStates.Closed);
	}

	// An active object by its path from a root, the end of its path, or its name.
	static GameObject Find(string path)
	{
		// An empty path would match every key through the suffix test below, so it is rejected
		// first.
		if (path.Length == 0) throw new ArgumentException("no object path given");
		var all = Active().ToList();
		// An exact path wins first. A match on trailing whole segments comes next, so "Ok" finds
		// "Canvas/Panel/Ok" but not "Canvas/NotOk". Among several matches the first in traversal
		// order is used.
		foreach (var p in all) if (p.Key == path) return p.Value;
		foreach (var p in all) if (p.Key.EndsWith("/" + path)) return p.Value;
		throw new ArgumentException("no active object " + path);
	}

	// ---- show
	static void Show(StringBuilder o)
	{
		o.AppendLine("scene: " + SceneManager.GetActiveScene().name);
		var windows = new List<string>();
		// The window list includes inactive windows and closed ones together with their state,
		// unlike the object lines below, which hold shown objects only.
		if (RENDATIA_WindowManager.I != null)
			foreach (var w in RENDATIA_WindowManager.I.GetComponentsInChildren<RENDATIA_UGUIWindow>(true))
				windows.Add(w.name + "=" + w.State);
		o.AppendLine("windows: " + string.Join(", ", windows));
		foreach (var p in Active())
		{
			var go = p.Value;
			var s = new StringBuilder(p.Key);
			var text = go.GetComponent<TMP_Text>();
			if (text != null) s.Append(" text=\"" + text.text + "\"");
			var image = go.GetComponent<Image>();
			if (image != null && image.sprite != null) s.Append(" image=" + image.sprite.name);
			if (image != null && !image.enabled) s.Append(" image-off");
			var sprite = go.GetComponent<SpriteRenderer>();
			if (sprite != null && sprite.sprite != null) s.Append(" sprite=" + sprite.sprite.name);
			var button = go.GetComponent<Button>();
			if (button != null) s.Append(button.interactable ? " button" : " button(disabled)");
			var toggle = go.GetComponent<Toggle>();
			if (toggle != null) s.Append(" toggle=" + (toggle.isOn ? "on" : "off"));
			var scroll = go.GetComponent<Scrollbar>();
			// At most two decimals in the invariant culture: 0.3333 prints as 0.33.
			if (scroll != null) s.Append(" value=" + scroll.value.ToString("0.##", Inv));
			var input = go.GetComponent<TMP_InputField>();
			if (input != null) s.Append(" input=\"" + input.text + "\"");
			o.AppendLine(s.ToString());
		}
	}

	// ---- pointer
	static PointerEventData Pointer(Vector3 at)
	{
		var e = new PointerEventData(EventSystem.current);
		e.position = at;
		return e;
	}

	static IEnumerable<T> Handlers<T>(GameObject go) where T : class
	{
		// These are the object's own MonoBehaviours that implement the interface. The list is
		// taken before any handler runs.
		return go.GetComponents<MonoBehaviour>().OfType<T>().ToList();
	}

	static void Click(GameObject go)
	{
		// The object's transform position serves as both the mouse position and the event
		// position. No raycast is made, so objects on top do not block the click.
		var at = go.transform.position;
		EngineHost.MousePosition = at;
		EngineHost.PressMouse(0);
		EngineHost.ReleaseMouse(0);
		foreach (var h in Handlers<IPointerDownHandler>(go)) h.OnPointerDown(Pointer(at));
		foreach (var h in Handlers<IPointerUpHandler>(go)) h.OnPointerUp(Pointer(at));
		foreach (var h in Handlers<IPointerClickHandler>(go)) h.OnPointerClick(Pointer(at));
		var button = go.GetComponent<Button>();
		// Listeners run only for a button that is both interactable and enabled; a toggle flips
		// under the same condition.
		if (button != null && button.interactable && button.enabled) button.onClick.Invoke();
		var toggle = go.GetComponent<Toggle>();
		if (toggle != null && toggle.interactable && toggle.enabled) toggle.isOn = !toggle.isOn;
	}

	static void Hover(GameObject go, bool enter)
	{
		var at = go.transform.position;
		// Unhover leaves the mouse position where it was.
		if (enter) EngineHost.MousePosition = at;
		if (enter) foreach (var h in Handlers<IPointerEnterHandler>(go)) h.OnPointerEnter(Pointer(at));
		else foreach (var h in Handlers<IPointerExitHandler>(go)) h.OnPointerExit(Pointer(at));
	}

	// Down on the object, five drag steps (a frame each) toward the target, released there.
	// A Scrollbar follows the pointer along its width, as the engine's own scrollbar does.
	static void Drag(GameObject go, Vector3 to)
	{
		var from = go.transform.position;
		EngineHost.MousePosition = from;
		EngineHost.PressMouse(0);
		foreach (var h in Handlers<IPointerDownHandler>(go)) h.OnPointerDown(Pointer(from));
		// One frame passes between the press and the first drag step.
		EngineHost.Frame();
		var scroll = go.GetComponent<Scrollbar>();
		var rect = go.GetComponent<RectTransform>();
		const int steps = 5;
		for (int i = 1; i <= steps; i++)
		{
			// The fraction runs 0.2, 0.4 … 1.0. From (0,0) to (100,0) the steps land at x = 20,
			// 40, 60, 80, 100, so the last step lands exactly on the target.
			var at = Vector3.Lerp(from, to, i / (float)steps);
			EngineHost.MousePosition = at;
			foreach (var h in Handlers<IDragHandler>(go)) h.OnDrag(Pointer(at));
			if (scroll != null && rect != null && rect.sizeDelta.x > 0)
				scroll.value = Mathf.Clamp01((at.x - from.x) / rect.sizeDelta.x + 0.5f);
			// No frame follows the last step: the release and the pointer-up come in the same
			// frame, and Execute's frame follows them.
			if (i < steps) EngineHost.Frame();
		}
		EngineHost.ReleaseMouse(0);
		foreach (var h in Handlers<IPointerUpHandler>(go)) h.OnPointerUp(Pointer(to));
	}

	// Typing: each character is added to the field's text, each a change of value.
	static void Type(GameObject go, string text)
	{
		// The field may sit on the object or on one of its children.
		var input = go.GetComponent<TMP_InputField>() ?? go.GetComponentInChildren<TMP_InputField>();
		if (input == null) throw new ArgumentException(go.name + " has no input field");
		// The text is added to what the field already holds; nothing is cleared first.
		foreach (var c in text) input.text += c;
	}

	// ---- call TYPE.METHOD [ARGS]
	static void Call(string rest, StringBuilder o)
	{
		var words = rest.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		// The name needs a dot after its first character, so "MenuManager.Play" passes while
		// "Play" and ".Play" are rejected.
		if (words.Length == 0 || words[0].LastIndexOf('.') <= 0) throw new ArgumentException("usage: call TYPE.METHOD [ARGS]");
		// Splitting at the last dot keeps namespaced types whole:
		// "Minigame.MinigameManager.OnButtonDoneClick" splits into the type
		// "Minigame.MinigameManager" and the method "OnButtonDoneClick".
		int dot = words[0].LastIndexOf('.');
		string typeName = words[0].Substring(0, dot), method = words[0].Substring(dot + 1);
		var args = words.Skip(1).ToArray();
		// If an assembly fails to load some types, the ones it can load are still searched. Only
		// Component types match, by full or short name, and the first match is used.
		var type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
			.Where(t => typeof(Component).IsAssignableFrom(t) && (t.FullName == typeName || t.Name == typeName)).FirstOrDefault();
		if (type == null) throw new ArgumentException("no component type " + typeName);
		// A live instance must exist even when the chosen method turns out to be static.
		var target = UnityEngine.Object.FindObjectOfType(type);
		if (target == null) throw new ArgumentException("no live " + typeName);
		// A method qualifies when the argument count lies between its required parameter count and
		// its total parameter count. The one with the fewest parameters wins. Given one argument,
		// M(int a, int b = 0) qualifies, and b takes its default.
		var m = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
			.Where(x => x.Name == method && x.GetParameters().Count(p => !p.IsOptional) <= args.Length && x.GetParameters().Length >= args.Length)
			.OrderBy(x => x.GetParameters().Length).FirstOrDefault();
		if (m == null) throw new ArgumentException("no public method " + typeName + "." + method + " taking " + args.Length + " arguments");
		var ps = m.GetParameters();
		var values = new object[ps.Length];
		for (int i = 0; i < ps.Length; i++) values[i] = i < args.Length ? Arg(args[i], ps[i].ParameterType) : ps[i].DefaultValue;
		var r = m.Invoke(m.IsStatic ? null : target, values);
		// A result is printed unless the method is void or returns an IEnumerator.
		if (m.ReturnType != typeof(void) && !(r is System.Collections.IEnumerator)) o.AppendLine("= " + (r == null ? "null" : r.ToString()));
	}

	/// <summary>
	/// Strings pass unchanged and enum names match without regard to case. GameObject and component
	/// arguments are paths resolved through Find. Anything else goes through Convert with the
	/// invariant culture, so "1.5" becomes a float and "true" a bool.
	/// </summary>
	static object Arg(string s, Type t)
	{
		if (t == typeof(string)) return s;
		if (t.IsEnum) return Enum.Parse(t, s, true);
		if (t == typeof(GameObject)) return Find(s);
		if (typeof(Component).IsAssignableFrom(t))
		{
			var c = Find(s).GetComponent(t);
			if (c == null) throw new ArgumentException(s + " has no " + t.Name);
			return c;
		}
		return Convert.ChangeType(s, t, Inv);
	}
}
