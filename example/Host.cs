// The host's part: makes the prefabs and the three scenes (Levels, Battle, Solo) of ../shared/SCENES.md in code,
// registers them for Application.LoadLevel, and plays the typed commands. Missing art is a blank placeholder.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityStandardAssets.Effects;

public static class Host
{
	/// <summary>
	/// Prefab roots shared by every scene and built once by MakePrefabs. Each tank array holds
	/// types 0 to 4 at their own index. own and enemies are AI-driven, for team 0 and team 1. solo
	/// is user-driven, for team 0.
	/// </summary>
	static Transform[] previews, own, enemies, solo;
	/// <summary>
	/// snariad is the projectile prefab that every tank gets as its patron. explosion is an empty
	/// object used for both of the projectile's explosion fields.
	/// </summary>
	static Transform snariad, explosion;

	/// <summary>A fresh start of the game: the scenes are registered and Levels is loaded.</summary>
	public static void Start()
	{
		// Reset destroys only objects on the scene list, and prefabs are off it. A restart
		// therefore keeps the prefabs built earlier, and MakePrefabs returns at once. Scene
		// builders registered before are overwritten below.
		Engine.Reset();
		Engine.scenes["Levels"] = Levels;
		Engine.scenes["Battle"] = () => Field(true);
		Engine.scenes["Solo"] = () => Field(false);
		Load("Levels");
	}

	/// <summary>Loads a scene and plays its first frame, as the engine does before any input can reach it.</summary>
	static void Load(string name)
	{
		Application.LoadLevel(name);
		// This frame lets Engine.Each send Start to every live behaviour before the first command,
		// so a click straight after loading meets started scripts. It also moves the clock on by
		// 0.02 s.
		Engine.Frame();
	}

	/// <summary>Plays one command line; a line it cannot read is answered with one line.</summary>
	public static void Command(string line)
	{
		// Only the first space splits, so names with spaces survive: "click Main Camera" gives the
		// command "click" and the argument "Main Camera".
		string[] w = line.Trim().Split(' ', 2);
		string arg = w.Length > 1 ? w[1].Trim() : "";
		string[] nums = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Every failure below ends in the one line printed by the catch, and the caller's loop
		// reads on. This covers an unknown word, an absent object or component, a bad number and a
		// missing token.
		try
		{
			switch (w[0])
			{
				case "load": Load(arg); break;
				// Find throws for a name that is not active. An object without a Button gives null
				// here, and the call then fails like any other error.
				case "click": Find(arg).GetComponent<Button>().onClick.Invoke(); break;
				case "press": Find(arg).GetComponent<IPointerDownHandler>().OnPointerDown(new PointerEventData()); break;
				case "release": Find(arg).GetComponent<IPointerUpHandler>().OnPointerUp(new PointerEventData()); break;
				// The axis name is everything before the last space and the value is the last
				// token, so "axis Mouse X 0.5" sets "Mouse X" to 0.5. An argument with no space
				// makes Substring throw.
				case "axis": Input.SetAxis(arg.Substring(0, arg.LastIndexOf(' ')), Num(nums[^1])); break;
				case "down": Input.Hold(arg); break;
				case "up": Input.Free(arg); break;
				case "touch": Input.SetTouch(int.Parse(nums[0]), Num(nums[1]), Num(nums[2])); break;
				case "lift": Input.Lift(int.Parse(arg)); break;
				case "scroll": Input.Scroll(Num(arg)); break;
				case "platform": Application.platform = Enum.Parse<RuntimePlatform>(arg); break;
				case "wait":
					// Seconds become 0.02 s frames, rounded and never fewer than one: "wait 1"
					// plays 50 frames and "wait 0.001" plays one. The loop stops early once the
					// game has quit.
					for (int i = Math.Max(1, (int)Math.Round(Num(arg) / 0.02f)); i > 0 && !Engine.quit; i--)
						Engine.Frame();
					break;
				case "show": Show(); break;
				default: throw new FormatException("unknown command");
			}
		}
		catch (Exception e)
		{
			Console.WriteLine("cannot read '" + line + "': " + e.Message);
		}
	}

