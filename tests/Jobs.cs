// One short test for each job of ../shared/JOBS.md, through the example's scenes and commands.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Effects;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The engine's state is static: each test clears the saved prefs and starts the game afresh.</summary>
public abstract class GameTest
{
	/// <summary>
	/// xUnit builds a new instance for each test, so this runs before every test. It empties the
	/// prefs file so Host.Start sees no tank or balance left over. It also resets the static fields
	/// of EnemyCount and ButtonTurnBashnia by hand, because a scene restart does not touch them.
	/// </summary>
	protected GameTest()
	{
		PlayerPrefs.DeleteAll();
		EnemyCount.count = 1;
		EnemyCount.bonuce = 500;
		ButtonTurnBashnia.volue = 0;
		Host.Start();
	}

	/// <summary>
	/// Commands run in the given order, so a check after a "wait" sees every frame that the wait
	/// advanced.
	/// </summary>
	protected static void Run(params string[] lines)
	{
		foreach (string line in lines)
			Host.Command(line);
	}

	/// <summary>
	/// The finally block restores the old console writer even when act throws, so a failed test
	/// does not leave later tests writing into this StringWriter.
	/// </summary>
	protected static string Output(System.Action act)
	{
		TextWriter console = System.Console.Out;
		StringWriter text = new StringWriter();
		System.Console.SetOut(text);
		try { act(); }
		finally { System.Console.SetOut(console); }
		return text.ToString();
	}

	protected static GameObject Find(string name) => GameObject.Find(name);
	/// <summary>
	/// If no object has that name, Find gives null and the GetComponent call throws, which fails
	/// the test at that call.
	/// </summary>
	protected static string Label(string name) => Find(name).GetComponent<Text>().text;
	/// <summary>
	/// Gives every TankController of side cmd (0 for the player's tanks and 1 for the enemies in
	/// these tests). Callers use Single, which fails on zero or several.
	/// </summary>
	protected static TankController[] Tanks(int cmd) => Object.FindObjectsOfType<TankController>().Where(t => t.cmd == cmd).ToArray();
	protected static bool User(TankController t) => t.GetComponent<TankUserController>().enabled;

	/// <summary>The states an image takes over some frames.</summary>
	protected static bool[] Blinks(Behaviour image, int frames) => Enumerable.Range(0, frames).Select(_ => { Run("wait 0.02"); return image.enabled; }).Distinct().ToArray();
}

/// <summary>
/// Each test begins in the scene that Host.Start opens, with the garage buttons and labels, on
/// empty prefs.
/// </summary>
public class Jobs : GameTest
{
	[Fact]
	public void GarageBrowseWrapsAndTurnsOnePreview()
	{
		// Before from the first tank wraps to the last, priced $500. Next then wraps back to the
		// first, which fresh prefs already count as one owned.
		Run("click Before");
		Assert.Equal("$500", Label("TankPrice"));
		Run("click Next");
		Assert.Equal("$100", Label("TankPrice"));
		Assert.Equal("1", Label("TankCount"));
		// The angle is read one frame after switching to the second tank, so the check below
		// measures the preview's turn over the next second: 30°, to one decimal place.
		Run("click Next", "wait 0.02");
		float angle = Find("Garage").transform.localEulerAngles.y;
		Run("wait 1");
		Assert.Equal("0", Label("TankCount"));
		Assert.Equal("$200", Label("TankPrice"));
		// Single fails unless exactly one MeshRenderer exists, so the earlier previews must be
		// gone and only Preview1's shown.
		Assert.Equal("Preview1(Clone)", Object.FindObjectsOfType<MeshRenderer>().Single().gameObject.name);
		Assert.Equal(30, Find("Garage").transform.localEulerAngles.y - angle, 1);
	}

	[Fact]
	public void GarageBuyPaysAndKeepsTheTankAfterARestart()
	{
		PlayerPrefs.SetInt("balanse", 250);
		// Restarts so the garage reads the balance that was set after the constructor's start.
		Host.Start();
		Run("click Next", "click BayTank", "wait 0.02");
		// The second tank costs $200 (see the browse test), and 250 − 200 = 50. The next restart
		// checks that the balance and tank_1 survive through the prefs.
		Assert.Equal("$50", Label("Balance"));
		Assert.Equal("1", Label("TankCount"));
		Host.Start();
		Assert.Equal(50, PlayerPrefs.GetInt("balanse"));
		Assert.Equal(1, PlayerPrefs.GetInt("tank_1"));
	}

