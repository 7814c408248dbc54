// The host's part: builds the game's four scenes (what the scene files hold in the editor), runs
// the frames and plays them from typed commands, one a line:
//   click STYLE  |  key KEY  |  flick X1 Y1 X2 Y2  |  wait SECONDS
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Example
{
	/// <summary>
	/// Holds one key per line: the name, int or float, and the value in invariant format, as in
	/// Score int 4.
	/// </summary>
	const string PrefsFile = "playerprefs.txt";
	// Frames run after each command, so that what it did is on screen.
	const int Settle = 3;

	static TextWriter output;
	/// <summary>
	/// Holds the objects already reported; Run compares each frame's objects with it, and Scene
	/// resets it after every load.
	/// </summary>
	static HashSet<GameObject> told = new HashSet<GameObject>();
	/// <summary>
	/// Holds the screen text last written; null makes the first screen print.
	/// </summary>
	static string screen;

	/// <summary>PlayerPrefs outlast a run through a file in the working folder.</summary>
	public static void Main()
	{
		// Each line's second word picks the stored type, so GetInt or GetFloat finds what was
		// saved.
		if (File.Exists(PrefsFile))
			foreach (string[] key in File.ReadAllLines(PrefsFile).Select(line => line.Split(' ')))
				PlayerPrefs.keys[key[0]] = key[1] == "int" ? (object)int.Parse(key[2]) : float.Parse(key[2], CultureInfo.InvariantCulture);
		Play(Console.In, Console.Out);
		File.WriteAllLines(PrefsFile, PlayerPrefs.keys.Select(key =>
			key.Key + (key.Value is int ? " int " : " float ") + Convert.ToString(key.Value, CultureInfo.InvariantCulture)));
	}

	/// <summary>Starts at the menu and plays the commands until they end or the game quits.</summary>
	public static void Play(TextReader input, TextWriter writer)
	{
		// Reset on every call: the tests run Play many times in one process, and a previous quit
		// would otherwise end this run at once.
		output = writer;
		screen = null;
		Engine.quit = false;
		Scene("Startup", BuildStartup);
		Scene("Main", BuildMain);
		Scene("Levels", BuildLevels);
		Scene("BombHit", BuildBombHit);
		Engine.Load("Startup");
		Run(Settle);
		string line;
		// Lines are read one at a time between frames, and none are read after a quit.
		while (!Engine.quit && (line = input.ReadLine()) != null)
		{
			if (line.Trim().Length > 0 && !Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
				output.WriteLine("skipped: " + line);
		}
		if (Engine.quit)
			output.WriteLine("quit");
	}

	static bool Command(string[] words)
	{
		// Words after the first are parsed as invariant floats, with NaN on failure: flick 960 540
		// 677 540 gives four numbers, and numeric is true.
		float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : float.NaN).ToArray();
		bool numeric = !numbers.Any(float.IsNaN);
		if (words[0] == "click" && words.Length == 2)
		{
			// A style not drawn in the last OnGUI is reported and counted as handled, without
			// running any frames.
			if (!GUI.buttons.Contains(words[1]))
			{
				output.WriteLine("no button " + words[1] + " on screen: skipped");
				return true;
			}
			// The first GUI.Button with this style in the next frame's OnGUI returns true and
			// clears the click.
			GUI.click = words[1];
			Run(1);
		}
		else if (words[0] == "key" && words.Length == 2 && Enum.TryParse(words[1], out KeyCode key))
		{
			Input.held.Add(key);
			Run(1);
			Input.held.Clear();
		}
		else if (words[0] == "flick" && numbers.Length == 4 && numeric)
		{
			// Presses at one point in one frame and releases at the other in the next; each flag
			// lasts one frame.
			Input.mousePosition = new Vector3(numbers[0], numbers[1], 0);
			Input.fire1Down = true;
			Run(1);
			Input.fire1Down = false;
			Input.mousePosition = new Vector3(numbers[2], numbers[3], 0);
			Input.fire1Up = true;
			Run(1);
			Input.fire1Up = false;
		}
		else if (words[0] == "wait" && numbers.Length == 1 && numeric)
			Run((int)Math.Round(numbers[0] / 0.02f));
		else
			return false;
		// Each handled command gets three more frames, so a flick takes five frames (0.1 s).
		Run(Settle);
		return true;
	}

	/// <summary>Runs frames, telling of objects that appear or go; then the screen if it changed.</summary>
	static void Run(int frames)
	{
		for (int i = 0; i < frames && !Engine.quit; i++)
		{
			Engine.Frame();
			// A load inside Frame has already reset told, so a scene change shows its == header
			// and no + or - lines.
			foreach (GameObject o in Engine.objects.Where(o => !told.Contains(o)))
				output.WriteLine("+ " + o.name + " " + o.transform.position);
			foreach (GameObject o in told.Where(o => !Engine.objects.Contains(o)))
				output.WriteLine("- " + o.name + " " + o.transform.position);
			told = new HashSet<GameObject>(Engine.objects);
		}
		// Built after the last frame; repeated labels are collapsed, and buttons stay as drawn.
		string now = "labels: " + string.Join(" | ", GUI.labels.Distinct()) + Environment.NewLine + "buttons: " + string.Join(" ", GUI.buttons);
		if (now != screen)
			output.WriteLine(screen = now);
	}

	/// <summary>
	/// Each load writes == and the scene's name, then treats what was built as already reported.
	/// </summary>
	static void Scene(string name, Action build)
	{
		Engine.scenes[name] = () =>
		{
			output.WriteLine("== " + name);
			build();
			told = new HashSet<GameObject>(Engine.objects);
		};
	}

	static GameObject Thing(string name, float x, float y, float z)
	{
		GameObject thing = new GameObject(name);
		thing.transform.position = new Vector3(x, y, z);
		return thing;
	}

	/// <summary>Prefabs are not in the scene.</summary>
	static GameObject Prefab(string name)
	{
		GameObject prefab = new GameObject(name);
		// The constructor put the prefab in the scene; once taken out, it gets no frames,
		// collisions or Find result, and Instantiate copies it.
		Engine.objects.Remove(prefab);
		return prefab;
	}

	/// <summary>The inspector's part: each GUIStyle a style named after its field, blank art and sound.</summary>
	static T Script<T>(string name) where T : MonoBehaviour, new()
	{
		T script = new GameObject(name).AddComponent<T>();
		foreach (var field in typeof(T).GetFields())
		{
			// Fills public fields by exact type only, so arrays such as Bottels are left for the
			// builders to set.
			if (field.FieldType == typeof(GUIStyle))
				field.SetValue(script, new GUIStyle { name = field.Name });
			else if (field.FieldType == typeof(Texture2D))
				field.SetValue(script, new Texture2D());
			else if (field.FieldType == typeof(AudioClip))
				field.SetValue(script, new AudioClip());
		}
		return script;
	}

	static void BuildStartup()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.AddComponent<AudioListener>();
		new GameObject("FbHandler").AddComponent<FacebookHandlerScript>();
		Startup menu = Script<Startup>("Startup");
		menu.mainCameraObject = camera;
		menu.shieldLevel = 2;
		menu.bombLevel = 3;
		menu.bonusLevelInterval = 5;
	}

	/// <summary>Camera at the origin; the ball spawns 2 ahead, at the screen's centre; 6 bottles a
	/// unit apart at z 10; the wall's face at z 13.</summary>
	static void BuildMain()
	{
		Thing("Main Camera", 0, 0, 0).AddComponent<Camera>();
		BottleGame game = Script<BottleGame>("BottleGame");
		game.gameObject.AddComponent<AudioSource>();
		game.Bottels = new[] { new Texture2D(), new Texture2D(), new Texture2D() };
		game.BrokenBottels = new[] { new Texture2D(), new Texture2D(), new Texture2D() };
		game.BrokenBottelsAnimation = new[] { new Material(), new Material(), new Material() };
		game.maxBottle = 6;
		game.BottlePlane = new GameObject[game.maxBottle];
		for (int i = 0; i < game.maxBottle; i++)
		{
			// Bottle i sits at x = i - 2.5, so bottle 1 is at -2.5 and bottle 6 at 2.5.
			GameObject bottle = Thing("Bottle" + (i + 1), i - 2.5f, 0, 10);
			bottle.AddComponent<Renderer>();
			// Overlap needs less than the summed radii, 0.3 + 0.2, so a ball moving along x 0
			// stays at least 0.5 from bottles 3 and 4 and breaks neither.
			bottle.AddComponent<Collider>().radius = 0.3f;
			bottle.AddComponent<BottleColider>();
			game.BottlePlane[i] = bottle;
		}
		game.SpwanPoint = Thing("SpawnPoint", 0, 0, 2).transform;
		game.timeupPos = Thing("TimeupPos", 0, 1, 5).transform;
		// A radius of 100 around z 113 reaches z 13 on the axis.
		GameObject wall = Thing("BackWall", 0, 0, 113);
		wall.AddComponent<Collider>().radius = 100;
		wall.AddComponent<BackWall>();

		game.Player = Prefab("Player");
		game.Player.AddComponent<Player>();
		// Physics.Step checks only colliders with a moving Rigidbody, so thrown balls set off
		// every trigger.
		game.Player.AddComponent<Rigidbody>();
		game.Player.AddComponent<Collider>().radius = 0.2f;
		game.shield = Prefab("Shield");
		game.shield.AddComponent<Shield>();
		game.shield.AddComponent<AudioSource>();
		game.shield.AddComponent<Collider>().radius = 0.6f;
		game.bombObj = Prefab("Bomb");
		game.bombObj.AddComponent<Bomb>();
		game.bombObj.AddComponent<Collider>().radius = 1;
		game.TimeupObj = Prefab("TimeUP");
		game.TimeupObj.AddComponent<Renderer>();
		game.TimeupObj.AddComponent<TimeUP>();
		game.stars = Prefab("Stars");
		game.stars.AddComponent<Renderer>();
		game.BrokeAnimation = Prefab("BrokeAnimation");
		game.BrokeAnimation.AddComponent<Renderer>();
	}

	static void BuildLevels()
	{
		new GameObject("FbHandler").AddComponent<FacebookHandlerScript>();
		new GameObject("AdsManager").AddComponent<AdManager>();
		Levels levels = Script<Levels>("Levels");
		levels.shieldLevel = 2;
		levels.bombLevel = 3;
		levels.bonusLevelInterval = 5;
	}

	static void BuildBombHit()
	{
		BombHit bomb = Script<BombHit>("BombHit");
		bomb.shieldLevel = 2;
		bomb.bombLevel = 3;
		bomb.bonusLevelInterval = 5;
	}
}
