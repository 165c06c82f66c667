// The start: a console program that does the Unity player's part. It creates what the start scene
// holds (one GameObject with AppMonoManager), runs frames on the simulated clock, and reads typed
// commands from standard input or from a file given with --script. It knows no screen or job.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using GameServerStandIn;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static class Program
{
	static int Main(string[] args)
	{
		string script = null, data = null, server = null;
		bool tutorial = false;
		for (int i = 0; i < args.Length; i++) {
			switch (args[i]) {
			case "--script": script = args[++i]; break;
			case "--data": data = args[++i]; break;
			case "--server": server = args[++i]; break;
			case "--tutorial": tutorial = true; break;
			default: Console.Error.WriteLine("usage: Player [--script FILE] [--data DIR] [--server URL] [--tutorial]"); return 2;
			}
		}
		Engine.ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
		Engine.PersistentDataPath = data ?? Path.Combine(Path.GetTempPath(), "game-player-" + Guid.NewGuid().ToString("N").Substring(0, 8));
		Directory.CreateDirectory(Engine.PersistentDataPath);
		Console.WriteLine("player: data " + Engine.PersistentDataPath);

		GameServer local = null;
		if (server == null) {
			local = new GameServer(Engine.ResourcesRoot);
			if (tutorial) local.StartNewUsersAtTutorial();
			local.Start();
			server = local.Url;
		}
		Console.WriteLine("player: server " + server);
		// The game's own setting chooses the server: the custom server type and its address.
		PlayerPrefs.SetInt("SERVER_TYPE", (int)DEFINE_APP.ACCESS.SERVER_TYPE.CUSTOM);
		PlayerPrefs.SetString("SERVER_URL", server.EndsWith("/") ? server : server + "/");
		PlayerPrefs.Save();

		Engine.CreateStartObject("AppMonoManager", typeof(AppMonoManager));
		Engine.Step();

		TextReader input = script != null ? new StreamReader(script) : Console.In;
		try {
			string line;
			while ((line = input.ReadLine()) != null) {
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				if (script != null) Console.WriteLine("> " + line);
				if (!Command(line)) break;
			}
		} finally {
			local?.Dispose();
		}
		return 0;
	}

	static bool Command(string line)
	{
		var words = Split(line);
		try {
			switch (words[0]) {
			case "quit": return false;
			case "frames": Engine.Run(words.Count > 1 ? int.Parse(words[1]) : 1); break;
			case "screen": Screen(); break;
			case "click": Click(Find(words[1])); break;
			case "call": Call(Find(words[1]), words[2], words.Skip(3).ToArray()); break;
			case "tap": Engine.Tap(float.Parse(words[1]), float.Parse(words[2])); break;
			case "drag": Engine.Drag(float.Parse(words[1]), float.Parse(words[2]), float.Parse(words[3]), float.Parse(words[4]), words.Count > 5 ? int.Parse(words[5]) : 10); break;
			case "dragui": DragUi(Find(words[1]), float.Parse(words[2]), float.Parse(words[3]), words.Count > 4 ? int.Parse(words[4]) : 10); break;
			case "sleep": System.Threading.Thread.Sleep(int.Parse(words[1])); break;
			case "key": Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); break;
			default: Console.WriteLine("player: unknown command " + words[0]); break;
			}
		} catch (Exception e) {
			Console.WriteLine("player: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e).Message);
		}
		return true;
	}

	static List<string> Split(string line)
	{
		var list = new List<string>();
		var sb = new StringBuilder();
		bool quoted = false, word = false;
		// "" is an empty word (an emptied input field).
		foreach (char c in line) {
			if (c == '"') { quoted = !quoted; word = true; continue; }
			if (c == ' ' && !quoted) { if (word || sb.Length > 0) { list.Add(sb.ToString()); sb.Clear(); word = false; } continue; }
			sb.Append(c);
		}
		if (word || sb.Length > 0) list.Add(sb.ToString());
		return list;
	}

	static GameObject Find(string path)
	{
		var go = path.Contains("#") ? FindNth(path) : Engine.FindByPath(path);
		if (go == null) throw new ArgumentException("no object at " + path);
		return go;
	}

	// "a/b#2/c": the third of the children named b (instantiated clones share one name).
	static GameObject FindNth(string path)
	{
		Transform t = null;
		foreach (var part in path.Split('/')) {
			int h = part.LastIndexOf('#');
			string name = h < 0 ? part : part.Substring(0, h);
			var kids = t == null ? Engine.RootObjects.Select(g => g.transform) : Enumerable.Range(0, t.childCount).Select(t.GetChild);
			t = kids.Where(k => k.name == name).Skip(h < 0 ? 0 : int.Parse(part.Substring(h + 1))).FirstOrDefault();
			if (t == null) return null;
		}
		return t.gameObject;
	}

	static void Screen()
	{
		foreach (var root in Engine.RootObjects)
			if (root != null && root.activeSelf) Print(root.transform, 0);
	}

	static void Print(Transform t, int depth)
	{
		var sb = new StringBuilder(new string(' ', depth * 2)).Append(t.name);
		var text = t.GetComponent<Text>();
		if (text != null && !string.IsNullOrEmpty(text.text)) sb.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
		var button = t.GetComponent<Button>();
		if (button != null) sb.Append(button.interactable ? " [button]" : " [button off]");
		Console.WriteLine(sb);
		for (int i = 0; i < t.childCount; i++) {
			var child = t.GetChild(i);
			if (child.gameObject.activeSelf) Print(child, depth + 1);
		}
	}

	// A click as the EventSystem delivers it: a Button's onClick, else the pointer handlers.
	static void Click(GameObject go)
	{
		var button = go.GetComponent<Button>();
		if (button != null) {
			if (!button.interactable) { Console.WriteLine("player: button is not interactable"); return; }
			button.onClick.Invoke();
			return;
		}
		var toggle = go.GetComponent<Toggle>();
		// Unity's Toggle ignores a click while it is not interactable or not active; here isOn
		// flips without either check.
		if (toggle != null) { toggle.isOn = !toggle.isOn; return; }
		var data = new PointerEventData(EventSystem.current) { position = go.transform.position, clickCount = 1, pointerPress = go };
		bool handled = false;
		// Only this object's own components get these events, whether enabled or not. Unity's
		// EventSystem passes a press up the parent chain to the first object that handles it and
		// skips disabled behaviours.
		foreach (var h in go.GetComponents<IPointerDownHandler>()) { h.OnPointerDown(data); handled = true; }
		foreach (var h in go.GetComponents<IPointerUpHandler>()) { h.OnPointerUp(data); handled = true; }
		foreach (var h in go.GetComponents<IPointerClickHandler>()) { h.OnPointerClick(data); handled = true; }
		if (!handled) Console.WriteLine("player: nothing at " + go.name + " takes a click");
	}

	// A drag as the EventSystem delivers it to the object under the pointer: down, begin, a drag a frame, end, up.
	static void DragUi(GameObject go, float dx, float dy, int frames)
	{
		var start = go.transform.position;
		var data = new PointerEventData(EventSystem.current) { position = start, pressPosition = start, pointerPress = go, dragging = true };
		foreach (var h in go.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
		// Begin drag comes at once here. Unity sends it only after the pointer has moved past the
		// EventSystem's drag threshold, when that threshold is in use.
		foreach (var h in go.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(data);
		frames = Math.Max(1, frames);
		for (int i = 1; i <= frames; i++) {
			var last = data.position;
			data.position = new Vector2(start.x + dx * i / frames, start.y + dy * i / frames);
			data.delta = data.position - last;
			foreach (var h in go.GetComponents<IDragHandler>()) h.OnDrag(data);
			Engine.Step();
		}
		foreach (var h in go.GetComponents<IEndDragHandler>()) h.OnEndDrag(data);
		foreach (var h in go.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
	}

	// A persistent listener as a prefab wires it to a button: a method of one of the object's components.
	static void Call(GameObject go, string method, string[] args)
	{
		foreach (var c in go.GetComponents<Component>()) {
			var m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
			if (m == null) continue;
			var ps = m.GetParameters();
			var values = new object[args.Length];
			for (int i = 0; i < args.Length; i++) values[i] = Convert(args[i], ps[i].ParameterType);
			m.Invoke(c, values);
			return;
		}
		throw new ArgumentException("no method " + method + " with " + args.Length + " arguments on " + go.name);
	}

	static object Convert(string s, Type t)
	{
		if (t.IsEnum) return Enum.Parse(t, s, true);
		if (t == typeof(string)) return s;
		if (t == typeof(GameObject)) return Find(s);
		if (typeof(Component).IsAssignableFrom(t)) return Find(s).GetComponent(t);
		return System.Convert.ChangeType(s, t, System.Globalization.CultureInfo.InvariantCulture);
	}
}
