/*
 * Drives the game's menus and levels end to end, checking which panels are active, what
 * PlayerPrefs holds, what the console logged and which scene is loaded after each step. Each test
 * inherits Play, so it starts from cleared PlayerPrefs. It then loads a scene and alternates Click
 * calls by handler name, Drive calls that place the bus and play 0.1 s, and Wait calls that
 * advance game time. Steps inside a test depend on each other, because later assertions read state
 * that earlier clicks saved or started.
 */
using System.Linq;
using SWS;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

/// <summary>
/// One test a job of shared/JOBS.md, numbered as there.
/// </summary>
public class JobTests : Play
{
	[Fact]
	public void Job01_MainMenuOpensWithTheSavedSettings ()
	{
		// With PlayerPrefs cleared, the menu has to write first-run defaults: music and sound on,
		// steering wheel control and high quality.
		Load ("MainMenu");
		var menu = Find<MenuManager> ();
		Assert.True (menu.audioManagerForMusic.isPlaying);
		Assert.True (menu.musicON.activeSelf && !menu.musicOFF.activeSelf && menu.soundON.activeSelf && !menu.soundOFF.activeSelf);
		Assert.True (menu.steeringWheel.activeSelf && menu.nextControlButton.activeSelf && !menu.prevControlButton.activeSelf);
		Assert.True (menu.highQuality.activeSelf && menu.prevQualityButton.activeSelf && !menu.nextQualityButton.activeSelf);
		// Quality level 5 is the High choice; Job05 shows that Medium gives 3 and Low gives 1.
		Assert.Equal (5, QualitySettings.GetQualityLevel ());
		// Select passes each key to PlayerPrefs.GetInt, so the expected values line up key by key.
		// ControlCount 1 is the first of three control positions, and QualityCount 3 is the last
		// of three quality positions.
		Assert.Equal (new[] { 1, 1, 1, 1, 1, 3 }, new[] { "Music", "Sound", "SteeringWheel", "ControlCount", "High", "QualityCount" }.Select (PlayerPrefs.GetInt));
		Click ("MusicOFFclick");
		Click ("QualityPrevClick");
		// Reloading proves both choices were saved: the rebuilt menu must show music off, silent
		// music and medium quality.
		Load ("MainMenu");
		menu = Find<MenuManager> ();
		Assert.True (menu.musicOFF.activeSelf && !menu.audioManagerForMusic.isPlaying && menu.mediumQuality.activeSelf);
	}

	[Fact]
	public void Job02_MenuPanelsPlayTheirAnimations ()
	{
		Load ("MainMenu");
		var menu = Find<MenuManager> ();
		Click ("OnPlayClick");
		// Each panel's played value is compared by position with the expected clip name: play
		// button, menu buttons, mode panel.
		Assert.Equal (new[] { "PlayButtonDown", "ButtonsSwipeLeft", "SelectModeRight" }, new[] { menu.playButon.played, menu.menuButtons.played, menu.selectModePanel.played });
		Click ("ModeBackClick");
		Assert.Equal (new[] { "PlayButtonUp", "ButtonsSwipeRight", "SelectModeLeft" }, new[] { menu.playButon.played, menu.menuButtons.played, menu.selectModePanel.played });
		Click ("OnSettingsClick");
		Assert.Equal ("SelectModeRight", menu.settingsPanel.played);
		Click ("SettingsBackClick");
		Assert.Equal ("SelectModeLeft", menu.settingsPanel.played);
		Click ("OnQuitClick");
		Assert.Equal ("SelectModeRight", menu.quitPanel.played);
		Click ("OnQuitNoClick");
		Assert.Equal ("SelectModeLeft", menu.quitPanel.played);
		// Ads counts "Interstitial ad" lines in the captured console; these six clicks must log
		// two.
		Assert.Equal (2, Ads);
	}

