using UnityEngine;

/// <summary>
/// The one scene instance of a component (Configure, SystemInstance), found on first use and
/// found again when the cached one was destroyed.
/// </summary>
public static class AccessInstance<T> where T : Component
{
	private static T instance;

	public static T getComponent()
	{
		if (instance == null) {
			instance = Object.FindObjectOfType<T>();
		}
		return instance;
	}
}
