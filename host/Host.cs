// The start: plays Unity's part. Builds the scenes from the game's classes and src/Settings, runs frames, reads typed commands.
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Scene data: Settings/&lt;script's full name&gt;.json holds one script's serialized fields (numbers, strings, bools,
/// arrays, nested objects). A reference field takes null (left empty), a path ("a/b" below the script's object, "." the object itself,
/// "/" from the roots), an object {"path", "active", "layer", "position", "add": [scripts] (their fields under their names), fields…}, or for arrays a length. "onClick":
/// {path: method} wires a Button to the script's method ("Method(1)" passes an int); "onPointer": {path: {"PointerDown": [methods], …}} adds EventTrigger entries; "objects": {path: {"active", "add", …}} makes scene objects that
/// no field refers to (e.g. a button whose script wires itself); "children" nests such objects, with counts (see Make).
/// Other references get blank placeholders named after the field
/// (scripts inactive, prefabs under the hidden "Prefabs" root); a script already in the scene is linked instead.
/// </summary>
public static class Host
{
	static readonly Assembly GameCode = typeof(Data).Assembly;
	static readonly Queue<(Component, JsonObject)> todo = new();
	static readonly Dictionary<Type, Component> made = new();
	static Transform prefabs;
	public static bool Quitted { get; private set; }

	public static void Main(string[] args)
	{
		Boot();
		TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
		for (string line; !Quitted && (line = input.ReadLine()) != null;)
			try { Console.Write(Run(line)); } catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
		Run("quit");
	}

	/// <summary>Starts as the player does: scene 0 holds MovieData, which loads "Init"; returns once the start screen runs.</summary>
	public static void Boot()
	{
		Engine.Reset();
		PlayerPrefs.Reload();
		Quitted = false;
		Engine.Quit = code => { PlayerPrefs.Save(); Quitted = true; };
		Engine.RegisterScene("Movie", () => new GameObject("MovieData").AddComponent<MovieData>());
		Engine.RegisterScene("Init", BuildInit);
		Engine.RegisterScene("Clear", () => { });
		for (int i = 0; i < 24; i++) Engine.RegisterScene("Chapter" + i, BuildChapter); // the chapters' scenes, indices 3…26
		new GameObject("MovieData").AddComponent<MovieData>();
		while (!UiMgr.Self) Engine.Step();
		Engine.Step();
	}

	/// <summary>The Init scene: its objects in Unity's order, filled from the settings, then woken.</summary>
	static void BuildInit()
	{
		made.Clear();
		prefabs = Root("Prefabs").transform;
		var roots = new List<GameObject>();
		foreach (Type t in new[] { typeof(Pool), typeof(Data), typeof(UiMgr), typeof(ReadData), typeof(Logment), typeof(ChapterMgr), typeof(UiDepth), typeof(Payment), typeof(AldeniaManager) })
		{
			GameObject go = Root(t == typeof(Pool) ? "ObjectPool" : t.Name);
			roots.Add(go);
			Add(go, t, null);
		}
		FillAll();
		foreach (GameObject go in roots) go.SetActive(true);
	}

	/// <summary>A script on an object the caller lays out (a level's object): filled from its settings, then woken.</summary>
	public static T Build<T>(GameObject go) where T : Component
	{
		bool active = go.activeSelf;
		go.SetActive(false);
		Component c = Add(go, typeof(T), null);
		FillAll();
		go.SetActive(active);
		return (T)c;
	}

	/// <summary>A chapter scene (art, not in the project): the plain stand-in Settings/ChapterScene.json lays out as {path: object} under "Chapter".</summary>
	static void BuildChapter()
	{
		GameObject root = new GameObject("Chapter");
		root.SetActive(false);
		foreach (var (path, o) in JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Settings", "ChapterScene.json"))).AsObject())
		{
			o["path"] ??= path; // the scene's own objects, never prefabs
			Value(typeof(GameObject), null, o, root.transform, path);
		}
		FillAll();
		root.SetActive(true);
	}

	/// <summary>Lets the pending components take their settings, the ones those settings add included.</summary>
	static void FillAll()
	{
		while (todo.Count > 0) { var (c, j) = todo.Dequeue(); Fill(c, j); }
	}

	static GameObject Root(string name)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		Object.DontDestroyOnLoad(go);
		return go;
	}

	static JsonObject Settings(Type t)
	{
		string f = Path.Combine(AppContext.BaseDirectory, "Settings", t.FullName + ".json");
		return File.Exists(f) ? JsonNode.Parse(File.ReadAllText(f)).AsObject() : null;
	}

	static bool IsGame(Type t) { return t.Assembly == GameCode; }

	static Component Add(GameObject go, Type t, JsonObject j)
	{
		Component c = go.AddComponent(t);
		if (IsGame(t) && !made.ContainsKey(t) && !go.transform.IsChildOf(prefabs)) made[t] = c;
		Enqueue(c, j);
		return c;
	}

	/// <summary>A component is filled from its script's settings file, with the values its referrer gives on top.</summary>
	static void Enqueue(Component c, JsonObject j)
	{
		JsonObject s = IsGame(c.GetType()) ? Settings(c.GetType()) ?? new JsonObject() : j == null ? null : new JsonObject();
		foreach (var (k, v) in j ?? new JsonObject()) s[k] = v?.DeepClone();
		if (s != null) todo.Enqueue((c, s));
	}

	/// <summary>Serialized fields, as Unity's inspector holds them; on the stand-ins' components only the values the settings give.</summary>
	static void Fill(object c, JsonObject j)
	{
		Transform owner = ((Component)c).transform;
		foreach (FieldInfo f in Fields(c.GetType()))
			if (IsGame(c.GetType()) || j?[f.Name] != null)
				f.SetValue(c, j?.ContainsKey(f.Name) == true && j[f.Name] == null ? null : Value(f.FieldType, f.GetValue(c), j?[f.Name], owner, f.Name));
		foreach (var (path, o) in j?["objects"]?.AsObject() ?? new JsonObject())
			Value(typeof(GameObject), null, o, owner, path);
		foreach (var (path, m) in j?["onClick"]?.AsObject() ?? new JsonObject())
		{
			GameObject go = At(owner, path);
			(go.GetComponent<Button>() ?? go.AddComponent<Button>()).onClick.AddListener(new UnityEngine.Events.UnityAction(Handler(c, (string)m)));
		}
		foreach (var (path, events) in j?["onPointer"]?.AsObject() ?? new JsonObject())
		{
			GameObject go = At(owner, path);
			EventTrigger et = go.GetComponent<EventTrigger>() ?? go.AddComponent<EventTrigger>();
			foreach (var (id, ms) in events.AsObject())
			{
				var e = new EventTrigger.Entry { eventID = Enum.Parse<EventTriggerType>(id) };
				foreach (JsonNode m in ms.AsArray()) { Action call = Handler(c, (string)m); e.callback.AddListener(_ => call()); }
				et.triggers.Add(e);
			}
		}
		Make(owner, j?["children"]);
	}

	/// <summary>A scene-wired handler: "Method" or "Method(int)", as the inspector gives a public method and its argument.</summary>
	static Action Handler(object c, string m)
	{
		string[] w = m.Split('(', ')');
		MethodInfo method = c.GetType().GetMethod(w[0], w.Length > 1 ? new[] { typeof(int) } : Type.EmptyTypes);
		object[] args = w.Length > 1 ? new object[] { int.Parse(w[1]) } : null;
		return () => method.Invoke(c, args);
	}

	/// <summary>Hierarchy that only code reads (childCount, GetChild, Find): {name: {"count": n (name0…), "active", "add", "off": [scripts added disabled], "children"}}, in this order even where a path made one first.</summary>
	static void Make(Transform under, JsonNode tree)
	{
		foreach (var (name, o) in tree?.AsObject() ?? new JsonObject())
			for (int i = 0, n = (int?)o["count"] ?? 1; i < n; i++)
			{
				GameObject go = At(under, o["count"] == null ? name : name + i);
				go.transform.SetAsLastSibling();
				if (o["active"] != null) go.SetActive((bool)o["active"]);
				foreach (JsonNode add in o["add"]?.AsArray() ?? new JsonArray()) Add(go, TypeOf((string)add), o[(string)add] as JsonObject);
				foreach (JsonNode off in o["off"]?.AsArray() ?? new JsonArray()) ((Behaviour)go.GetComponent(TypeOf((string)off))).enabled = false;
				Make(go.transform, o["children"]);
			}
	}

	static Type TypeOf(string name) { return new[] { GameCode, typeof(Object).Assembly }.SelectMany(a => a.GetTypes()).First(x => x.FullName == name || x.Name == name); }

	static IEnumerable<FieldInfo> Fields(Type t)
	{
		for (; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType))
					yield return f;
	}

	static bool Serializable(Type t)
	{
		if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
		if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
		return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
			|| IsGame(t) && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && (t.IsValueType || t.IsDefined(typeof(SerializableAttribute)))
			|| t.Namespace == "UnityEngine" && (t.IsValueType || t.IsDefined(typeof(SerializableAttribute))) || t.Namespace?.StartsWith("CodeStage") == true;
	}

	/// <summary>A field's value: the settings' value if given, else what it holds, else a blank placeholder.</summary>
	static object Value(Type t, object cur, JsonNode v, Transform owner, string name)
	{
		if (t.IsArray || t.IsGenericType)
		{
			Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
			var old = cur as IList;
			int n = v is JsonArray a ? a.Count : v != null ? (int)v : old?.Count ?? 0;
			Array arr = Array.CreateInstance(e, n);
			for (int i = 0; i < n; i++)
				arr.SetValue(Value(e, i < (old?.Count ?? 0) ? old[i] : null, (v as JsonArray)?[i], owner, name + i), i);
			return t.IsArray ? arr : Activator.CreateInstance(t, arr);
		}
		if (typeof(Object).IsAssignableFrom(t))
		{
			if (v is JsonValue p) return Ref(At(owner, (string)p), t, null);
			if (v == null && cur is Object o && o) return cur;
			if (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t))
				return v == null ? Blank(t, name) : cur;
			if (t.IsAbstract) return cur;
			if (v == null && IsGame(t) && made.TryGetValue(t, out Component m)) return m;
			bool prefab = v?["path"] == null && (name.Contains("Pre") || name.Contains("pref") || char.IsDigit(name[^1]) && (t == typeof(GameObject) || IsGame(t)));
			Transform under = prefab ? prefabs : owner;
			string path = (string)v?["path"] ?? (prefab ? owner.name + "." + name : name);
			bool fresh = under.Find(path) == null;
			GameObject go = At(under, path);
			if (v?["active"] != null) go.SetActive((bool)v["active"]);
			else if (fresh && !prefab && (t == typeof(GameObject) || IsGame(t))) go.SetActive(false);
			if (v?["layer"] != null) go.layer = LayerMask.NameToLayer((string)v["layer"]);
			if (v?["position"] != null) go.transform.localPosition = (Vector3)Value(typeof(Vector3), null, v["position"], owner, name);
			foreach (JsonNode add in v?["add"]?.AsArray() ?? new JsonArray())
				if (go.GetComponent(TypeOf((string)add)) == null) Add(go, TypeOf((string)add), v[(string)add] as JsonObject);
			return Ref(go, t, v as JsonObject);
		}
		if (v is JsonValue)
		{
			object raw = v.GetValueKind() switch { JsonValueKind.String => (string)v, JsonValueKind.Number => (double)v, _ => (bool)v };
			if (t.IsEnum) return raw is string s ? Enum.Parse(t, s) : Enum.ToObject(t, Convert.ToInt32(raw));
			MethodInfo op = t.GetMethods().FirstOrDefault(mi => mi.Name == "op_Implicit" && mi.ReturnType == t && mi.GetParameters()[0].ParameterType.IsPrimitive == raw is not string);
			return op == null ? Convert.ChangeType(raw, t, CultureInfo.InvariantCulture) : op.Invoke(null, new[] { Convert.ChangeType(raw, op.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) });
		}
		if (t == typeof(string)) return cur ?? "";
		if (v == null && (!IsGame(t) || t.IsValueType) || name.Count(ch => ch == '.') > 6) return cur;
		object obj = cur ?? Activator.CreateInstance(t);
		foreach (FieldInfo f in Fields(t))
			f.SetValue(obj, Value(f.FieldType, f.GetValue(obj), v?[f.Name], owner, name + "." + f.Name));
		return obj;
	}

	static object Ref(GameObject go, Type t, JsonObject j)
	{
		if (t == typeof(GameObject)) return go;
		Component c = go.GetComponent(t);
		if (c == null) return Add(go, t, j);
		if (j != null) Enqueue(c, j);
		return c;
	}

	static object Blank(Type t, string name)
	{
		try { var o = (Object)Activator.CreateInstance(t, true); o.name = name; return o; } catch { return null; }
	}

	/// <summary>The object at a path below from ("." itself, ".." up, "/" the roots), made as a UI object where missing.</summary>
	static GameObject At(Transform from, string path)
	{
		if (path.StartsWith("/")) from = null;
		foreach (string part in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
		{
			if (part == ".") continue;
			if (part == "..") { from = from.parent; continue; }
			Transform next = from == null ? Engine.Roots.FirstOrDefault(g => g.name == part)?.transform : from.Find(part);
			if (next == null)
			{
				var go = new GameObject(part);
				go.transform.SetParent(from, false);
				next = go.AddComponent<RectTransform>();
			}
			from = next;
		}
		return from.gameObject;
	}

	// ---- the frame loop's typed input and the plain view ----

	/// <summary>One command: click/down/up/type NAME, key KEY, wait SECONDS, show, quit. Returns what it prints.</summary>
	public static string Run(string line)
	{
		string[] w = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return "";
		switch (w[0])
		{
			case "click":
				Button b = Find<Button>(w[1]);
				if (b == null || !b.interactable || !b.enabled) return "no button " + w[1] + "\n";
				b.onClick.Invoke();
				break;
			case "down":
			case "up":
				EventTrigger et = Find<EventTrigger>(w[1]);
				if (et == null) return "no trigger " + w[1] + "\n";
				foreach (EventTrigger.Entry e in et.triggers.ToList())
					if (e.eventID == (w[0] == "down" ? EventTriggerType.PointerDown : EventTriggerType.PointerUp)) e.callback.Invoke(new BaseEventData());
				break;
			case "type":
				InputField f = Find<InputField>(w[1]);
				if (f == null) return "no input " + w[1] + "\n";
				f.text = w.Length > 2 ? w[2] : "";
				break;
			case "key":
				Input.PressKey(Enum.Parse<KeyCode>(w[1], true));
				break;
			case "wait":
				Engine.Run(float.Parse(w[1], CultureInfo.InvariantCulture));
				return "";
			case "show":
				return Show();
			case "quit":
				PlayerPrefs.Save();
				Quitted = true;
				return "";
			default:
				return "unknown command " + w[0] + "\n";
		}
		Engine.Step();
		return "";
	}

	/// <summary>The renderer's plain stand-in: every active Text with its path and text, every active Button.</summary>
	public static string Show()
	{
		var sb = new StringBuilder();
		foreach (GameObject go in Active())
		{
			Text t = go.GetComponent<Text>();
			if (t != null && t.enabled) sb.Append(PathOf(go)).Append(": ").AppendLine(t.text.Replace("\n", "\\n"));
			Button b = go.GetComponent<Button>();
			if (b != null && b.enabled) sb.Append(PathOf(go)).AppendLine(b.interactable ? " [button]" : " [button, off]");
		}
		return sb.ToString();
	}

	/// <summary>The first active object named NAME (or whose path ends with NAME) that has a T.</summary>
	public static T Find<T>(string name) where T : Component
	{
		return Active().Where(g => PathOf(g) == name || PathOf(g).EndsWith("/" + name)).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
	}

	static IEnumerable<GameObject> Active() { return Engine.Roots.Where(g => g.activeSelf).SelectMany(g => Tree(g.transform)); }

	static IEnumerable<GameObject> Tree(Transform t)
	{
		yield return t.gameObject;
		for (int i = 0; i < t.childCount; i++)
			if (t.GetChild(i).gameObject.activeSelf)
				foreach (GameObject g in Tree(t.GetChild(i))) yield return g;
	}

	public static string PathOf(GameObject go) { return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name; }
}
