// The start: opens MainMenu (or the scene named on the command line), then plays the frames and
// takes the player's input as typed commands, one a line, until the input ends.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	public static void Main (string[] args)
	{
		// Invariant culture makes float.Parse read "2.5" with a dot, and makes the fill format in
		// Describe print a dot, whatever the machine's locale.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		Scenes.Register ();
		// Arguments are rejoined with spaces, so a scene name with a space, such as Free Ride, can
		// be typed as two arguments.
		SceneManager.LoadScene (args.Length > 0 ? string.Join (" ", args) : "MainMenu");
		// One frame before the first command lets the scene's enabled behaviours run Start.
		Engine.Frame ();
		string line;
		while ((line = Console.ReadLine ()) != null)
		{
			// Empty entries are dropped, so runs of spaces make no empty words, and a blank line
			// gives no words at all, which case null skips.
			var words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			try
			{
				switch (words.FirstOrDefault ())
				{
				case null:
					break;
				case "click":
					// Everything after the method name becomes one argument: "click M a b" calls M
					// with "a b".
					Click (words [1], string.Join (" ", words.Skip (2)));
					break;
				case "wait":
					// Seconds become frames of 0.02 s, so "wait 1" plays 50 frames.
					Engine.Play (float.Parse (words [1]));
					break;
				case "drive":
					Drive (float.Parse (words [1]), float.Parse (words [2]), float.Parse (words [3]));
					break;
				case "show":
					Show ();
					break;
				default:
					Console.WriteLine ("commands: click METHOD [ARG], wait SECONDS, drive X Z SPEED, show");
					break;
				}
			}
			catch (Exception e)
			{
				// A missing word, a number that does not parse, or a throw from the called method
				// is reported here, and the loop goes on with the next line.
				Console.WriteLine ("error: " + e.Message);
			}
		}
	}

	/// <summary>What a UI button does: calls the public method of the scene's behaviour that has it.</summary>
	public static void Click (string method, string arg = "")
	{
		// Active objects are searched in the order they were made, and the first behaviour that
		// has the method wins.
		foreach (var script in Engine.Objects.Where (g => g.activeInHierarchy).SelectMany (g => g.GetComponents<MonoBehaviour> ()))
		{
			// DeclaredOnly limits the search to methods the script's own class declares, so
			// inherited public methods such as Invoke are never matched.
			var m = script.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
			if (m != null)
			{
				var parameters = m.GetParameters ();
				// Only the first parameter gets a value, converted from the text: "3" becomes 3
				// for an int. DoNotWrapExceptions lets Main print the method's own error rather
				// than a reflection wrapper.
				m.Invoke (script, BindingFlags.DoNotWrapExceptions, null, parameters.Length == 0 ? null : new[] { Convert.ChangeType (arg, parameters [0].ParameterType) }, null);
				return;
			}
		}
		Console.WriteLine ("no button does " + method);
	}

	/// <summary>The player's driving: the bus at (x, 0, z), facing +Z, at that speed, while it can move.</summary>
	public static void Drive (float x, float z, float speed)
	{
		var bus = UnityEngine.Object.FindObjectOfType<RCC_CarControllerV3> ();
		if (!bus.canControl || !bus.engineRunning)
		{
			Console.WriteLine ("The bus does not move");
			return;
		}
		bus.transform.position = new Vector3 (x, 0, z);
		bus.transform.forward = Vector3.forward;
		bus.speed = speed;
	}

	static void Show ()
	{
		Console.WriteLine ("Scene " + Application.loadedLevelName);
		foreach (var g in Engine.Objects.Where (g => g.activeInHierarchy))
		{
			var parts = g.GetComponents<Component> ().Select (Describe).Where (s => s != null);
			// Facing is printed only when forward is not exactly +Z: (0, 0, 1) prints nothing, and
			// (1, 0, 0) prints " facing (1, 0, 0)".
			var facing = g.transform.forward.z == 1 ? "" : " facing " + g.transform.forward;
			Console.WriteLine ($"  {g.name} {g.transform.position}{facing}: {string.Join (", ", parts)}");
		}
	}

	/// <summary>
	/// The order of the cases matters: the car controller and the scripts are all Behaviours, so
	/// they must come before the Behaviour case. Parts with nothing to show give null, and Show
	/// drops them. These include Transform, colliders and an Animation that has never played.
	/// </summary>
	static string Describe (Component part)
	{
		switch (part)
		{
		case Text text:
			return $"text \"{text.text}\"";
		case Image image:
			return $"fill {image.fillAmount:0.##}" + (image.sprite == null ? "" : " sprite " + image.sprite.name);
		case Animation animation when animation.played != null:
			return "played " + animation.played;
		case Animator animator when animator.values.Count > 0:
			return string.Join (" ", animator.values.Select (v => v.Key + "=" + v.Value));
		case AudioSource audio when audio.isPlaying || audio.lastClip != null:
			return (audio.isPlaying ? "playing" : "paused") + (audio.lastClip == null ? "" : ", last " + audio.lastClip.name);
		case NavMeshAgent agent:
			return "heading for " + agent.destination;
		case RCC_CarControllerV3 car:
			return $"speed {car.speed}, engine {(car.engineRunning ? "on" : "off")}, gear {(car.reverse ? "R" : "D")}" + (car.canControl ? "" : ", held");
		case Behaviour behaviour:
			return behaviour.GetType ().Name + (behaviour.enabled ? " on" : " off");
		}
		return null;
	}
}
