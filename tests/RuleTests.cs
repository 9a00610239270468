/*
 * Checks the individual rules behind the job tests: which control flag wins, first-run defaults,
 * city parking conditions, station order, crash penalties, the end of the unlock chains and timer
 * formatting. Like the job tests, each test starts from cleared PlayerPrefs through Play. Some
 * tests set PlayerPrefs or static fields directly before or between steps to reach a branch that
 * normal play reaches slowly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules and branches that the jobs rest on.
/// </summary>
public class RuleTests : Play
{
	[Theory]
	[InlineData ("Level2")]
	[InlineData ("CityLevel1")]
	public void TheLastControlFlagWins (string scene)
	{
		// With both SteeringWheel and Tilt set, Tilt decides; adding Buttons then turns both
		// steering modes off.
		PlayerPrefs.SetInt ("SteeringWheel", 1);
		PlayerPrefs.SetInt ("Tilt", 1);
		Load (scene);
		Assert.True (RCC_Settings.Instance.useAccelerometerForSteering && !RCC_Settings.Instance.useSteeringWheelForSteering);
		PlayerPrefs.SetInt ("Buttons", 1);
		Load (scene);
		Assert.False (RCC_Settings.Instance.useAccelerometerForSteering || RCC_Settings.Instance.useSteeringWheelForSteering);
	}

	[Fact]
	public void FirstRunDefaultsFillOnlyMissingKeys ()
	{
		// The preset Music 0 and CityLevel3Unlocked 1 are kept, while missing keys get defaults.
		PlayerPrefs.SetInt ("Music", 0);
		PlayerPrefs.SetInt ("CityLevel3Unlocked", 1);
		Load ("MainMenu");
		var menu = Find<MenuManager> ();
		Assert.True (menu.musicOFF.activeSelf && !menu.audioManagerForMusic.isPlaying && menu.soundON.activeSelf);
		Load ("LevelSelection");
		// Each listed unlock key must exist with value 0. CityLevel3 was preset to 1, so its lock
		// at index 1 is hidden.
		Assert.All (new[] { "Level3", "Level4", "Level5", "Level6", "Level7", "CityLevel2", "CityLevel4", "CityLevel5" }, level => Assert.True (PlayerPrefs.HasKey (level + "Unlocked") && PlayerPrefs.GetInt (level + "Unlocked") == 0));
		Assert.Equal (new[] { true, false, true, true }, Find<LevelManager> ().lockButtonsWithinCity.Select (b => b.activeSelf));
	}

	[Fact]
	public void CityStopNeedsParkingSpeedAndTheRightBay ()
	{
		Load ("CityLevel1");
		var ui = Find<CityUIManager> ();
		// Speed 3 is too fast to count as parked, and x 24 misses the bay, showing the
		// wrong-parking sign without pay. Only x 20 at speed 1 pays 20.
		Drive (20, 100, 3);
		Assert.Equal ("150", ui.cashText.text);
		Drive (24, 100, 1);
		Assert.True (ui.wrongParking.activeSelf);
		Assert.Equal ("150", ui.cashText.text);
		Drive (0, 0, 5);
		Assert.False (ui.wrongParking.activeSelf);
		Drive (20, 100, 1);
		Assert.Equal ("170", ui.cashText.text);
		Assert.False (ui.wrongParking.activeSelf);
	}

	[Fact]
	public void NextStationAfterAStopButTheFinishAfterTheLast ()
	{
		Load ("CityLevel2");
		var drop = Find<DropPassengers> ();
		ParkAtEveryStop (2);
		// After two stops in CityLevel2, the third station shows and the finish stays hidden until
		// the stop at z 300 is served.
		Assert.True (drop.busStations [2].activeSelf && drop.passengers [2].route.activeSelf && !drop.finishStop.activeSelf);
		Drive (20, 300, 1);
		Assert.True (drop.finishStop.activeSelf && drop.finishRoute.activeSelf);
	}

	[Fact]
	public void CrashRules ()
	{
		Load ("CityLevel1");
		var ui = Find<CityUIManager> ();
		// A Player Sensor at x -60 and the active finish stop are among four drive targets. None
		// of them counts as a crash: crashes stays 20 and cash stays 150.
		var sensor = new GameObject ("Player Sensor");
		sensor.AddComponent<BoxCollider> ().size = new Vector3 (4, 4, 4);
		sensor.transform.position = new Vector3 (-60, 0, 0);
		Find<DropPassengers> ().finishStop.SetActive (true);
		foreach (var (x, z) in new[] { (-60, 0), (16, 90), (20, 90), (0, 300) })
		{
			Drive (x, z, 5);
		}
		Assert.Equal (20, CrashManager.crashes);
		Assert.Equal ("150", ui.cashText.text);
		// With crashes at 10 and cash at 5, one crash leaves -5 and the fear face.
		CrashManager.crashes = 10;
		DropPassengers.cashRecived = 5;
		Crash ();
		Assert.Equal ("-5", ui.cashText.text);
		Assert.Same (ui.fearMood, ui.moodIamge.sprite);
		Wait (1);
		// A second crash lowers crashes to 8 but leaves cash at -5 and the mood bar at 0.95.
		Crash ();
		Assert.Equal (8, CrashManager.crashes);
		Assert.Equal (-5, DropPassengers.cashRecived);
		Assert.Equal (0.95f, ui.moodBar.fillAmount, 3);
		// At 5 crashes the face turns angry.
		CrashManager.crashes = 5;
		Wait (1);
		Crash ();
		Assert.Same (ui.angryMood, ui.moodIamge.sprite);
	}

	/// <summary>
	/// Backs away to the origin, then hits the crash spot at x -30, z 50.
	/// </summary>
	static void Crash ()
	{
		Drive (0, 0, 5);
		Drive (-30, 50, 5);
	}

	[Fact]
	public void LastLevelsUnlockNothing ()
	{
		// Finishing Level7 and CityLevel5 shows the complete panel but sets no unlock key for
		// Level3–Level7 or CityLevel2–CityLevel6.
		Load ("Level7");
		Drive (0, 300, 1);
		Wait (6);
		Assert.True (Find<GUIManager> ().lvlCompletePanel.activeSelf);
		Load ("CityLevel5");
		ParkAtEveryStop (6);
		Drive (0, 700, 1);
		Wait (7);
		Assert.True (Find<CityUIManager> ().lvlCompletePanel.activeSelf);
		Assert.DoesNotContain (new[] { 3, 4, 5, 6, 7 }, i => PlayerPrefs.GetInt ("Level" + i + "Unlocked") + PlayerPrefs.GetInt ("CityLevel" + (i - 1) + "Unlocked") > 0);
	}

	[Theory]
	[InlineData ("Level2")]
	[InlineData ("CityLevel1")]
	public void TimerShowsMinutesAndSeconds (string scene)
	{
		Load (scene);
		// The timer field is set by reflection on whichever controller the scene has; the three
		// cases show how seconds map to the MM:SS text.
		var game = (MonoBehaviour) Find<GameController> () ?? Find<BusManager> ();
		var timer = game.GetType ().GetField ("timer");
		foreach (var (seconds, shown) in new[] { (754.4f, "12:34"), (65.6f, "01:06"), (59.6f, "00:59") })
		{
			timer.SetValue (game, seconds);
			Wait (0.02f);
			Assert.Equal (shown, Clock (UI));
		}
	}
}