	[Fact]
	public void Job03_MusicAndSoundSettings ()
	{
		Load ("MainMenu");
		var menu = Find<MenuManager> ();
		Click ("SoundOFFclick");
		Click ("MusicOFFclick");
		// Both sources must stop and both flags must read 0, so the sum of Music and Sound is
		// zero.
		Assert.False (menu.audioManagerForMusic.isPlaying || menu.audioManagerForSound.isPlaying);
		Assert.True (menu.soundOFF.activeSelf && !menu.soundON.activeSelf && menu.musicOFF.activeSelf && !menu.musicON.activeSelf);
		Assert.Equal (0, PlayerPrefs.GetInt ("Music") + PlayerPrefs.GetInt ("Sound"));
		Click ("MusicONclick");
		Assert.True (menu.audioManagerForMusic.isPlaying && menu.musicON.activeSelf);
		// Free Ride reads the saved Sound 0, so the horn logs a hint instead of playing.
		Load ("Free Ride");
		Click ("OnHornClick");
		Assert.Contains ("Turn On Sound To Hear", console.ToString ());
		Load ("MainMenu");
		Click ("SoundONclick");
		// Find is called again because the reload created a new menu; the earlier reference
		// belongs to the previous scene.
		Assert.True (Find<MenuManager> ().audioManagerForSound.isPlaying && Find<MenuManager> ().soundON.activeSelf);
		Assert.Equal (1, PlayerPrefs.GetInt ("Sound"));
	}

	[Fact]
	public void Job04_CarControlChoiceReachesTheNextLevel ()
	{
		Load ("MainMenu");
		var menu = Find<MenuManager> ();
		// Control choice cycles steering wheel, tilt, buttons. In the middle both arrows show; at
		// the end the next arrow hides.
		Click ("ControlNextClick");
		Assert.True (menu.tilt.activeSelf && !menu.steeringWheel.activeSelf && menu.prevControlButton.activeSelf && menu.nextControlButton.activeSelf);
		Click ("ControlNextClick");
		Assert.True (menu.buttons.activeSelf && !menu.tilt.activeSelf && !menu.nextControlButton.activeSelf);
		Assert.Equal (1, PlayerPrefs.GetInt ("Buttons"));
		Click ("ControlPrevClick");
		// Going back from Buttons lands on Tilt, so only Tilt is 1 and ControlCount is 2, the
		// middle position.
		Assert.Equal (new[] { 0, 1, 0, 2 }, new[] { "SteeringWheel", "Tilt", "Buttons", "ControlCount" }.Select (PlayerPrefs.GetInt));
		Load ("Level2");
		// Level2 turns the saved Tilt flag into accelerometer steering in the shared RCC_Settings
		// instance.
		Assert.True (RCC_Settings.Instance.useAccelerometerForSteering && !RCC_Settings.Instance.useSteeringWheelForSteering);
	}

	[Fact]
	public void Job05_QualityChoice ()
	{
		Load ("MainMenu");
		var menu = Find<MenuManager> ();
		// Each previous click steps QualitySettings from 5 to 3 to 1 and swaps the visible label.
		Click ("QualityPrevClick");
		Assert.True (menu.mediumQuality.activeSelf && !menu.highQuality.activeSelf && menu.nextQualityButton.activeSelf);
		Assert.Equal (3, QualitySettings.GetQualityLevel ());
		Click ("QualityPrevClick");
		Assert.True (menu.lowQuality.activeSelf && !menu.mediumQuality.activeSelf && !menu.prevQualityButton.activeSelf);
		Assert.Equal (new[] { 1, 0, 0, 1 }, new[] { "Low", "Medium", "High", "QualityCount" }.Select (PlayerPrefs.GetInt));
		Assert.Equal (1, QualitySettings.GetQualityLevel ());
		// Two next clicks climb from Low through Medium to High, where the next arrow hides again.
		Click ("QualityNextClick");
		Click ("QualityNextClick");
		Assert.True (menu.highQuality.activeSelf && !menu.nextQualityButton.activeSelf);
		Assert.Equal (5, QualitySettings.GetQualityLevel ());
	}

	[Fact]
	public void Job06_LinksOpenTheScenesAddresses ()
	{
		Load ("MainMenu");
		var menu = Find<MenuManager> ();
		Click ("OnMoreGamesClick");
		Click ("OnRateUsClick");
		Click ("OnPrivacyPolicyClick");
		// Each link field of the menu must follow "Open URL " in the console, so each click opens
		// the address stored on the menu.
		Assert.All (new[] { menu.moreGamesLink, menu.rateUsLink, menu.privacyPolicyLink }, link => Assert.Contains ("Open URL " + link, console.ToString ()));
	}

