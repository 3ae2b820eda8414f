using UnityEngine;

/// <summary>
/// A component of which the scene holds one: Instance finds it through UnitySingleton.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour, IIsDestroyed where T : SingletonMonoBehaviour<T> {

	public static T Instance {
		get { return UnitySingleton<T>.GetSingleton(); }
	}

	/// Destroyed components equal null, as Unity has it.
	public bool IsDestroyed {
		get { return this == null; }
	}
}
