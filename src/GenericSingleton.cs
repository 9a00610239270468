using UnityEngine;

/// <summary>
/// Gives the scene's one T, and makes a new GameObject holding a new T when the scene has none.
/// </summary>
public class GenericSingleton<T> : MonoBehaviour where T : Component
{
	public static T Instance
	{
		get
		{
			T instance = FindObjectOfType<T> ();

			if (instance == null)
			{
				instance = new GameObject (typeof (T).Name).AddComponent<T> ();
			}

			return instance;
		}
	}
}
