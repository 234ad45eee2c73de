// The start's tile map example: its scene and its two stage prefabs, built in code with only the objects that the
// scripts find, read or wire.
using System.Reflection;
using Nostalgia;
using Nostalgia.Example;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the tile map example in code: Register turns ASCII stage layouts into two stage prefabs,
/// links their doors, and registers a scene whose Stage Manager starts from a copy of stage 1.
/// </summary>
public static class TileScenes
{
	/// <summary>
	/// The same name is registered in Register and started in Start, so the two stay in step.
	/// </summary>
	public const string SceneName = "Example";

	/// <summary>The tile of each map character, in tile set order; D, S and G get a cell object for their script.</summary>
	const string Chars = "#W>B=TDSG";
	/// <summary>
	/// Indices 0 to 8 follow Chars, so a map character's position in Chars picks its tile. The two
	/// extra tiles, door-open and sign-on, are never placed by the scan; Door and MessageTrigger
	/// get them through openTileName and onTileName.
	/// </summary>
	static readonly string[] Names = { "ground", "wall", "belt", "breakable", "through", "trap", "door", "sign", "goal", "door-open", "sign-on" };

	/// <summary>Stage 1, top row first: the start at (2, 1), a sign, the door to stage 2, a belt, a through floor, breakable blocks, a trap and a pit.</summary>
	static readonly string[] Stage1 = {
		"W..................................W",
		"W..................................W",
		"W..................................W",
		"W..................................W",
		"W..................................W",
		"W..................................W",
		"W..................................W",
		"W..................................W",
		"W..................BB..............W",
		"W..............===.................W",
		"W...S...D..........................W",
		"###########>>>#########T###...######",
	};

	/// <summary>Stage 2: the door back to stage 1 and the goal.</summary>
	static readonly string[] Stage2 = {
		"W..................W",
		"W..................W",
		"W..................W",
		"W..................W",
		"W..................W",
		"W..................W",
		"W..................W",
		"W..................W",
		"W.D.............G..W",
		"####################",
	};

	public static void Start()
	{
		Register();
		// Register must run before Host.Start so that the scene it names exists.
		Host.Start(SceneName, typeof(Map).Assembly);
	}

	/// <summary>Registers the prefabs (stages, broken block, dust, moving floor, dead particle) and the scene.</summary>
	public static void Register()
	{
		TileSet set = Tiles();
		// Both stages are built before their doors are linked, because each door points at the
		// other stage.
		Stage stage1 = Stage("Stage1", set, Stage1, new Color(0.3f, 0.5f, 0.9f, 1f));
		Stage stage2 = Stage("Stage2", set, Stage2, new Color(0.1f, 0.1f, 0.2f, 1f));
		// doors[0] is the first D found by the scan in Stage; each layout has exactly one D.
		stage1.doors[0].GetComponent<Door>().stage = stage2;
		stage2.doors[0].GetComponent<Door>().stage = stage1;
		stage1.background = Child("Background", stage1.transform);
		stage1.backgroundSpeed = 0.5f;
		// Centred at x 18 and 36 wide, the box spans all of stage 1's 36 columns just below the
		// ground row, under the pit at columns 27 to 29.
		Child("DeadArea", stage1.transform, new Vector3(18f, -2f), new Vector2(36f, 1f)).gameObject.AddComponent<DeadArea>();
		var info = Child("Info", stage1.transform, new Vector3(6.5f, 1.5f), new Vector2(1f, 1f)).gameObject.AddComponent<InfoTrigger>();
		info.defaultInfo = "Submit at a door opens it.";
		var lamp = Child("Lamp", stage1.transform, new Vector3(8.5f, 3f)).gameObject.AddComponent<BlinkLight>();
		lamp.GetComponent<Light>().range = 3f;
		lamp.duration = 0.5f;
		Child("Fan", stage1.transform, new Vector3(2.5f, 5f)).gameObject.AddComponent<RotateObject>().speed = 90f;
		Child("Emitter", stage1.transform, new Vector3(12.5f, 9f)).gameObject.AddComponent<Emitter>().prefab = MoveFloor();
		// Child makes every sized box a trigger; the switch is turned back into a solid collider.
		// Its event opens stage 1's door.
		var trap = Child("Switch", stage1.transform, new Vector3(7f, 1.1f), new Vector2(0.5f, 0.2f)).gameObject.AddComponent<TrapSwitch>();
		trap.GetComponent<BoxCollider2D>().isTrigger = false;
		trap.switchEvent.AddListener(stage1.doors[0].GetComponent<Door>().OnOpen);
		var dead = Host.Prefab("DeadParticle").AddComponent<DeadParticle>();
		// The scene's lambda captures the stage 1 prefab and the dead particle prefab, so each
		// load of the scene reuses those objects.
		Host.Scene(SceneName, () => Scene(stage1, dead.gameObject));
	}