	[Fact]
	public void GarageLabelsFollowThePrefs()
	{
		// A negative count must be written back as 0. The total then stays at the one tank that
		// fresh prefs start with.
		PlayerPrefs.SetInt("tank_2", -3);
		Host.Start();
		Assert.Equal("Tanks: 1", Label("AllTanks"));
		Assert.Equal(0, PlayerPrefs.GetInt("tank_2"));
		PlayerPrefs.SetInt("tank_3", 2);
		// The balance is set on the static field, not in the prefs, and the label must follow it
		// within 0.5 s. The fleet total comes from the prefs and may lag: it still reads 1 at 0.5
		// s and must read 1 + 2 = 3 by 1.1 s.
		GarageScript.balance = 70;
		Run("wait 0.5");
		Assert.Equal("$70", Label("Balance"));
		Assert.Equal("Tanks: 1", Label("AllTanks"));
		Run("wait 0.6");
		Assert.Equal("Tanks: 3", Label("AllTanks"));
		// With tank_0 and tank_3 both set to zero, the total must still come back as 1.
		PlayerPrefs.SetInt("tank_0", 0);
		PlayerPrefs.SetInt("tank_3", 0);
		Run("wait 1");
		Assert.Equal("Tanks: 1", Label("AllTanks"));
	}

	[Fact]
	public void MenuPanelsSwap()
	{
		// A null from Find means that panel can no longer be found by name, so each click must
		// hide one panel and show the other.
		Run("click GarageOk");
		Assert.Null(Find("GarageGUI"));
		Assert.NotNull(Find("LevelGUI"));
		Run("click ToGarage");
		Assert.NotNull(Find("GarageGUI"));
		Assert.Null(Find("LevelGUI"));
	}

	[Fact]
	public void EnemyCountStaysInOneToEight()
	{
		// Down at the lowest count keeps 1 and $500. Nine Ups from 1 would reach 10, but the count
		// must stop at 8, where the bonus reads 8 × 500 = $4000.
		Run("click GarageOk", "click Down", "wait 0.02");
		Assert.Equal("1", Label("EnemyCount"));
		Assert.Equal("$500", Label("Bonuce"));
		for (int i = 0; i < 9; i++)
			Run("click Up");
		Run("wait 0.02");
		Assert.Equal("8", Label("EnemyCount"));
		Assert.Equal("$4000", Label("Bonuce"));
		Assert.Equal("$500", Label("AntiBonuce"));
	}

	[Fact]
	public void BattleSpawnsTheFleetAndTheEnemies()
	{
		// One tank each of types 0 and 2 must spawn 20 apart. EnemyCount.count gives the two
		// enemies. The enemies' green channel is lowered to 0.5 from the stub's default white
		// material, while the player's tank keeps 1.
		PlayerPrefs.SetInt("tank_0", 1);
		PlayerPrefs.SetInt("tank_2", 1);
		EnemyCount.count = 2;
		Run("load Battle");
		TankController[] own = Tanks(0).OrderBy(t => t.Type).ToArray();
		Assert.Equal(new[] { 0, 2 }, own.Select(t => t.Type));
		Assert.Equal(20, Vector3.Distance(own[0].transform.position, own[1].transform.position), 1);
		Assert.Equal(2, Tanks(1).Length);
		Assert.All(Tanks(1), t => Assert.Equal(0.5f, t.GetComponentInChildren<MeshRenderer>().material.color.g));
		Assert.Equal(1, own[0].GetComponentInChildren<MeshRenderer>().material.color.g);
		// Single also demands that exactly one Camera is left in the battle scene.
		Assert.Equal("Main Camera", Object.FindObjectsOfType<Camera>().Single().gameObject.name);
	}

	[Fact]
	public void ControlPassesBetweenOwnTanks()
	{
		// With two tanks of type 0, after 1.1 s exactly one is user-driven and its AI is off.
		// NextTank must hand that tank to its AI and make the other one user-driven.
		PlayerPrefs.SetInt("tank_0", 2);
		Run("load Battle", "wait 1.1");
		TankController first = Tanks(0).Single(User);
		Assert.False(first.GetComponent<TankAIController>().enabled);
		Run("click NextTank");
		Assert.False(User(first));
		Assert.True(first.GetComponent<TankAIController>().enabled);
		TankController second = Tanks(0).Single(User);
		Vector3 start = second.transform.position;
		Run("axis Vertical 1", "wait 1");
		// Full Vertical for 1 s must move the driven tank 5 units, rounded to a whole number.
		Assert.Equal(5, Vector3.Distance(start, second.transform.position), 0);
		// Distinct keeps each state once and OrderBy(b => !b) puts true first. This passes only if
		// the fire button is both shown and hidden within 15 frames of 0.02 s.
		Assert.Equal(new[] { true, false }, Blinks(Find("FireBtn").GetComponent<Image>(), 15).OrderBy(b => !b));
	}

