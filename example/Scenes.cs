// The engine's part: the game's scenes, built in code in build order with the objects, names,
// tags, components and inspector values that the scripts look up. Art is left out.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SWS;

public static class Scenes
{
	public static void Register ()
	{
		// Scenes are numbered by their order here: MainMenu 0, LevelSelection 1, Free Ride 2,
		// Level2 to Level7 are 3 to 8, and CityLevel1 to CityLevel5 are 9 to 13.
		SceneManager.AddScene ("MainMenu", MainMenu);
		SceneManager.AddScene ("LevelSelection", () => Level (0));
		SceneManager.AddScene ("Free Ride", () => Level (0));
		for (int i = 2; i <= 7; i++)
		{
			// Each pass needs its own copy because a for loop's variable is shared. Capturing i
			// would build every Level scene with 8, the value i has after the loop.
			int n = i;
			SceneManager.AddScene ("Level" + n, () => Level (n));
		}
		for (int i = 1; i <= 5; i++)
		{
			int n = i;
			SceneManager.AddScene ("CityLevel" + n, () => CityLevel (n));
		}
	}

	static GameObject Make (string name, GameObject parent = null, float x = 0, float z = 0, string tag = "Untagged", bool active = true)
	{
		// The parent is set before the position, and the parent setter keeps the world position,
		// so x and z are world coordinates; y is always 0.
		var go = new GameObject (name) { tag = tag };
		go.transform.parent = parent?.transform;
		go.transform.position = new Vector3 (x, 0, z);
		go.SetActive (active);
		return go;
	}

	/// <summary>A box 4 high around the object: a trigger, or a solid one.</summary>
	static GameObject Box (GameObject go, float width, float length, bool trigger)
	{
		// The box is centred on the object, with its width along x and its length along z. The
		// engine reports a pair only when one of its boxes is a trigger, so two solid boxes never
		// meet.
		var box = go.AddComponent<BoxCollider> ();
		box.size = new Vector3 (width, 4, length);
		box.isTrigger = trigger;
		return go;
	}

	static GameObject[] People (string name, GameObject parent, float x, float z, int count, bool active = true)
	{
		return Enumerable.Range (1, count).Select (i =>
		{
			// Person i stands at z + i, so two people placed at z 100 stand at 101 and 102.
			var person = Make (name + " " + i, parent, x, z + i, active: active);
			person.AddComponent<Animator> ();
			return person;
		}).ToArray ();
	}

	/// <summary>Gives each field of the script still empty an object named after it under parent.</summary>
	static void Wire (MonoBehaviour script, GameObject parent)
	{
		// Only public fields that are still null are filled, so any value a caller set first is
		// kept.
		foreach (var field in script.GetType ().GetFields (BindingFlags.Instance | BindingFlags.Public).Where (f => f.GetValue (script) == null))
		{
			if (field.FieldType == typeof (GameObject))
			{
				field.SetValue (script, Make (field.Name, parent));
			}
			else if (typeof (Component).IsAssignableFrom (field.FieldType))
			{
				// The field gets a new object under parent, named after the field and carrying a
				// new component of the field's type.
				var part = Make (field.Name, parent).AddComponent (field.FieldType);
				if (field.Name == "loadingBar")
				{
					((Image) part).fillAmount = 0;
				}
				field.SetValue (script, part);
			}
			else if (typeof (UnityEngine.Object).IsAssignableFrom (field.FieldType))
			{
				var asset = (UnityEngine.Object) Activator.CreateInstance (field.FieldType);
				asset.name = field.Name;
				field.SetValue (script, asset);
			}
		}
	}

	static void MainMenu ()
	{
		var menu = Make ("Menu").AddComponent<MenuManager> ();
		menu.moreGamesLink = "https://example.com/more-games";
		menu.rateUsLink = "https://example.com/rate-us";
		menu.privacyPolicyLink = "https://example.com/privacy-policy";
		Wire (menu, menu.gameObject);
	}

