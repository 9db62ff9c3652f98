// The start: does Unity's part. It builds the scene in code (what the scene file would hold), runs the
// stand-in engine and turns lines read from standard input into input events, printing the screen.
using System;
using System.Globalization;
using System.Text;
using FairyGUI;
using Pathfinding;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Runs the scene until a quit command or the end of standard input, and always returns 0. Each
	/// input line is one command; it is echoed and, when it succeeds, followed by a screen dump.
	/// </summary>
	public static int Main()
	{
		Console.OutputEncoding = Encoding.UTF8;
		// With GAME_SEED set, Random is seeded from it so that a scripted run repeats. A value
		// that is not an integer makes int.Parse throw before the scene exists.
		string seed = Environment.GetEnvironmentVariable("GAME_SEED");
		if (!string.IsNullOrEmpty(seed))
			UnityEngine.Random.InitState(int.Parse(seed));
		BuildScene();
		// Start-up: GameStart's half-second music delay, then the config download, waited for
		// without running frames so that a seeded run takes the same frames.
		Engine.Run(1f);
		// Waits at most 1000 × 10 ms, about ten seconds of wall time, for pending downloads while
		// no frame runs. The single Step after it lets the scene react to what arrived before the
		// first screen is printed.
		for (int i = 0; i < 1000 && WWW.AnyPending; i++)
			System.Threading.Thread.Sleep(10);
		Engine.Step();
		PrintScreen();
		string line;
		// QuitRequested is checked before each read, so a quit command ends the loop without
		// waiting for more input.
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			// Blank lines and lines starting with # are skipped without being echoed, so a script
			// can hold comments.
			if (line.Length == 0 || line.StartsWith("#"))
				continue;
			Console.WriteLine("> " + line);
			// A failed or unknown command prints only its own message; the screen is printed only
			// after a command that returned true.
			if (Command(line))
				PrintScreen();
		}
		return 0;
	}

	// Builds a prefab: an asset object whose components get no Awake until it is instantiated.
	static GameObject Prefab(string name, string tag = "Untagged")
	{
		GameObject go = new GameObject(name);
		Engine.MarkAsset(go);
		go.tag = tag;
		return go;
	}

	/// <summary>
	/// Creates a named child under parent with worldPositionStays false, so the child sits at the
	/// parent's local origin, and returns the component added to it.
	/// </summary>
	static T Child<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go.AddComponent<T>();
	}

	static void BuildScene()
	{
		GameObject manager = BuildManager();
		GameObject start = new GameObject("GameStart");
		// Kept inactive while its components are added and their fields set. It is activated below
		// only once channeId, manager and CurManger hold their values and Store is present, so
		// code run on activation sees them.
		start.SetActive(false);
		GameStart gameStart = start.AddComponent<GameStart>();
		gameStart.channeId = "default";
		SceneManager scene = start.AddComponent<SceneManager>();
		scene.CurManger = manager;
		gameStart.manager = scene;
		start.AddComponent<Store>();
		start.SetActive(true);

		new GameObject("ShowFPS").AddComponent<ShowFPS>();
		new GameObject("Gesture").AddComponent<Gesture>();
	}

	// The camera and the prefabs; returns the Manager prefab that a start instantiates.
	public static GameObject BuildManager()
	{
		// Tagged MainCamera so that Camera.main, which PrintScreen reads, finds it; it starts 30
		// units back on z.
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<FollowTarget>();
		cam.transform.position = new Vector3(0, 0, -30);

		GameObject trail = Prefab("Trail", "TrailCollider");
		// The segment's x axis runs along the trail: one 0.25-unit step long, narrower than the player.
		trail.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.5f, 1f);
		trail.AddComponent<MeshRenderer>();
		trail.AddComponent<TrailCollider>();
		// The mask segment has only a renderer, so unlike Trail it has no collider and no tag.
		GameObject trailMask = Prefab("TrailMask");
		trailMask.AddComponent<MeshRenderer>();

		GameObject zoneGo = Prefab("Zone", "Zone");
		zoneGo.AddComponent<MeshFilter>();
		zoneGo.AddComponent<MeshRenderer>();
		Zone zone = zoneGo.AddComponent<Zone>();
		zone.ShadowMesh = Child<MeshFilter>(zoneGo, "Shadow");
		zone.MaskMesh = Child<MeshFilter>(zoneGo, "Mask");
		zone.CreatedMesh = Child<MeshFilter>(zoneGo, "Created");
		foreach (MeshFilter f in new[] { zone.ShadowMesh, zone.MaskMesh, zone.CreatedMesh })
			f.gameObject.AddComponent<MeshRenderer>();
		zone.ShadowStartRenderer = Child<MeshRenderer>(zoneGo, "ShadowStart");
		zone.Renderer = zoneGo.GetComponent<MeshRenderer>();

		GameObject playerGo = Prefab("Player");
		playerGo.AddComponent<MeshRenderer>();
		playerGo.AddComponent<LineRenderer>();
		playerGo.AddComponent<BoxCollider>();
		Player player = playerGo.AddComponent<Player>();
		// The Seeker sits on the same player object and is handed straight to IA.
		playerGo.AddComponent<IA>().Seeker = playerGo.AddComponent<Seeker>();
		player.LineRendererForBurning = Child<LineRenderer>(playerGo, "Burning");
		UIPanel headBar = Child<UIPanel>(playerGo, "HeadBar");
		// UIPanel loads the package from this Resources path on first use of ui, when no package
		// named HeadBar is loaded yet, and builds its Main item.
		headBar.packagePath = "UI/HeadBar";
		headBar.packageName = "HeadBar";
		headBar.componentName = "Main";
		headBar.gameObject.AddComponent<HeadBarMove>();

		// The Manager prefab gathers the managers. ZoneManager gets the zone and player prefabs,
		// and each pool is a child object given its segment prefab.
		GameObject manager = Prefab("Manager");
		manager.AddComponent<GameManager>();
		ZoneManager zones = manager.AddComponent<ZoneManager>();
		zones.zonePrefab = zone;
		zones.playerPrefab = player;
		manager.AddComponent<Playground>();
		PoolManager pools = manager.AddComponent<PoolManager>();
		pools.TrailPool = Child<ObjectPool>(manager, "TrailPool");
		pools.TrailPool.m_prefab = trail;
		pools.TrailMaskPool = Child<ObjectPool>(manager, "TrailMaskPool");
		pools.TrailMaskPool.m_prefab = trailMask;
		manager.AddComponent<NameManager>();
		manager.AddComponent<LevelManager>();
		return manager;
	}

	/// <summary>
	/// Returns true when the screen should be printed. The first word picks the command, and the
	/// rest, trimmed, is its argument.
	/// </summary>
	static bool Command(string line)
	{
		string[] parts = line.Split(' ', 2);
		string arg = parts.Length > 1 ? parts[1].Trim() : "";
		switch (parts[0])
		{
			case "click":
				{
					GObject obj = Find(arg);
					if (obj == null) return false;
					obj.SimulateClick();
					Engine.Step();
					return true;
				}
			case "type":
				{
					// The path is the first word and the text is everything after it, spaces
					// included: "type Box hello there" puts "hello there" into Box, and a bare
					// path sets empty text.
					string[] a = arg.Split(' ', 2);
					GObject obj = Find(a[0]);
					if (obj == null) return false;
					// The order is focus in, set the text, focus out, then run one frame, so
					// handlers on focus-out see the new text.
					obj.onFocusIn.Call();
					obj.text = a.Length > 1 ? a[1] : "";
					obj.onFocusOut.Call();
					Engine.Step();
					return true;
				}
			case "drag":
				{
					// Expects "drag <path> <dx> <dy>". The object is looked up before the argument
					// count is checked, and a dx or dy that is not a number makes float.Parse
					// throw.
					string[] a = arg.Split(' ');
					GObject obj = Find(a[0]);
					if (obj == null || a.Length < 3) return false;
					Drag(obj, Float(a[1]), Float(a[2]));
					return true;
				}
			case "key":
				{
					KeyCode key;
					// Matches a KeyCode name in any letter case. The key reaches only the stage's
					// onKeyDown, not Input, and then one frame runs.
					if (!Enum.TryParse(arg, true, out key))
					{
						Console.WriteLine("unknown key: " + arg);
						return false;
					}
					Stage.inst.onKeyDown.Call(new InputEvent { keyCode = key });
					Engine.Step();
					return true;
				}
			case "wait":
				Engine.Run(Float(arg));
				return true;
			// Does nothing except let the screen be printed again.
			case "show":
				return true;
			case "quit":
				// Quit sends OnApplicationQuit and sets QuitRequested, which ends the read loop;
				// returning false skips a last screen.
				Application.Quit();
				return false;
		}
		Console.WriteLine("unknown command: " + parts[0]);
		return false;
	}

	/// <summary>
	/// Parsed with the invariant culture, so a dot is the decimal separator whatever the machine's
	/// locale.
	/// </summary>
	static float Float(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static GObject Find(string path)
	{
		// A null result is reported here and makes the calling command return false.
		GObject obj = GRoot.inst.FindShown(path);
		if (obj == null)
			Console.WriteLine("not on screen: " + path);
		return obj;
	}

	// Touch down on the object, move by (dx, dy) in steps of at most 10 units a frame, touch up.
	// The same finger goes to Input.touches, as the device would report it (y up).
	static void Drag(GObject obj, float dx, float dy)
	{
		// The touch always starts at the horizontal centre, three quarters of the way down the
		// root, wherever obj is; obj only receives onTouchBegin.
		float x = GRoot.inst.width / 2, y = GRoot.inst.height * 3 / 4;
		// Takes one step per 10 units of distance and at least one. For example, dx 30 and dy 40
		// is 50 units, so 5 steps of (6, 8), and no movement still gives one step.
		int steps = Math.Max(1, (int)Math.Ceiling(Math.Sqrt(dx * dx + dy * dy) / 10));
		// Input.touches is set before each event, so a handler reading it during that frame sees
		// the matching phase and position.
		Touch(TouchPhase.Began, x, y);
		obj.onTouchBegin.Call(new InputEvent { x = x, y = y });
		Engine.Step();
		for (int i = 1; i <= steps; i++)
		{
			Touch(TouchPhase.Moved, x + dx * i / steps, y + dy * i / steps);
			Stage.inst.onTouchMove.Call(new InputEvent { x = x + dx * i / steps, y = y + dy * i / steps });
			Engine.Step();
		}
		Touch(TouchPhase.Ended, x + dx, y + dy);
		Stage.inst.onTouchEnd.Call(new InputEvent { x = x + dx, y = y + dy });
		Engine.Step();
		// Called with no touches once the final frame has run.
		Input.SetTouches();
	}

	static void Touch(TouchPhase phase, float x, float y)
	{
		// Flips y from the root's downward axis to the device's upward one using Screen.height: y
		// 960 on a 1280-high screen becomes 320.
		Input.SetTouches(new Touch { fingerId = 0, phase = phase, position = new Vector2(x, Screen.height - y) });
	}

	static void PrintScreen()
	{
		// Prints the root's dump, any GUI labels, one line per player and the camera position,
		// with invariant-culture numbers, between fixed markers.
		StringBuilder sb = new StringBuilder("== screen ==\n");
		sb.Append(GRoot.inst.Dump());
		foreach (string label in GUI.Labels)
			sb.Append("label: ").Append(label).Append('\n');
		// Players appear only once a ZoneManager instance exists. A player whose object is
		// inactive is listed as dead; ZonePercent is shown to two decimals and position to one.
		if (ZoneManager.instance != null)
			foreach (Player p in ZoneManager.instance.Players)
				sb.AppendFormat(CultureInfo.InvariantCulture, "player {0} {1} {2:0.00}% {3} at {4:0.0} {5:0.0}\n", p.OwnerID, p.PlayerName,
					p.ZonePercent, p.gameObject.activeSelf ? "alive" : "dead", p.transform.position.x, p.transform.position.y);
		if (Camera.main != null)
			sb.AppendFormat(CultureInfo.InvariantCulture, "camera at {0:0.0} {1:0.0}\n", Camera.main.transform.position.x, Camera.main.transform.position.y);
		sb.Append("== end ==");
		Console.WriteLine(sb.ToString());
	}
}