	/// <summary>
	/// The invariant culture makes "0.5" read the same whatever the machine's locale.
	/// </summary>
	static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);
	/// <summary>
	/// The engine's Find sees only active scene objects, so prefabs and the children of hidden
	/// panels cannot be named by commands.
	/// </summary>
	static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);

	/// <summary>
	/// Walks active objects in creation order and prints one line for each Text, Image and
	/// TankController, so an object with several of them prints several lines. UI positions are
	/// given as x,y, tanks as x,z on the ground plane, both rounded to whole units.
	/// </summary>
	static void Show()
	{
		Console.WriteLine("scene " + Application.loadedLevelName);
		foreach (GameObject g in Engine.objects.Where(g => g.activeInHierarchy))
		{
			Vector3 p = g.transform.position;
			if (g.GetComponent<Text>() is Text t)
				Console.WriteLine(g.name + ": " + t.text);
			if (g.GetComponent<Image>() is Image i)
				Console.WriteLine($"{g.name}: {(i.enabled ? "on" : "off")} at {p.x:0},{p.y:0}");
			if (g.GetComponent<TankController>() is TankController c)
				Console.WriteLine($"{g.name}: cmd {c.cmd} type {c.Type} {(c.enabled ? "alive" : "dead")} {(c.GetComponent<TankUserController>().enabled ? "user" : "ai")} at {p.x:0},{p.z:0}");
		}
		// Object's implicit bool is also false for a destroyed menu, so after leaving a battle the
		// stale Instance prints nothing.
		if (GameMenu.Instance)
			Console.WriteLine("menu: " + GameMenu.Instance.state);
	}

	/// <summary>
	/// A new object starts at the world origin and SetParent keeps its world pose. Under a parent
	/// at the origin with no rotation, its local pose therefore stays zero until the caller sets
	/// it.
	/// </summary>
	static GameObject Make(string name, Transform parent, params Type[] components)
	{
		GameObject g = new GameObject(name, components);
		g.transform.SetParent(parent);
		return g;
	}

	/// <summary>
	/// Appending RectTransform makes the GameObject constructor give the object a RectTransform,
	/// and the casts in Field rely on that.
	/// </summary>
	static GameObject UI(string name, Transform parent, params Type[] components) => Make(name, parent, components.Append(typeof(RectTransform)).ToArray());
	static void Wire(GameObject button, UnityAction action) => button.GetComponent<Button>().onClick.AddListener(action);

	static void MakePrefabs()
	{
		// own is assigned after every other prefab, so a set own means all prefabs exist. They are
		// made once per process and reused by every later scene.
		if (own != null)
			return;
		// The order matters. The explosion must exist before the projectile points to it, and the
		// projectile before Tanks stores it in each tank's patron, which would otherwise be null.
		explosion = Engine.Prefab(Make("Explosion", null));
		GameObject s = Make("Snariad", null, typeof(Rigidbody), typeof(SphereCollider), typeof(SnariadLife));
		s.GetComponent<Rigidbody>().useGravity = false;
		s.GetComponent<SphereCollider>().isTrigger = true;
		s.GetComponent<SnariadLife>().exploStart = s.GetComponent<SnariadLife>().exploFinal = explosion;
		snariad = Engine.Prefab(s);
		previews = Enumerable.Range(0, 5).Select(i => Engine.Prefab(Make("Preview" + i, null, typeof(MeshRenderer)))).ToArray();
		own = Tanks(0, true);
		enemies = Tanks(1, true);
		solo = Tanks(0, false);
	}

	/// <summary>
	/// The index is the type: Tanks(1, true)[3] is the type-3 enemy tank.
	/// </summary>
	static Transform[] Tanks(int cmd, bool ai) => Enumerable.Range(0, 5).Select(type => Engine.Prefab(Tank(type, cmd, ai))).ToArray();

	static GameObject Tank(int type, int cmd, bool ai)
	{
		GameObject g = Make("Tank" + type, null, typeof(Rigidbody), typeof(SphereCollider), typeof(TankController), typeof(TankAIController), typeof(TankUserController));
		g.GetComponent<Rigidbody>().useGravity = false;
		g.GetComponent<SphereCollider>().radius = 3;
		TankController tc = g.GetComponent<TankController>();
		// Speed grows with type, from 5 for type 0 to 13 for type 4.
		tc.speed = 5 + 2 * type;
		tc.speedRot = 20;
		tc.speedRotBash = 45;
		tc.patron = snariad;
		tc.cmd = cmd;
		g.GetComponent<TankAIController>().enabled = ai;
		g.GetComponent<TankUserController>().enabled = !ai;
		// The root sits at the origin with no rotation, so the local offsets take effect as
		// written: the turret 2 above the body and the gun 2 ahead of the turret.
		Transform bashnia = Make("Bashnia", g.transform, typeof(BashniaController)).transform;
		bashnia.localPosition = new Vector3(0, 2, 0);
		Make("Gun", bashnia, typeof(GunController)).transform.localPosition = new Vector3(0, 0, 2);
		Make("Fire", g.transform, typeof(ParticleSystem), typeof(ParticleSystemMultiplier));
		Make("Dust", g.transform, typeof(ParticleSystem), typeof(DustController));
		Make("Body", g.transform, typeof(MeshRenderer));
		Transform cam = Make("Camera", g.transform, typeof(Camera), typeof(CameraController)).transform;
		// The tank's own camera sits 8 up and 20 behind, pitched 15 degrees down about the x axis.
		cam.localPosition = new Vector3(0, 8, -20);
		cam.localRotation = Quaternion.AngleAxis(15, Vector3.right);
		return g;
	}

	/// <summary>
	/// Engine.Load runs a registered builder with its loading flag set. No Awake is sent until the
	/// whole scene exists, so every field set here is in place before any script wakes.
	/// </summary>
	static void Levels()
	{
		MakePrefabs();
		// Only the first MApplication stays across loads. The one made on each later visit to
		// Levels destroys itself in Awake.
		Make("MApplication", null, typeof(MApplication));
		AdsManager ads = Make("AdsManager", null, typeof(AdsManager)).GetComponent<AdsManager>();
		ads.AdbuddizID = "sample-adbuddiz-key";
		ads.BannerAndroidID = "sample-banner-id";
		ads.InterstitialAndroidID = "sample-interstitial-id";
		ads.UnityAdsId = "sample-unity-ads-id";
		GarageScript garage = Make("Garage", null, typeof(GarageScript)).GetComponent<GarageScript>();
		garage.tanks = previews;
		MainMenuGarage menu = Make("Menu", null, typeof(MainMenuGarage)).GetComponent<MainMenuGarage>();
		// Only the garage panel is active at load, so the level panel's buttons cannot be found by
		// name until that panel is shown.
		Transform gui = menu.garage_gui = UI("GarageGUI", null).transform;
		Transform level = menu.level_gui = UI("LevelGUI", null).transform;
		level.gameObject.SetActive(false);
		Wire(UI("Before", gui, typeof(Button)), garage.Before);
		Wire(UI("Next", gui, typeof(Button)), garage.Next);
		Wire(UI("BayTank", gui, typeof(Button)), garage.Bay);
		Wire(UI("GarageOk", gui, typeof(Button)), menu.OnLevel);
		UI("TankCount", gui, typeof(Text));
		UI("TankPrice", gui, typeof(Text));
		UI("Balance", gui, typeof(Text), typeof(Balance));
		UI("AllTanks", gui, typeof(Text), typeof(AllTanksCount));
		EnemyCount count = UI("EnemyCount", level, typeof(Text), typeof(EnemyCount)).GetComponent<EnemyCount>();
		Wire(UI("Up", level, typeof(Button)), count.Up);
		Wire(UI("Down", level, typeof(Button)), count.Down);
		UI("Bonuce", level, typeof(Text), typeof(ShowBonuce));
		UI("AntiBonuce", level, typeof(Text), typeof(ShowAntiBonuce));
		Wire(UI("ToGarage", level, typeof(Button)), menu.OnGarage);
	}

	/// <summary>Battle (the fleet against the enemies) or Solo (the garage's tank against them).</summary>
	static void Field(bool battle)
	{
		MakePrefabs();
		GameObject terrain = Make("Terrain", null, typeof(BoxCollider));
		// The terrain box has its top face at y 0 (centre -5, height 10) and spans x -2000 to 2000
		// and z -1900 to 2100.
		terrain.layer = 8;
		terrain.transform.position = new Vector3(0, -5, 100);
		terrain.GetComponent<BoxCollider>().size = new Vector3(4000, 10, 4000);
		if (battle)
			Spawner("PlayerResp", 0, own, Vector3.zero);
		else
		{
			Make("MyTankResp", null, typeof(MyTankResp)).GetComponent<MyTankResp>().prefs = solo;
			UI("Pricel", null, typeof(Image), typeof(PricelController));
		}
		Spawner("EnemyResp", 1, enemies, new Vector3(0, 0, 200));
		if (battle)
		{
			// Only Battle has this camera. The rig is at (70, 0, 100) and the camera is 150 up and
			// 200 back from it, so it sits at (70, 150, -100) in the world, pitched 35 degrees
			// down.
			Transform rig = Make("CameraRig", null).transform;
			rig.position = new Vector3(70, 0, 100);
			Transform cam = Make("Main Camera", rig, typeof(Camera), typeof(CameraController)).transform;
			cam.localPosition = new Vector3(0, 150, -200);
			cam.localRotation = Quaternion.AngleAxis(35, Vector3.right);
		}
		// Both panels are children of the menu and start hidden. GameMenu.OnEnd turns on only the
		// one for the result, and only on its first call.
		GameMenu menu = Make("GameMenu", null, typeof(GameMenu)).GetComponent<GameMenu>();
		menu.win_gui = UI("WinGUI", menu.transform, typeof(Image)).transform;
		menu.lose_gui = UI("LoseGUI", menu.transform, typeof(Image)).transform;
		menu.win_gui.gameObject.SetActive(false);
		menu.lose_gui.gameObject.SetActive(false);
		Wire(UI("PauseBtn", menu.transform, typeof(Button)), menu.OnPause);
		UI("FireBtn", null, typeof(Image), typeof(Button));
		if (battle)
			UI("NextTank", null, typeof(Button), typeof(NextTankSelect));
		UI("TurnLeft", null, typeof(Image), typeof(ButtonTurnBashnia)).GetComponent<ButtonTurnBashnia>().volueTarget = -1;
		UI("TurnRight", null, typeof(Image), typeof(ButtonTurnBashnia)).GetComponent<ButtonTurnBashnia>().volueTarget = 1;
		if (battle)
		{
			UI("PlayerMark", null, typeof(Image), typeof(TankMark)).GetComponent<TankMark>().cmd = 0;
			UI("EnemyMark", null, typeof(Image), typeof(TankMark)).GetComponent<TankMark>().cmd = 1;
		}
		Transform pad = UI("GamePad", null, typeof(DZVirtGamePad)).transform;
		RectTransform touchPad = (RectTransform)UI("TouchPad", pad, typeof(UITouchPad)).transform;
		// The touch pad's anchors cover the right half of the screen. The joystick sits at pixel
		// (100, 100) and is 160 wide.
		touchPad.anchorMin = new Vector2(0.5f, 0);
		touchPad.anchorMax = new Vector2(1, 1);
		RectTransform stick = (RectTransform)UI("Joystick", pad, typeof(UIJoistick)).transform;
		stick.position = new Vector3(100, 100, 0);
		stick.rect.width = 160;
		UI("PadAxes", null, typeof(Text), typeof(DebugJoyStick));
		UI("Center", null, typeof(Image), typeof(ImgeOnCenter));
	}

	static void Spawner(string name, int cmd, Transform[] prefabs, Vector3 at)
	{
		TankResp resp = Make(name, null, typeof(TankResp)).GetComponent<TankResp>();
		resp.cmd = cmd;
		resp.tank_prefs = prefabs;
		resp.transform.position = at;
	}
}