	/// <summary>The bus facing +Z at the origin, its cameras and sounds, and T, the screen and dashboard.</summary>
	static T Bus<T> (Action<T, GameObject> fill) where T : MonoBehaviour
	{
		// The bus box spans x -1.25 to 1.25 and z -5 to 5. It is a trigger, so it signals the
		// solid bays and the barrier as well as the stop boxes.
		var bus = Box (Make ("Bus"), 2.5f, 10, true);
		bus.AddComponent<RCC_CarControllerV3> ();
		bus.AddComponent<Rigidbody> ();
		Make ("Main Camera", bus, 0, -12, "MainCamera").AddComponent<Camera> ();
		Make ("Bus Camera", bus, 3, 6, "BusCam").AddComponent<Camera> ();
		var ui = bus.AddComponent<T> ();
		var canvas = Make ("Canvas");
		// Fields are set by name through reflection, so T must declare public GameObject fields
		// with these names. fill runs before Wire, so the values it sets are kept.
		void Set (string field, GameObject value) => typeof (T).GetField (field).SetValue (ui, value);
		Set ("allAudioSources", Make ("Bus Sounds", bus, tag: "AudioSources"));
		Set ("engineBox", bus);
		Set ("engineOff", Make ("engineOff", canvas, active: false));
		Set ("gearBox", Make ("gearBox", canvas).AddComponent<RCC_UIDashboardButton> ().gameObject);
		var fade = Make ("fadeInScreen", canvas);
		fade.AddComponent<Animation> ();
		fade.AddComponent<CanvasGroup> ();
		Set ("fadeInScreen", fade);
		fill (ui, canvas);
		Wire (ui, canvas);
		return ui;
	}

	/// <summary>LevelSelection and Free Ride (n = 0), or Level2 to Level7.</summary>
	static void Level (int n)
	{
		var ui = Bus<GUIManager> ((gui, canvas) =>
		{
			gui.modeSelectionPanel = Make ("modeSelectionPanel", canvas);
			gui.modeSelectionPanel.AddComponent<Animation> ();
			gui.modeSelectionPanel.AddComponent<CanvasGroup> ().blocksRaycasts = false;
			gui.modesPanel = Make ("modesPanel", gui.modeSelectionPanel);
			gui.lvlSelectionPanelCityToCity = Make ("lvlSelectionPanelCityToCity", gui.modeSelectionPanel, active: false);
			gui.lvlSelectionPanelWithinCity = Make ("lvlSelectionPanelWithinCity", gui.modeSelectionPanel, active: false);
			gui.backButton = Make ("backButton", gui.modeSelectionPanel, active: false);
		});
		var bus = ui.gameObject;
		GameObject.FindWithTag ("BusCam").GetComponent<Camera> ().enabled = false;
		var levels = bus.AddComponent<LevelManager> ();
		levels.uiManager = ui;
		// Range (3, 5) gives Level3 Lock to Level7 Lock, and Range (2, 4) gives CityLevel2 Lock to
		// CityLevel5 Lock; all of them sit under inactive panels.
		levels.lockButtons = Enumerable.Range (3, 5).Select (i => Make ("Level" + i + " Lock", ui.lvlSelectionPanelCityToCity)).ToArray ();
		levels.lockButtonsWithinCity = Enumerable.Range (2, 4).Select (i => Make ("CityLevel" + i + " Lock", ui.lvlSelectionPanelWithinCity)).ToArray ();
		// LevelSelection and Free Ride stop here, with no GameController, stop or finish.
		if (n == 0)
		{
			return;
		}
		var game = bus.AddComponent<GameController> ();
		game.timer = 60 + 30 * n;
		var door = Make ("Bus Door", bus, 1.5f, 3);
		// The stop spans x -5 to 5 and z 94 to 106. "drive 0 100 0" puts the bus at z 95 to 105,
		// inside it, and the next frame sends OnTriggerEnter.
		var stop = Box (Make ("BusStop", null, 0, 100, "BusStop"), 10, 12, true);
		// The two passengers stand at x 6, just outside the stop, at z 101 and 102. Each walks
		// toward the door, a child of the bus that moves with it.
		foreach (var passenger in People ("Passenger", stop, 6, 100, 2))
		{
			passenger.AddComponent<splineMove> ();
			passenger.AddComponent<MoveToBus> ();
			var walk = passenger.AddComponent<NavmeshAgentScript> ();
			walk.agent = passenger.AddComponent<NavMeshAgent> ();
			walk.target = door.transform;
		}
		Make ("FadeInPassengers");
		Box (Make ("FinishPoint", null, 0, 300, "FinishPoint"), 10, 12, true);
		game.finishPassengers = People ("Finish Passenger", null, 6, 300, 3, false);
	}

