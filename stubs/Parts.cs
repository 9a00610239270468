// Stand-in for the Unity engine's parts that only keep their state (UnityEngine, UnityEngine.UI,
// UnityEngine.AI): nothing is drawn, played or navigated. It is not Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class Camera : Behaviour
	{
	}

	public class CanvasGroup : Component
	{
		public float alpha = 1;
		public bool blocksRaycasts = true;
	}

	/// <summary>Remembers the clip it last played.</summary>
	public class Animation : Component
	{
		public string played;

		public void Play ()
		{
			played = "default";
		}

		public void Play (string animation)
		{
			played = animation;
		}
	}

	/// <summary>Keeps the parameters that were set.</summary>
	public class Animator : Component
	{
		public readonly Dictionary<string, object> values = new Dictionary<string, object> ();

		public void SetInteger (string name, int value)
		{
			values [name] = value;
		}

		public void SetBool (string name, bool value)
		{
			values [name] = value;
		}
	}

	/// <summary>Keeps whether it plays and the clip it played last.</summary>
	public class AudioSource : Component
	{
		public float volume = 1;
		public bool isPlaying;
		public AudioClip lastClip;

		public void Play ()
		{
			isPlaying = true;
		}

		public void Pause ()
		{
			isPlaying = false;
		}

		public void PlayOneShot (AudioClip clip, float volumeScale)
		{
			lastClip = clip;
		}
	}

	public static class QualitySettings
	{
		static int level;

		public static void SetQualityLevel (int index)
		{
			level = index;
		}

		public static int GetQualityLevel () => level;
	}

	public struct Color
	{
		public float r, g, b, a;

		public static Color green => new Color { g = 1, a = 1 };
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}

		/// <summary>Draws nothing.</summary>
		public static void DrawRay (Vector3 start, Vector3 dir, Color color)
		{
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}

	public class Image : Component
	{
		public float fillAmount = 1;
		public Sprite sprite;
	}
}

namespace UnityEngine.AI
{
	/// <summary>Keeps the destination it was sent to.</summary>
	public class NavMeshAgent : Component
	{
		public Vector3 destination;

		public void SetDestination (Vector3 target)
		{
			destination = target;
		}
	}
}