	[Theory]
	[InlineData ("OnCareerClick", "LevelSelection")]
	[InlineData ("OnFreeRideClick", "Free Ride")]
	public void Job07_ModesLoadTheirScene (string click, string scene)
	{
		Load ("MainMenu");
		var menu = Find<MenuManager> ();
		Click (click);
		// Choosing a mode hides the menu and shows the loading panel at once, while the scene
		// switch is delayed.
		Assert.True (menu.loadingPanel.activeSelf && !menu.menuPanel.activeSelf);
		// At 0.04 s the bar must be past 0.1 with MainMenu still loaded; by 0.14 s in total the
		// target scene is active.
		Wait (0.04f);
		Assert.InRange (menu.loadingBar.fillAmount, 0.1f, 1);
		Assert.Equal ("MainMenu", Scene);
		Wait (0.1f);
		Assert.Equal (scene, Scene);
	}

	[Fact]
	public void Job08_LevelSelection ()
	{
		// LevelSelection lock buttons run from Level3 to Level7, so the saved Level4 unlock hides
		// index 1 only.
		PlayerPrefs.SetInt ("Level4Unlocked", 1);
		Load ("LevelSelection");
		var levels = Find<LevelManager> ();
		var ui = levels.uiManager;
		Assert.Equal (new[] { true, false, true, true, true }, levels.lockButtons.Select (b => b.activeSelf));
		Assert.All (levels.lockButtonsWithinCity, b => Assert.True (b.activeSelf));
		Assert.True (ui.modesPanel.activeInHierarchy && !ui.backButton.activeSelf);
		// SelectMode takes a string: "true" opens the city-to-city list and "false" the
		// within-city list.
		Click ("SelectMode", "true");
		Assert.True (ui.lvlSelectionPanelCityToCity.activeSelf && ui.backButton.activeSelf && !ui.modesPanel.activeSelf);
		Click ("BackButton");
		Assert.True (ui.modesPanel.activeSelf && !ui.lvlSelectionPanelCityToCity.activeSelf && !ui.backButton.activeSelf);
		Click ("SelectMode", "false");
		Assert.True (ui.lvlSelectionPanelWithinCity.activeSelf && ui.backButton.activeSelf);
		// LoadLevel receives the scene name itself and follows the same loading-bar timing as the
		// menu modes.
		Click ("LoadLevel", "CityLevel2");
		Assert.True (ui.loadingPanel.activeSelf && !ui.modeSelectionPanel.activeSelf);
		Wait (0.04f);
		Assert.InRange (ui.loadingBar.fillAmount, 0.1f, 1);
		Wait (0.1f);
		Assert.Equal ("CityLevel2", Scene);
	}

	[Theory]
	[InlineData ("Free Ride")]
	[InlineData ("CityLevel1")]
	public void Job09_DashboardDrivesTheBus (string scene)
	{
		// Sound is switched on first so the horn plays a clip rather than logging the hint.
		PlayerPrefs.SetInt ("Sound", 1);
		Load (scene);
		var ui = UI;
		var bus = Find<RCC_CarControllerV3> ();
		Click ("EngineOFF");
		Assert.True (ui.engineOff.activeSelf && !ui.engineOn.activeSelf);
		// With the engine off, a drive toward z 10 must leave the bus at z 0.
		Drive (0, 10, 4);
		Assert.Equal (0, bus.transform.position.z);
		Click ("EngineON");
		Assert.True (ui.engineOn.activeSelf && !ui.engineOff.activeSelf);
		// GearR sets the controller's reverse flag and swaps the gear display.
		Click ("GearR");
		Assert.True (ui.gearR.activeSelf && !ui.gearD.activeSelf && bus.reverse);
		Drive (0, 10, 4);
		// ResetBus must stop the bus and return it to drive gear.
		Click ("ResetBus");
		Assert.True (bus.speed == 0 && !bus.reverse && ui.gearD.activeSelf && !ui.gearR.activeSelf);
		// The mirror button toggles, so a second click hides the mirror again.
		Click ("EnableDisableBackMirror");
		Assert.True (ui.backMirror.activeSelf);
		Click ("EnableDisableBackMirror");
		Assert.False (ui.backMirror.activeSelf);
		Click ("OnHornClick");
		// The sound source's last clip must be the very busHorn object.
		Assert.Same (ui.busHorn, ui.audioSourceForSound.lastClip);
	}

