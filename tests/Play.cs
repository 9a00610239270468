using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Plays the scenes that the example registers through the stand-in's frame loop, one test after
/// another, each from fresh PlayerPrefs and a fresh scene, with the console kept for reading.
/// </summary>
public abstract class Play
{
	static Play ()
	{
		Scenes.Register ();
	}

	protected readonly StringWriter console = new StringWriter ();

	protected Play ()
	{
		PlayerPrefs.DeleteAll ();
		Time.timeScale = 1;
		Console.SetOut (console);
	}

	protected static void Load (string scene)
	{
		SceneManager.LoadScene (scene);
		Engine.Frame ();
	}

	protected static void Wait (float seconds) => Engine.Play (seconds);
	protected static T Find<T> () => UnityEngine.Object.FindObjectOfType<T> ();
	protected static string Scene => Application.loadedLevelName;
	protected static void Click (string method, string arg = "") => Program.Click (method, arg);
	protected int Ads => Regex.Matches (console.ToString (), "Interstitial ad").Count;

	/// <summary>The scene's screen manager, GUIManager or CityUIManager.</summary>
	protected static dynamic UI => (object) Find<GUIManager> () ?? Find<CityUIManager> ();

	/// <summary>Drives, then plays 0.1 s.</summary>
	protected static void Drive (float x, float z, float speed)
	{
		Program.Drive (x, z, speed);
		Wait (0.1f);
	}

	/// <summary>Parks right at stops 1 to count, each time until the bus is released.</summary>
	protected static void ParkAtEveryStop (int count)
	{
		for (int i = 1; i <= count; i++)
		{
			Drive (20, 100 * i, 1);
			Wait (8.1f);
		}
	}

	protected static string Clock (dynamic ui) => ui.timerMinText.text + ":" + ui.timerSecText.text;
}
