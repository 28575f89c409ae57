// The start program's engine part: the layer table, prefabs and scenes (Prefabs.cs, Scenes.cs) and the typed commands.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public static partial class Host
{
	/// <summary>
	/// Parsing and formatting use the invariant culture, so "0.5" reads and prints the same
	/// whatever the machine's locale.
	/// </summary>
	static readonly CultureInfo inv = CultureInfo.InvariantCulture;

	public static void Start(string scene = "Home")
	{
		Engine.Reset();
		// A name's position in this list matches the layer numbers the builders use: Ignore
		// Raycast is 2, Stone 12, Prop 13 and Border 14.
		Engine.SetLayers("Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
			"Rock", "Scissors", "Paper", "Actor", "Stone", "Prop", "Border");
		// Prefabs come first because the scene builders hand out the prefab fields, and Home reads
		// the coin count from the GameManager that MakePrefabs creates.
		Engine.Build(MakePrefabs);
		Engine.RegisterScene("Home", Home);
		Engine.RegisterScene("Game", Game);
		// The first Step lets the scene load take effect.
		SceneManager.LoadScene(scene);
		Engine.Step();
		// One frame of the scene, so its scripts have started (and wired their buttons) before the first command.
		Engine.Step();
	}

	// Runs one typed command (see design.md) and returns what it prints.
	public static string Command(string line)
	{
		// A null separator splits on any whitespace and empty entries are dropped, so "  wait
		// 1.5 " gives ["wait", "1.5"].
		var words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return "";
		// A missing word (words[1] past the end), a bad number or an unknown key name all land in
		// the catch below and print as "error: <command>: <message>".
		try {
			switch (words[0]) {
			case "wait": Engine.Run(float.Parse(words[1], inv)); return "";
			case "axis": Engine.SetAxis(words[1], float.Parse(words[2], inv)); return "";
			case "key":
				// Key names are matched ignoring case, so "space" gives KeyCode.Space; the Step
				// lets one frame see the press.
				Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
				Engine.Step();
				return "";
			case "button":
				CrossPlatformInputManager.SetButtonDown(words[1]);
				Engine.Step();
				return "";
			case "tap": return Tap(Rest(line, 1));
			// Unlike the arguments of tap, pref and tree, send's arguments are single words, so
			// none of them can hold a space.
			case "send": return Send(words[1], words[2], words.Skip(3).ToArray());
			case "pref": Pref(words[1], Rest(line, 2)); return "";
			case "tree": return Tree(words.Length > 1 ? Rest(line, 1) : null);
			case "quit": return "";
			default: return "unknown command: " + words[0];
			}
		} catch (Exception e) {
			return "error: " + words[0] + ": " + e.Message;
		}
	}

	// The line after its first n words, so paths and strings may hold spaces.
	static string Rest(string line, int n)
	{
		// Splitting into at most n + 1 parts leaves the rest whole: for "tap Canvas/Play Button"
		// and n = 1, parts[1] is "Canvas/Play Button"; the Trim drops spaces left between the
		// words.
		var parts = line.Trim().Split((char[])null, n + 1, StringSplitOptions.RemoveEmptyEntries);
		// Too few words throws, which Command prints as "error: ...: missing argument".
		if (parts.Length <= n) throw new ArgumentException("missing argument");
		return parts[n].Trim();
	}

	// "A/B/C": A among the active scene's roots (else an object kept by DontDestroyOnLoad), then Transform.Find.
	static GameObject Find(string path)
	{
		var parts = path.Split(new[] { '/' }, 2);
		var root = SceneManager.GetActiveScene().GetRootGameObjects().FirstOrDefault(go => go.name == parts[0]);
		// GameObject.Find with a leading slash looks only at active root objects, so an inactive
		// root is found only among the active scene's roots.
		if (root == null) root = GameObject.Find("/" + parts[0]);
		if (root == null || parts.Length == 1) return root;
		// Transform.Find takes the rest of the path, e.g. "B/C", relative to the root, and it also
		// reaches inactive children.
		var found = root.transform.Find(parts[1]);
		return found != null ? found.gameObject : null;
	}

	static string Tap(string path)
	{
		var go = Find(path);
		if (go == null) return "no object at " + path;
		Engine.PressMouse(go.transform.position);
		var button = go.GetComponent<Button>();
		// Only an interactable Button gets its onClick called, directly rather than through a
		// raycast; other objects get just the mouse press.
		var output = button != null && button.interactable ? Call(() => button.onClick.Invoke()) : "";
		Engine.Step();
		return output;
	}

	// Calls method on every component of the object at path that has it (else on the GameObject, e.g. SetActive),
	// as a wired event would; a result is printed.
	static string Send(string path, string method, string[] args)
	{
		var go = Find(path);
		if (go == null) return "no object at " + path;
		var output = new StringBuilder();
		var called = false;
		foreach (var target in go.GetComponents<Component>().Cast<object>().Append(go)) {
			// The GameObject, appended last, is tried only when no component had the method, so
			// "send X SetActive false" reaches GameObject.SetActive.
			if (called && ReferenceEquals(target, go)) break;
			MethodInfo m = null;
			// Walking the base types with DeclaredOnly also finds private methods of base classes;
			// the first type with a fit wins, and within it the first overload whose parameter
			// count fits.
			for (var t = target.GetType(); t != null && m == null; t = t.BaseType) {
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(mi => mi.Name == method && args.Length <= mi.GetParameters().Length
						&& args.Length >= mi.GetParameters().Count(p => !p.IsOptional));
			}
			if (m == null) continue;
			called = true;
			// Arguments left out take the parameter's default value.
			var values = m.GetParameters().Select((p, i) => i < args.Length ? Arg(p.ParameterType, args[i]) : p.DefaultValue).ToArray();
			object result = null;
			// Call catches a throwing method, so later components are still called.
			output.Append(Call(() => result = m.Invoke(target, values)));
			if (m.ReturnType != typeof(void)) output.Append(target.GetType().Name + "." + method + ": " + result + "\n");
		}
		return called ? output.ToString().TrimEnd('\n') : "no method " + method + " at " + path;
	}

	static object Arg(Type type, string s)
	{
		if (s == "null") return null;
		if (type == typeof(string)) return s;
		if (type.IsEnum) return Enum.Parse(type, s, true);
		// Type names are looked up in the assembly that holds Actor, and an unknown name throws.
		if (type == typeof(Type)) return typeof(Actor).Assembly.GetType(s, true);
		if (type == typeof(Vector3)) {
			// "1,0,2.5" gives (1, 0, 2.5); fewer than three numbers throws.
			var v = s.Split(',').Select(x => float.Parse(x, inv)).ToArray();
			return new Vector3(v[0], v[1], v[2]);
		}
		if (type == typeof(GameObject)) return Find(s);
		if (typeof(Component).IsAssignableFrom(type)) {
			var go = Find(s);
			return go == null ? null : go.GetComponents<Component>().FirstOrDefault(type.IsInstanceOfType);
		}
		return Convert.ChangeType(s, type, inv);
	}

	// Runs a call made outside a frame; an exception prints as Debug.LogException would.
	static string Call(Action action)
	{
		try {
			action();
			return "";
		} catch (Exception e) {
			// Reflection wraps the method's own exception; unwrapping it prints the script's
			// exception type and message.
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			return "Exception: " + e.GetType().Name + ": " + e.Message + "\n";
		}
	}

	static void Pref(string name, string value)
	{
		int i;
		float f;
		// An int is tried first: "3" is stored as an int, "3.0" and "0.5" as floats, and anything
		// else as a string.
		if (int.TryParse(value, NumberStyles.Integer, inv, out i)) PlayerPrefs.SetInt(name, i);
		else if (float.TryParse(value, NumberStyles.Float, inv, out f)) PlayerPrefs.SetFloat(name, f);
		else PlayerPrefs.SetString(name, value);
	}

	static string Tree(string path)
	{
		var output = new StringBuilder();
		if (path == null) {
			foreach (var root in SceneManager.GetActiveScene().GetRootGameObjects()) Print(output, root.transform, 0);
		} else {
			var go = Find(path);
			if (go == null) return "no object at " + path;
			Print(output, go.transform, 0);
		}
		return output.Append("coins " + GameManager.instance.coins).ToString();
	}

	static void Print(StringBuilder output, Transform t, int depth)
	{
		// An inactive object is left out along with everything under it.
		if (!t.gameObject.activeSelf) return;
		var p = t.position;
		output.Append(' ', depth * 2).Append(t.name).AppendFormat(inv, " ({0:0.0}, {1:0.0}, {2:0.0})", p.x, p.y, p.z);
		var text = t.GetComponent<Text>();
		if (text != null) output.Append(" \"" + text.text + "\"");
		if (t.GetComponent<Button>() != null) output.Append(" [button]");
		var a = t.GetComponent<Actor>();
		if (a != null) {
			// The first set flag wins, in the order shown; if none is set, the state prints as
			// DEAD.
			var state = a.moving ? "MOVING" : a.standing ? "STANDING" : a.hitting ? "HITTING" : a.dying ? "DYING" : "DEAD";
			output.AppendFormat(inv, " type {0} level {1} health {2:0.#} score {3} kills {4} {5}", a.type, a.level, a.health, a.score, a.kills, state);
		}
		output.Append('\n');
		for (var i = 0; i < t.childCount; i++) Print(output, t.GetChild(i), depth + 1);
	}
}
