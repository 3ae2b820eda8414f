using UnityEngine;

/// <summary>
/// The label that shows the url which the credits' URL button opens.
/// </summary>
[AddComponentMenu("TordeRel/Bridge/GUI/URLLabel")]
public class URLLabel : MonoBehaviour {

	public string url;

	/// Returns the url set on the label in the scene.
	public static string GetURL() {
		return ((URLLabel)Object.FindObjectOfType(typeof(URLLabel))).url;
	}
}
