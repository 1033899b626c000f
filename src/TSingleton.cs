using UnityEngine;

/// <summary>
/// Base for a behaviour with one instance: the first one woken becomes singleton, a later one
/// destroys its own object. The singleton is cleared when it is destroyed, so the next scene's own
/// instance takes over; services that must outlive a scene load call DontDestroyOnLoad themselves.
/// </summary>
public class TSingleton<T> : MonoBehaviour where T : TSingleton<T>
{
	public static T singleton;

	protected virtual void Awake()
	{
		if (singleton == null)
		{
			singleton = (T)this;
		}
		else if (singleton != this)
		{
			Destroy(gameObject);
		}
	}

	protected virtual void OnDestroy()
	{
		if (singleton == this)
		{
			singleton = null;
		}
	}
}
