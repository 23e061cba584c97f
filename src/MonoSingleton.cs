/*
 * Base for single-instance components: the first instance awakened, found or created becomes the
 * shared one for each T, and the inited flag is meant to keep Init to one run.
 */
using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour {

	private static T instance;
	private static bool inited = false;

	public static T Instance()
	{
		if (instance == null)
		{
			instance = FindObjectOfType<T>();
			if (instance == null)
			{
				GameObject go = new GameObject(typeof(T).ToString());
				instance = go.AddComponent<T>();
			}
			if (!inited)
			{
				(instance as MonoSingleton<T>).Init();
			}
		}
		return instance;
	}

	protected void Awake()
	{
		if (instance == null)
		{
			instance = this as T;
			if (!inited)
			{
				Init();
			}
		}
		else
		{
			// Only the duplicate component is destroyed, not its GameObject.
			Destroy(this);
		}
	}

	protected virtual void Init()
	{
		inited = true;
	}
}
