using UnityEngine;

/// <summary>
/// The scene's one T, found on first use, so subclasses keep their own Awake. Null when the scene
/// has none.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	public static T instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<T>();
			}
			return _instance;
		}
	}

	public static T GetInstance()
	{
		return instance;
	}
}