	[Fact]
	public void AiTanksFightWithoutInput()
	{
		EnemyCount.count = 2;
		PlayerPrefs.SetInt("tank_0", 2);
		Run("load Battle", "wait 200");
		// With no input at all, at least one tank must end up disabled within 200 s, the state the
		// other tests treat as killed.
		Assert.Contains(Object.FindObjectsOfType<TankController>(), t => !t.enabled);
	}

	[Fact]
	public void DrivingFollowsTheAxesAndReloads()
	{
		Run("load Solo");
		TankController tank = Tanks(0).Single();
		ParticleSystem dust = tank.GetComponentsInChildren<ParticleSystem>().Single();
		Run("axis Vertical 1", "wait 1");
		// Full Vertical for 1 s must move the tank 5 along z and keep it at y 0 to two decimals,
		// with dust emitting. Full Horizontal for 1 s must turn it 20°.
		Assert.Equal(5, tank.transform.position.z, 0);
		Assert.Equal(0, tank.transform.position.y, 2);
		Assert.True(dust.enableEmission);
		Run("axis Vertical 0", "axis Horizontal 1", "wait 1");
		Assert.Equal(20, tank.transform.localEulerAngles.y, 0);
		// The ten idle seconds must stop the dust and also leave the gun loaded. The shot's reload
		// must end between 9.9 and 10.1 s after firing, while patron is null.
		Run("axis Horizontal 0", "wait 10");
		Assert.False(dust.enableEmission);
		GunController gun = tank.GetComponentInChildren<GunController>();
		Run("click FireBtn", "wait 9.9");
		Assert.Null(gun.patron);
		Run("wait 0.2");
		Assert.NotNull(gun.patron);
	}

	[Fact]
	public void TurretAndGunTurnTowardTheTarget()
	{
		// The press and release commands reach TurnRight's pointer handlers. The turret must read
		// 20° one second after release and still 20° a second later, so the turn stops when the
		// button is let go.
		Run("load Solo", "press TurnRight", "wait 2", "release TurnRight", "wait 1");
		Transform turret = Find("Bashnia").transform;
		Assert.Equal(20, turret.localEulerAngles.y, 0);
		Run("wait 1");
		Assert.Equal(20, turret.localEulerAngles.y, 0);
		TankController tank = Tanks(0).Single();
		// The user controller is turned off first so its input cannot override SetTarget.
		tank.GetComponent<TankUserController>().enabled = false;
		tank.SetTarget(new Vector3(0, 100, 100));
		Run("wait 1");
		// Both targets sit about 45° off the horizontal. Yet the gun must tilt up only to 345–352
		// (8–15° above level) within 1 s, and settle at 15° downward after 4 s.
		Assert.InRange(Find("Gun").transform.localEulerAngles.x, 345, 352);
		tank.SetTarget(new Vector3(0, -100, 100));
		Run("wait 4");
		Assert.Equal(15, Find("Gun").transform.localEulerAngles.x, 1);
	}

	[Fact]
	public void ShellKillsAnEnemyAhead()
	{
		Run("load Solo");
		TankController enemy = Tanks(1).Single();
		// The enemy is made a still target: AI off, both axes zero, 60 ahead on the player's line.
		enemy.GetComponent<TankAIController>().enabled = false;
		enemy.SetAxisV(0);
		enemy.SetAxisH(0);
		enemy.transform.position = new Vector3(0, 0, 60);
		GunController gun = Tanks(0).Single().GetComponentInChildren<GunController>();
		Run("wait 10", "click FireBtn");
		Assert.Null(gun.patron);
		SnariadLife shell = Object.FindObjectOfType<SnariadLife>();
		// The shell must appear 12 ahead and fly at 200, so it covers the remaining 60 − 12 = 48
		// in 0.24 s. By 0.5 s the shell must be gone and the enemy disabled, with a
		// ParticleSystemMultiplier effect under it.
		Assert.Equal(12, shell.transform.position.z, 1);
		Run("wait 0.02");
		Assert.Equal(200, shell.GetComponent<Rigidbody>().velocity.magnitude, 1);
		Run("wait 0.5");
		Assert.False(shell);
		Assert.False(enemy.enabled);
		Assert.NotNull(enemy.GetComponentInChildren<ParticleSystemMultiplier>());
	}