	[Theory]
	[InlineData ("Level2", "Level3")]
	[InlineData ("CityLevel1", "CityLevel2")]
	[InlineData ("Free Ride", "Level2")]
	public void Job10_InLevelMenu (string scene, string next)
	{
		// Each row pairs a level with the scene OnNextLevel should open. Free Ride has no
		// countdown, and the clock check below depends on that.
		Load (scene);
		var ui = UI;
		// allAudioSources is inactive during play and must be inactive again after resume.
		Assert.False (ui.allAudioSources.activeSelf);
		Click ("OnPauseClick");
		// A short wait lets the timer text refresh before it is read.
		Wait (0.02f);
		string clock = Clock (ui);
		// Pause must freeze the countdown: two seconds later the clock text is unchanged, and one
		// ad has been shown.
		Wait (2);
		Assert.True (ui.pauseMenuPanel.activeSelf && !ui.gamePlayPanel.activeSelf);
		Assert.Equal (clock, Clock (ui));
		Assert.Equal (1, Ads);
		Click ("OnResumeClick");
		Wait (2);
		Assert.True (ui.gamePlayPanel.activeSelf && !ui.pauseMenuPanel.activeSelf && !ui.allAudioSources.activeSelf);
		// After resume the clock moves in timed levels, while Free Ride shows the same text both
		// times.
		Assert.Equal (scene == "Free Ride", clock == Clock (ui));
		var bus = Find<RCC_CarControllerV3> ();
		// Restart reloads the same scene, so a new bus controller replaces the old one.
		Click ("OnRestartClick");
		Assert.Equal (scene, Scene);
		Assert.NotSame (bus, Find<RCC_CarControllerV3> ());
		Click ("OnNextLevel", next);
		Wait (0.1f);
		Assert.Equal (next, Scene);
		// The menu button goes through the loading bar like the main menu modes, reaching MainMenu
		// after 0.14 s.
		Click ("OnMenuClick");
		Wait (0.04f);
		Assert.InRange (UI.loadingBar.fillAmount, 0.1f, 1);
		Wait (0.1f);
		Assert.Equal ("MainMenu", Scene);
	}

	[Fact]
	public void Job11_CityToCityCountdownEndsInTheFailPanel ()
	{
		// Level2 counts down from two minutes; 0.02 s in, the text already shows 01:59.
		Load ("Level2");
		var ui = Find<GUIManager> ();
		Wait (0.02f);
		Assert.Equal ("01:59", Clock (ui));
		// After 121 more seconds the clock rests at 00:00 and the fade plays, but the fail panel
		// waits about two more seconds.
		Wait (121);
		Assert.Equal ("00:00", Clock (ui));
		Assert.Equal ("FadeInScreen", ui.fadeInScreen.GetComponent<Animation> ().played);
		Assert.False (ui.lvlFailPanel.activeSelf);
		Wait (2);
		Assert.True (ui.lvlFailPanel.activeSelf && !ui.gamePlayPanel.activeSelf);
		Assert.Equal (1, Ads);
	}

	[Fact]
	public void Job12_CityToCityBusStop ()
	{
		Load ("Level2");
		var ui = Find<GUIManager> ();
		// Passenger 1 is looked up once and kept, because the same object is checked across later
		// steps.
		var passenger = GameObject.Find ("Passenger 1");
		Assert.False (GameObject.FindWithTag ("BusCam").GetComponent<Camera> ().enabled);
		// Arriving at z 100 at speed 3 does not start the stop, so the passenger's CurrentState
		// stays 0.
		Drive (0, 100, 3);
		Assert.Equal (0, passenger.GetComponent<Animator> ().values ["CurrentState"]);
		// At speed 2 the stop begins: the state is 1, path following is enabled, the agent heads
		// for the bus door and the bus camera replaces the main camera.
		Drive (0, 100, 2);
		Assert.Equal (1, passenger.GetComponent<Animator> ().values ["CurrentState"]);
		Assert.True (passenger.GetComponent<splineMove> ().enabled);
		Assert.Equal (GameObject.Find ("Bus Door").transform.position, passenger.GetComponent<NavMeshAgent> ().destination);
		Assert.False (GameObject.FindWithTag ("MainCamera").GetComponent<Camera> ().enabled);
		Assert.True (GameObject.FindWithTag ("BusCam").GetComponent<Camera> ().enabled);
		// The bus is held at the stop: a drive toward z 150 leaves it at z 100.
		Drive (0, 150, 2);
		Assert.Equal (100, Find<RCC_CarControllerV3> ().transform.position.z);
		// The screen fades about 4.9 s later, and about 2 s after that the mode selection panel
		// slides in.
		Wait (4.9f);
		Assert.Equal ("FadeInScreen", ui.fadeInScreen.GetComponent<Animation> ().played);
		Assert.Null (ui.modeSelectionPanel.GetComponent<Animation> ().played);
		Wait (2);
		Assert.Equal ("SelectModeRight", ui.modeSelectionPanel.GetComponent<Animation> ().played);
	}

