/*
 * Caches one scene object of type T through a weak reference, so later calls skip the scene
 * search. A new search runs only when the cached object was collected or reports IsDestroyed. If
 * none is found, it can instantiate the given prefab and search again; otherwise it logs an error
 * and returns null.
 */
using UnityEngine;

public interface IIsDestroyed {
	bool IsDestroyed { get; }
}

public class UnitySingleton<T> where T:class, IIsDestroyed
{
	UnitySingleton()
	{
	}
	
	private static System.WeakReference _instance = new System.WeakReference(null);

	public static T GetSingleton(bool throwErrorIfNotFound = true, GameObject autoCreateObject = null) {
		// The cast cannot fail because only T values are ever stored in _instance.
		if (_instance.Target == null || (_instance.Target as IIsDestroyed).IsDestroyed) {
			T component = Object.FindObjectOfType(typeof(T)) as T;
			if (component == null) {
				if (autoCreateObject != null) {
					GameObject go = (GameObject)Object.Instantiate(autoCreateObject);
					go.name = autoCreateObject.name;
					
					component = Object.FindObjectOfType(typeof(T)) as T;
					
					if (component == null) {
						Debug.LogError("Auto created object does not have component "+typeof(T).Name);
						return null;
					}
				} else {
					if (throwErrorIfNotFound) {
						Debug.LogError("No singleton component"+typeof(T).Name+" found in the scene.");
					}
					return null;
				}
			}
			_instance= new System.WeakReference(component);
		}
		
		return _instance.Target as T;
	}
}