	static AudioClip Clip(string name) { return RpgScenes.Clips(new[] { name })[0]; }

	/// <summary>A child transform of a prefab; with a size it holds a trigger box of that size.</summary>
	static Transform Child(string name, Transform parent, Vector3 position = default, Vector2 size = default)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent, false);
		// The position is set after parenting and in world space; leaving out the position gives
		// the origin.
		go.transform.position = position;
		// With a zero size no collider is added, as for the map, lamp, fan and emitter.
		if (size != Vector2.zero)
		{
			var box = go.AddComponent<BoxCollider2D>();
			box.size = size;
			box.isTrigger = true;
		}
		return go.transform;
	}

	static TileSet Tiles()
	{
		var set = ScriptableObject.CreateInstance<TileSet>();
		var solid = ScriptableObject.CreateInstance<TileBoxCollider>();
		var trigger = ScriptableObject.CreateInstance<TileBoxCollider>();
		trigger.isTrigger = true;
		var ground = ScriptableObject.CreateInstance<GroundTile>();
		ground.footStepClip = Clip("footstep");
		ground.spawnObject = Host.Prefab("Dust");
		// main is a struct, but its setters write straight through to the particle system, so the
		// copy in dust still takes effect.
		var dust = ground.spawnObject.AddComponent<OneShotParticle>().GetComponent<ParticleSystem>().main;
		dust.loop = false;
		dust.duration = 0.5f;
		var belt = ScriptableObject.CreateInstance<BeltTile>();
		belt.velocity = new Vector2(2f, 0f);
		var breakable = ScriptableObject.CreateInstance<BreakableTile>();
		breakable.spawnObjects = new[] { BrokenBlock() };
		// Runs parallel to Names: wall (index 1) has a collider and no component, and the array's
		// length of 6 also marks where solid tiles end.
		TileComponent[] components = { ground, null, belt, breakable, ScriptableObject.CreateInstance<ThroughFloorTile>(), ScriptableObject.CreateInstance<TrapTile>() };
		for (int i = 0; i < Names.Length; i++)
		{
			Tile tile = set.AddTile();
			tile.name = Names[i];
			// For example, i = 4 (through) gets the solid collider, and i = 6 (door) and every
			// tile after it get the trigger.
			tile.tileCollider = i < components.Length ? solid : trigger;
			if (i < components.Length && components[i] != null) tile.components.Add(components[i]);
		}
		return set;
	}

	/// <summary>The debris of a breakable block: four pieces that fly apart.</summary>
	static GameObject BrokenBlock()
	{
		GameObject root = Host.Prefab("BrokenBlock");
		for (int i = 0; i < 4; i++)
		{
			// i % 2 picks the column and integer i / 2 the row. After scaling, i = 0 sits at
			// (-0.25, -0.25) and i = 3 at (0.25, 0.25): one piece per quarter of the block.
			Child("Piece", root.transform, new Vector3(i % 2 - 0.5f, i / 2 - 0.5f) * 0.5f).gameObject.AddComponent<Rigidbody2D>();
		}
		root.AddComponent<BrokenBlockController>().clip = Clip("break");
		return root;
	}

	/// <summary>A floor that the emitter drops: it falls from the emitter and vanishes 4 units below.</summary>
	static GameObject MoveFloor()
	{
		GameObject floor = Host.Prefab("MoveFloor");
		floor.AddComponent<Rigidbody2D>();
		// A centre of (0, -2) with a height of 4 covers y from 0 down to -4 below the floor's
		// start.
		floor.AddComponent<MoveFloor>().bounds = new Bounds(new Vector3(0f, -2f), new Vector3(1f, 4f));
		return floor;
	}

	static Stage Stage(string name, TileSet set, string[] rows, Color color)
	{
		GameObject root = Host.Prefab(name);
		var stage = root.AddComponent<Stage>();
		stage.bgm = Clip(name + " bgm");
		stage.backgroundColor = color;
		Map map = stage.mainMap = Child("Map", root.transform).gameObject.AddComponent<Map>();
		map.gameObject.AddComponent<ThroughFloorCellManager>();
		map.tileSet = set;
		// The width comes from the first row, so every row must have the same length; the pivot
		// puts cell (0, 0) at the bottom left.
		map.Resize(rows[0].Length, rows.Length, Map.HorizontalPivot.Left, Map.VerticalPivot.Bottom);
		for (int y = 0; y < rows.Length; y++)
		{
			for (int x = 0; x < rows[0].Length; x++)
			{
				// Rows are listed top first but y counts up from the bottom. In stage 1's 12 rows,
				// y = 0 reads rows[11], the ground, and the S in rows[10] lands at (4, 1).
				char c = rows[rows.Length - 1 - y][x];
				int i = Chars.IndexOf(c);
				// Dots and any character not in Chars stay empty.
				if (i < 0) continue;
				var pos = new Point2(x, y);
				// The last argument is true only for D, S and G (index 6 and up), the tiles whose
				// cells are then read for a cell object.
				map.PutTile(pos, set.GetTile(i), 0, Point2.zero, false, true, i >= 6);
				if (i < 6) continue;
				GameObject cell = map.GetCell(pos).cellObject.gameObject;
				if (c == 'D')
				{
					var door = cell.AddComponent<Door>();
					door.openTileName = "door-open";
					door.openSE = Clip("door");
					// Doors are added in scan order, bottom row first and left to right.
					stage.doors.Add(door.transform);
				}
				else if (c == 'S')
				{
					var sign = cell.AddComponent<MessageTrigger>();
					sign.defaultMessage = "Arrows walk, Jump jumps.";
					sign.onTileName = "sign-on";
				}
				else cell.AddComponent<Goal>();
			}
		}
		return stage;
	}

	static void Scene(Stage first, GameObject deadParticle)
	{
		new GameObject("EventSystem", typeof(EventSystem));
		var cameraController = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" }.AddComponent<CameraController>();
		var player = new GameObject("Player") { tag = "Player" }.AddComponent<Player>();
		var box = player.gameObject.AddComponent<BoxCollider2D>();
		box.size = new Vector2(0.8f, 0.9f);
		// The offset is half the box's 0.9 height, so the box's bottom sits at the player's
		// position.
		box.offset = new Vector2(0f, 0.45f);
		player.gameObject.AddComponent<Rigidbody2D>();
		// x 2.5 is the centre of column 2 and y 1 the top of the ground row: the start at (2, 1).
		player.transform.position = new Vector3(2.5f, 1f);
		player.deadParticle = deadParticle;
		player.enabled = false;
		cameraController.target = player.transform;
		Transform canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).transform;

		var manager = new GameObject("StageManager").AddComponent<StageManager>();
		// Instantiate copies the prefab, so play never changes the registered stage.
		manager.currentStage = Object.Instantiate(first);
		manager.currentStage.transform.SetParent(manager.transform);
		manager.player = player;
		manager.cameraController = cameraController;
		manager.screenFade = RpgScenes.Ui<Image>("ScreenFade", canvas);

		var timer = RpgScenes.Ui<Timer>("InGameUI", canvas);
		// Set writes private serialized fields by name; the names must match Timer's fields
		// exactly.
		Set(timer, "_SecText", RpgScenes.Label("Sec", timer.transform));
		Set(timer, "_MilliSecText", RpgScenes.Label("MilliSec", timer.transform));
		Set(timer, "_NewRecort", RpgScenes.Label("NewRecord", timer.transform, "New Record!").gameObject);
		timer.transform.Find("NewRecord").gameObject.SetActive(false);
		timer.gameObject.SetActive(false);
		player.timer = timer;

		var title = RpgScenes.Ui<Title>("Title", canvas);
		title._Player = player;
		title._InGameUI = timer.gameObject;
		title._RecordText = RpgScenes.Label("Record", title.transform);
		title._RecordResetButton = RpgScenes.Button("RecordReset", title.transform, title.OnRecordReset).gameObject;
		title._RecordResetButton.SetActive(false);
		title.beginGameEvent.AddListener(manager.BeginGame);

		var board = RpgScenes.Ui<MessageBoard>("MessageBoard", canvas);
		board.window = RpgScenes.Ui<Image>("Window", board.transform).gameObject;
		board.text = RpgScenes.Label("Text", board.window.transform);
		board.cursor = RpgScenes.Ui<Image>("Cursor", board.window.transform);
		board.window.SetActive(false);

		var info = RpgScenes.Ui<InfoBoard>("InfoBoard", canvas);
		info.window = RpgScenes.Ui<Image>("Window", info.transform).gameObject;
		info.window.AddComponent<UIIgnoreRaycast>();
		info.icon = RpgScenes.Ui<Image>("Icon", info.window.transform);
		info.text = RpgScenes.Label("Text", info.window.transform);
		info.window.SetActive(false);
	}

	/// <summary>A private serialized field, as the scene file sets it.</summary>
	static void Set(object target, string field, object value)
	{
		// Only instance fields declared on the runtime type are found. With a wrong name GetField
		// returns null and SetValue throws a NullReferenceException.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}
}