	[Fact]
	public void Job13_CityToCityFinish ()
	{
		Load ("Level2");
		var ui = Find<GUIManager> ();
		// finishPassengers are shown one by one once the finish is reached.
		var passengers = Find<GameController> ().finishPassengers;
		// Reaching z 300 finishes the level and freezes the clock; the clock is compared again at
		// the end.
		Drive (0, 300, 1);
		string clock = Clock (ui);
		Assert.True (passengers [0].activeSelf && !passengers [1].activeSelf);
		Assert.Equal (1, passengers [0].GetComponent<Animator> ().values ["CurrentState"]);
		Wait (1);
		Assert.True (passengers [1].activeSelf && !passengers [2].activeSelf);
		// The fade comes about 4.2 s later and the complete panel one second after. Level3 unlocks
		// because this is Level2.
		Wait (4.2f);
		Assert.Equal ("FadeInScreen", ui.fadeInScreen.GetComponent<Animation> ().played);
		Assert.False (ui.lvlCompletePanel.activeSelf);
		Wait (1);
		Assert.True (ui.lvlCompletePanel.activeSelf && !ui.gamePlayPanel.activeSelf);
		Assert.Equal (1, PlayerPrefs.GetInt ("Level3Unlocked"));
		Assert.Equal (clock, Clock (ui));
		Assert.Equal (1, Ads);
	}

	[Fact]
	public void Job14_WithinCityCountdownHoldsForPassengersThenFails ()
	{
		Load ("CityLevel1");
		// While the bus is parked at the first city stop, the countdown holds during boarding: 2.5
		// s later the clock is unchanged.
		Drive (20, 100, 1);
		string clock = Clock (UI);
		Wait (2.5f);
		Assert.Equal (clock, Clock (UI));
		// Reloading starts a fresh countdown. Two seconds in it shows 02:58, so it began at 03:00.
		Load ("CityLevel1");
		var ui = Find<CityUIManager> ();
		Wait (2);
		Assert.Equal ("02:58", Clock (ui));
		// 179 more seconds reach 00:00; the fade plays its default clip and the fail panel follows
		// about 2.1 s later.
		Wait (179);
		Assert.Equal ("00:00", Clock (ui));
		Assert.Equal ("default", ui.fadeInScreen.GetComponent<Animation> ().played);
		Assert.False (ui.lvlFailPanel.activeSelf);
		Wait (2.1f);
		Assert.True (ui.lvlFailPanel.activeSelf && !ui.gamePlayPanel.activeSelf);
		Assert.Equal (1, Ads);
	}

	[Fact]
	public void Job15_WithinCityBusStop ()
	{
		Load ("CityLevel1");
		var ui = Find<CityUIManager> ();
		var drop = Find<DropPassengers> ();
		var stop = drop.passengers [0];
		var arrow = drop.navArrow.transform;
		// The arrow must face the first bus stop: its forward vector equals the normalized
		// direction from arrow to stop.
		Assert.Equal ((drop.busStops [0].transform.position - arrow.position).normalized, arrow.forward);
		// The waiting passenger's position is saved to show later that it walks to the bus.
		var waiting = stop.busStopPassengers [0].transform.position;
		// Parking at x 20, z 100 at speed 1 serves stop 0: cash rises from 150 to 170 and the
		// counter reads 9.
		Drive (20, 100, 1);
		Assert.Equal (new[] { "170", "9" }, new[] { ui.cashText.text, ui.noOfPassengerPickedText.text });
		Assert.True (drop.busStations [1].activeSelf && drop.passengers [1].route.activeSelf && !stop.route.activeSelf);
		// The cameras are swapped here by tag: no active object is tagged MainCamera while the bus
		// camera is found.
		Assert.True (GameObject.FindWithTag ("BusCam") != null && GameObject.FindWithTag ("MainCamera") == null);
		// Dropped passengers leave through the front door one per second, then through the back
		// door.
		Assert.True (stop.frontDoorPassengers [0].activeSelf && !stop.frontDoorPassengers [1].activeSelf);
		var dropped = stop.frontDoorPassengers [0].transform.position;
		Wait (1);
		Assert.NotEqual (waiting, stop.busStopPassengers [0].transform.position);
		Assert.True (stop.frontDoorPassengers [1].activeSelf && !stop.backDoorPassengers [0].activeSelf);
		Wait (1);
		Assert.True (stop.backDoorPassengers [0].activeSelf);
		Wait (1);
		// A front-door passenger stays where it was placed.
		Assert.Equal (dropped, stop.frontDoorPassengers [0].transform.position);
		Assert.Equal ("default", ui.fadeInScreen.GetComponent<Animation> ().played);
		// The bus is held during the stop: a drive to the origin leaves it at x 20.
		Drive (0, 0, 5);
		Assert.Equal (20, Find<RCC_CarControllerV3> ().transform.position.x);
		Wait (5);
		Assert.Equal ("170", ui.cashText.text);
		Assert.False (ui.allAudioSources.activeSelf);
		// Stop 1 at z 200 raises cash to 200 and the count to 12. Because it is the last stop, it
		// brings up the finish stop and route and retargets the arrow.
		Drive (20, 200, 1);
		Assert.Equal (new[] { "200", "12" }, new[] { ui.cashText.text, ui.noOfPassengerPickedText.text });
		Assert.True (drop.finishStop.activeSelf && drop.finishRoute.activeSelf);
		Assert.Equal ((drop.finishStop.transform.position - arrow.position).normalized, arrow.forward);
	}