	[Fact]
	public void BattleEndPaysOnce()
	{
		PlayerPrefs.SetInt("balanse", 1000);
		Run("load Battle");
		// Damage is called twice on the one enemy, yet the win must be paid only once: 1000 + 500
		// = 1500, the $500 bonus of one enemy.
		Tanks(1).Single().Damage(10);
		Tanks(1).Single().Damage(10);
		Assert.NotNull(Find("WinGUI"));
		Assert.Equal(1500, PlayerPrefs.GetInt("balanse"));
		// The second battle is lost with the only tank. That must write tank_0 off and take 500
		// back: 1500 − 500 = 1000.
		Run("load Battle");
		Tanks(0).Single().Damage(10);
		Tanks(0).Single().Damage(10);
		Assert.Equal(0, PlayerPrefs.GetInt("tank_0"));
		Assert.NotNull(Find("LoseGUI"));
		Assert.Null(Find("WinGUI"));
		Assert.Equal(1000, PlayerPrefs.GetInt("balanse"));
	}

	[Fact]
	public void PauseStopsTheBattle()
	{
		Run("load Battle", "wait 3");
		// Exactly one interstitial line must be printed during the pause.
		string ads = Output(() => Run("click PauseBtn", "wait 1"));
		Assert.Equal(GameMenu.State.Pause, GameMenu.Instance.state);
		Assert.True(MApplication.instance && MApplication.instance.pause);
		Vector3[] at = Object.FindObjectsOfType<TankController>().Select(t => t.transform.position).ToArray();
		Run("wait 1");
		// Positions compared a second apart must match, so the pause freezes all tanks.
		Assert.Equal(at, Object.FindObjectsOfType<TankController>().Select(t => t.transform.position));
		Assert.Single(ads.Split('\n'), l => l.Contains("interstitial shown"));
		Run("click PauseBtn", "wait 0.02");
		Assert.Equal(GameMenu.State.Game, GameMenu.Instance.state);
		Assert.False(MApplication.instance.pause);
		// Unpausing must restore timeScale to 1, the value at which the host's deltaTime runs
		// again.
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void MarksFollowTheirTanks()
	{
		PlayerPrefs.SetInt("tank_0", 2);
		Run("load Battle", "wait 2.1");
		// Engine.objects is searched because there are several clones with the same name and Find
		// gives only one object.
		GameObject[] marks = Engine.objects.Where(g => g.name == "PlayerMark(Clone)").ToArray();
		Assert.Equal(2, marks.Length);
		Assert.Single(Engine.objects, g => g.name == "EnemyMark(Clone)");
		// The template named PlayerMark must stay hidden; only its clones show.
		Assert.False(Find("PlayerMark").GetComponent<Image>().enabled);
		foreach (TankController t in Tanks(0))
			Assert.Contains(marks, m => Vector3.Distance(m.transform.position, Camera.main.WorldToScreenPoint(t.transform.position)) < 1);
		// Sorted from most states to fewest, one mark must blink over 15 frames and the other must
		// keep a single state.
		Assert.Equal(new[] { 2, 1 }, marks.Select(m => Blinks(m.GetComponent<Image>(), 15).Length).OrderBy(n => -n));
	}

	[Fact]
	public void SoloDrivesTheGarageTankWithItsCamera()
	{
		// Two Nexts select the third garage tank, index 2, which must be the tank Solo spawns.
		Run("click Next", "click Next", "load Solo", "wait 0.02");
		TankController tank = Tanks(0).Single();
		Assert.Equal("Tank2(Clone)", tank.gameObject.name);
		Assert.True(User(tank));
		Transform cam = Camera.main.transform;
		Assert.Same(tank.transform, cam.parent);
		Transform gun = tank.GetComponentInChildren<GunController>().transform;
		// The crosshair rule: the first hit within 1000 along the gun, or the point 1000 out if
		// nothing is hit. Only x and y are compared, because the screen z is depth.
		Vector3 aim = Physics.Raycast(gun.position, gun.forward, out RaycastHit hit, 1000) ? hit.point : gun.position + gun.forward * 1000;
		Vector3 sp = Camera.main.WorldToScreenPoint(aim);
		Assert.Equal(0, Vector3.Distance(new Vector3(sp.x, sp.y, 0), Find("Pricel").transform.position), 0);
		Assert.Equal(2, Blinks(Find("Pricel").GetComponent<Image>(), 15).Length);
		Vector3 view = cam.position;
		// A 40 px drag on the right half of the 800-wide screen must move the camera around the
		// tank at an unchanged distance, to two decimals.
		Run("touch 1 600 200", "wait 0.02", "touch 1 640 200", "wait 0.02");
		Assert.NotEqual(view, cam.position);
		Assert.Equal(Vector3.Distance(view, tank.transform.position), Vector3.Distance(cam.position, tank.transform.position), 2);
	}

	[Fact]
	public void TouchPadGivesTheDrag()
	{
		Run("load Battle", "touch 1 600 200", "wait 0.02", "touch 1 610 205", "wait 0.02");
		UITouchPad pad = Object.FindObjectOfType<UITouchPad>();
		// A drag of 10 px right and 5 px up in one frame must read H 2 and V 1, a fifth of the
		// pixel movement.
		Assert.Equal(2, pad.GetHAxis(), 3);
		Assert.Equal(1, pad.GetVAxis(), 3);
		Assert.Equal("V=1    H=2", Label("PadAxes"));
		// A still finger must give 0 on the next frame. A jump to x = 300, on the left half, must
		// also give 0.
		Run("wait 0.02");
		Assert.Equal(0, pad.GetHAxis());
		Run("touch 1 300 205", "wait 0.02");
		Assert.Equal(0, pad.GetHAxis());
	}

	[Fact]
	public void JoystickScalesTheFingerOffset()
	{
		Run("load Battle", "touch 2 140 100", "wait 0.02");
		UIJoistick stick = Object.FindObjectOfType<UIJoistick>();
		// The first touch must read H 0.75. A 70 px move up must read the full V 1.
		Assert.Equal(0.75, stick.GetHAxis(), 3);
		Assert.Equal(0, stick.GetVAxis());
		Run("touch 2 100 170", "wait 0.02");
		Assert.Equal(1, stick.GetVAxis());
		// With both a finger and Horizontal 0.3 set, 0.3 must be read. Lifting the finger with the
		// axis at 0 returns H to 0.
		Run("touch 2 110 100", "axis Horizontal 0.3", "wait 0.02");
		Assert.Equal(0.3, stick.GetHAxis(), 3);
		Run("lift 2", "axis Horizontal 0", "wait 0.02");
		Assert.Equal(0, stick.GetHAxis());
	}

	[Fact]
	public void GamePadRaisesItsButtons()
	{
		Run("load Battle");
		DZVirtGamePad pad = DZVirtGamePad.inst;
		string log = "";
		pad.aBtnDown = () => log += "A";
		pad.aBtnUp = () => log += "a";
		pad.bBtnClick = () => log += "B";
		pad.xBtnClick = () => log += "X";
		// The Input stub's Hold and Free mark the next frame, so each press needs a wait to
		// register. Fire2 and Fire3 pressed together must log B then X.
		Run("down Fire1", "wait 0.02", "up Fire1", "wait 0.02", "down Fire2", "down Fire3", "wait 0.04");
		Assert.Equal("AaBX", log);
		Assert.False(DZVirtGamePad.IsWinPlatform());
		// On OSXPlayer, Mouse0 down must raise A and a scroll must raise X.
		Run("platform OSXPlayer", "down Mouse0", "wait 0.02", "scroll 1", "wait 0.04");
		Assert.Equal("AaBXAX", log);
		// Fire1 and Mouse0 pressed together must raise one A and one a, not two of each.
		Run("down Fire1", "down Mouse0", "wait 0.02", "up Fire1", "up Mouse0", "wait 0.04");
		Assert.Equal("AaBXAXAa", log);
		Assert.True(DZVirtGamePad.IsWinPlatform());
		Assert.Same(Object.FindObjectOfType<UIJoistick>(), pad.GetJStick());
		Assert.Same(Object.FindObjectOfType<UITouchPad>(), pad.GetTPad());
	}

	[Fact]
	public void CenterStaysCentred()
	{
		Run("load Battle", "wait 0.02");
		Vector3 at = Find("Center").transform.position;
		// (400, 240) is the middle of the stub's 800 × 480 screen.
		Assert.Equal((400f, 240f), (at.x, at.y));
	}

	[Fact]
	public void AdsTakeTurns()
	{
		string shown = Output(() =>
		{
			Host.Start();
			for (int i = 0; i < 7; i++)
			{
				AdsManager.Instance.ShowInterstitial();
				Run("wait 2.1");
			}
		});
		// Seven calls must print eight lines, in this order of networks. Split(':')[0] keeps the
		// text before each line's colon.
		Assert.Equal(new[] { "AdMob", "Chartboost", "AdBuddiz", "AdMob", "Chartboost", "Unity Ads", "AdBuddiz", "AdMob" },
			shown.Split('\n', System.StringSplitOptions.RemoveEmptyEntries).Select(l => l.Split(':')[0]));
	}
}
