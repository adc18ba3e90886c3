using UnityEngine;

/// <summary>
/// A component of which the game has one: Instance is the live one, found in the scene or, the
/// first time none is there, made on a game object of its own that outlives scene loads.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T sInstance;

	public static T Instance
	{
		get
		{
			// A destroyed component compares equal to null, so a new one replaces it.
			if (sInstance == null)
			{
				sInstance = FindObjectOfType<T>();
				if (sInstance == null)
				{
					// Added while its object is inactive, so that T's Awake runs on activation with
					// Instance already set.
					GameObject singletonObject = new GameObject(typeof(T).Name);
					singletonObject.SetActive(false);
					sInstance = singletonObject.AddComponent<T>();
					DontDestroyOnLoad(singletonObject);
					singletonObject.SetActive(true);
				}
			}
			return sInstance;
		}
	}
}