	[Fact]
	public void Job16_WithinCityFinish ()
	{
		Load ("CityLevel1");
		var ui = Find<CityUIManager> ();
		var passengers = Find<DropPassengers> ().finishPassengers;
		// Both stops are served first, each followed by 8.1 s until the bus is released.
		ParkAtEveryStop (2);
		// Driving to z 300 finishes the level and unlocks CityLevel2 immediately.
		Drive (0, 300, 1);
		string clock = Clock (ui);
		Assert.Equal (1, PlayerPrefs.GetInt ("CityLevel2Unlocked"));
		Assert.True (passengers [0].activeSelf && !passengers [1].activeSelf);
		// The third walker shows by 6.8 s and the complete panel by 7.1 s, listing cash 200, 12
		// passengers and the frozen clock.
		Wait (6.8f);
		Assert.True (passengers [2].activeSelf && !ui.lvlCompletePanel.activeSelf);
		Wait (0.3f);
		Assert.True (ui.lvlCompletePanel.activeSelf);
		Assert.Equal (new[] { "200", "12", clock }, new[] { ui.finalCashText.text, ui.finalPassengers.text, Clock (ui) });
	}

	[Fact]
	public void Job17_CrashesCostCashAndMood ()
	{
		Load ("CityLevel1");
		var ui = Find<CityUIManager> ();
		// Driving into x -30, z 50 at speed 5 is a crash: cash goes from 150 to 140, the mood bar
		// drops to 0.95 and the face stays happy.
		Drive (-30, 50, 5);
		Assert.Equal ("140", ui.cashText.text);
		Assert.Equal (0.95f, ui.moodBar.fillAmount, 3);
		Assert.Equal ("CashMinusAnim", ui.cashMinusAnim.played);
		Assert.Same (ui.happyMood, ui.moodIamge.sprite);
		Drive (0, 0, 5);
		// A crash repeated at once costs nothing; after a one-second wait the next crash costs 10
		// more.
		Drive (-30, 50, 5);
		Assert.Equal ("140", ui.cashText.text);
		Wait (1);
		Drive (0, 0, 5);
		Drive (-30, 50, 5);
		Assert.Equal ("130", ui.cashText.text);
	}

	[Fact]
	public void Job18_FreeRideHasTheBusButNoCountdown ()
	{
		Load ("Free Ride");
		var ui = Find<GUIManager> ();
		// Free Ride has no GameController, so no countdown runs and only the colon of the clock
		// shows.
		Assert.Null (Find<GameController> ());
		Wait (2);
		Assert.Equal (":", Clock (ui));
		// The bus still obeys Drive and ends exactly at x 5, z 50.
		Drive (5, 50, 10);
		Assert.Equal (new Vector3 (5, 0, 50), Find<RCC_CarControllerV3> ().transform.position);
		Assert.True (ui.gamePlayPanel.activeSelf && !ui.lvlFailPanel.activeSelf);
	}
}