	/// <summary>CityLevel1 to CityLevel5, with n + 1 stops on the right of the road and a barrier on the left.</summary>
	static void CityLevel (int n)
	{
		var ui = Bus<CityUIManager> ((city, canvas) => city.wrongParking = Make ("wrongParking", canvas, active: false));
		var bus = ui.gameObject;
		// Wire has already made both the mood image and the happyMood sprite, so this line must
		// come after Bus.
		ui.moodIamge.sprite = ui.happyMood;
		var manager = bus.AddComponent<BusManager> ();
		manager.timer = 120 + 60 * n;
		// The ray's origin at z -4.9 lies inside the bus box, and Physics.Raycast skips boxes that
		// hold the origin, so the ray never hits the bus itself.
		manager.ray = Make ("Ray", bus, 0, -4.9f);
		bus.AddComponent<CrashManager> ();
		var drop = bus.AddComponent<DropPassengers> ();
		int stops = n + 1;
		drop.busStopsInLevel = stops;
		drop.speed = 2;
		drop.busStations = new GameObject [stops];
		drop.busStops = new GameObject [stops];
		drop.busStopTargets = new GameObject [stops];
		drop.passengers = new PassengerDetails [stops];
		var frontDoor = Make ("Front Door", bus, 1.5f, 3);
		for (int i = 0; i < stops; i++)
		{
			float z = 100 * (i + 1);
			// Only the first station starts active. While the other stations are inactive, their
			// stops, bays and passengers are left out of physics and searches.
			var station = drop.busStations [i] = Make ("Station" + (i + 1), null, 20, z, active: i == 0);
			drop.busStops [i] = Box (Make ("BusStop" + (i + 1), station, 20, z, "PassengerStop"), 10, 12, true);
			// Bays lie 10 before the stop and are 2 long. The right bay spans x 18 to 22, and the
			// wrong ones 14.5 to 17.5 and 22.5 to 25.5. The bus centred on x 20 spans 18.75 to
			// 21.25, so it meets only the right bay.
			Box (Make ("Bay", station, 20, z - 10, "RightParking"), 4, 2, false);
			Box (Make ("Wrong Bay Left", station, 16, z - 10, "WrongParking"), 3, 2, false);
			Box (Make ("Wrong Bay Right", station, 24, z - 10, "WrongParking"), 3, 2, false);
			drop.busStopTargets [i] = Make ("Drop Target" + (i + 1), station, 28, z);
			var waiting = People ("Waiting Passenger", station, 25, z, 2);
			foreach (var passenger in waiting)
			{
				var pick = passenger.AddComponent<PickPassengers> ();
				// Disabled behaviours get no Start or Update, so these passengers stay put until
				// something enables them.
				pick.enabled = false;
				pick.target = frontDoor.transform;
				pick.speed = 2;
			}
			// Stop i + 1 counts 2 + i passengers and pays 20 + 10 i: the first stop has 2 and 20,
			// the second 3 and 30.
			drop.passengers [i] = new PassengerDetails
			{
				noOfPassengerAtStop = 2 + i,
				cashMoney = 20 + 10 * i,
				route = Make ("Route" + (i + 1), active: i == 0),
				busStopPassengers = waiting,
				frontDoorPassengers = People ("Front Door Passenger", bus, 1.5f, 3, 2),
				backDoorPassengers = People ("Back Door Passenger", bus, 1.5f, -3, 1)
			};
		}
		float finish = 100 * (stops + 1);
		drop.finishStop = Box (Make ("Finish", null, 0, finish, "Finish", false), 10, 12, true);
		drop.finishRoute = Make ("Finish Route", active: false);
		drop.finishPassengers = People ("Finish Passenger", null, 5, finish, 3, false);
		drop.navArrow = Make ("Nav Arrow", bus, 0, 6);
		Box (Make ("Barrier", null, -30, 50), 4, 2, false);
	}
}
