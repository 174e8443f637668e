// The rules, branches and error paths that the jobs rest on, related cases grouped.
using System.Linq;
using UnityEngine;
using Xunit;

public class Rules : GameTest
{
	[Fact]
	public void BayRefusesAShortBalanceAndAFullFleet()
	{
		// 199 is one short of the $200 second tank, so the buy must change nothing. With eight of
		// tank_0, buying it again must be refused even with 1000.
		PlayerPrefs.SetInt("balanse", 199);
		Host.Start();
		Run("click Next", "click BayTank");
		Assert.Equal(0, PlayerPrefs.GetInt("tank_1"));
		Assert.Equal(199, PlayerPrefs.GetInt("balanse"));
		PlayerPrefs.SetInt("tank_0", 8);
		PlayerPrefs.SetInt("balanse", 1000);
		Host.Start();
		Run("click BayTank");
		Assert.Equal(8, PlayerPrefs.GetInt("tank_0"));
		Assert.Equal(1000, PlayerPrefs.GetInt("balanse"));
	}

	[Fact]
	public void ControlLeavesADeadTankWhichStops()
	{
		PlayerPrefs.SetInt("tank_0", 2);
		// The driven tank, killed while moving, must stay put for 5 s. Control must pass to the
		// other tank, and tank_0 must drop from 2 to 1.
		Run("load Battle", "wait 1.1", "axis Vertical 1", "wait 0.5");
		TankController driven = Tanks(0).Single(User);
		driven.Damage(10);
		Vector3 at = driven.transform.position;
		Run("wait 5");
		Assert.Equal(at, driven.transform.position);
		Assert.True(User(Tanks(0).Single(t => t != driven)));
		Assert.Equal(1, PlayerPrefs.GetInt("tank_0"));
	}

	[Fact]
	public void SteepGroundStopsATankAndUpsideDownKillsIt()
	{
		Run("load Solo");
		// A 20 × 20 × 1 box on layer 8, which GetMask maps "Terrain" to, is tilted 20° and centred
		// 10 ahead. Four seconds at 5 per second would cover 20, yet the tank must stop between z
		// 5 and 10.
		GameObject wall = new GameObject("Wall", typeof(BoxCollider));
		wall.layer = 8;
		wall.GetComponent<BoxCollider>().size = new Vector3(20, 20, 1);
		wall.transform.position = new Vector3(0, 0, 10);
		wall.transform.localEulerAngles = new Vector3(20, 0, 0);
		TankController tank = Tanks(0).Single();
		Run("axis Vertical 1", "wait 4");
		Assert.InRange(tank.transform.position.z, 5, 10);
		Assert.True(tank.enabled);
		// Turned 180° about the forward axis, the tank is upside down and must be disabled within
		// one frame.
		tank.transform.rotation = Quaternion.AngleAxis(180, Vector3.forward);
		Run("wait 0.02");
		Assert.False(tank.enabled);
	}

	[Fact]
	public void ShellsSpareTheirSideAndShooterAndExpire()
	{
		Run("load Battle");
		TankController own = Tanks(0).Single(), enemy = Tanks(1).Single();
		// Empty means the shell no longer exists. A shell of side 0, or of side 1 carrying own's
		// instance id, must leave own alive. A side-1 shell with another id must kill it.
		Assert.Empty(Hit(own, 0, 0));
		Assert.Empty(Hit(own, 1, own.transform.GetInstanceID()));
		Assert.True(own.enabled);
		Hit(own, 1, 0);
		Assert.False(own.enabled);
		// A shell aimed up from 30 above the enemy hits nothing. It must still exist at 0.04 + 4.8
		// = 4.84 s and be gone by 5.14 s.
		SnariadLife free = Hit(enemy, 0, 0, true).Single();
		Run("wait 4.8");
		Assert.True(free);
		Run("wait 0.3");
		Assert.False(free);
	}

	/// <summary>A shell of side cmd, fired by the tank with that id, flying at the tank from 6 ahead, or up from above it.</summary>
	static SnariadLife[] Hit(TankController tank, int cmd, int shooter, bool up = false)
	{
		// A 180° turn about Vector3.up aims the shell back at the tank from 6 ahead and 1 up. The
		// −90° turn about Vector3.right aims it up.
		Vector3 at = tank.transform.position + (up ? Vector3.up * 30 : Vector3.forward * 6 + Vector3.up);
		Quaternion turn = Quaternion.AngleAxis(up ? -90 : 180, up ? Vector3.right : Vector3.up);
		SnariadLife shell = ((Transform)Object.Instantiate(tank.patron, at, turn)).GetComponent<SnariadLife>();
		shell.cmd = cmd;
		shell.parentID = shooter;
		// Two frames give the shell time to hit before the remaining shells are listed.
		Run("wait 0.04");
		return Object.FindObjectsOfType<SnariadLife>();
	}

	[Fact]
	public void TouchPadDoubleClickJumpAndDesktopMouse()
	{
		Run("load Battle");
		UITouchPad pad = Object.FindObjectOfType<UITouchPad>();
		int runs = 0;
		pad.del_action = () => runs++;
		// Of the clicks at 0, 0.2, 0.2 and 0.6 s, only one double click may run del_action.
		pad.OnClick();
		Run("wait 0.2");
		pad.OnClick();
		pad.OnClick();
		Run("wait 0.4");
		pad.OnClick();
		Assert.Equal(1, runs);
		Run("down Jump", "wait 0.04");
		Assert.Equal(2, runs);
		// On WindowsPlayer, Space must act like Jump, and Mouse X at 1 must read as H 5.
		Run("platform WindowsPlayer", "axis Mouse X 1", "down Space", "touch 1 600 200", "wait 0.04");
		Assert.Equal(3, runs);
		Assert.Equal(5, pad.GetHAxis());
	}

	[Fact]
	public void AdsShowOnPauseTimerAndLevelsExitAndStop()
	{
		AdsManager ads = AdsManager.Instance;
		// The Levels scene must show a Chartboost ad within 2.1 s. With the 3 s timer on, 6.5 s
		// must hold two ads.
		string shown = Output(() => Run("load Levels", "wait 2.1"));
		Assert.Contains("Chartboost", shown);
		ads.showInterstitialOnTimer = true;
		ads.interstitialTime = 3;
		Assert.Equal(2, Output(() => Run("wait 6.5")).Split('\n').Count(l => l.Contains("shown")));
		ads.exitAds = true;
		Run("wait 3.1");
		// exitAds must end the host's loop through Engine.quit, which is reset here so later waits
		// still run.
		Assert.True(Engine.quit);
		Engine.quit = false;
		ads.DisableAds();
		// After DisableAds nothing at all may be printed.
		Assert.Empty(Output(() => Run("wait 6.5")));
	}
}
