// Stand-in only, not a Unity class: the host's part of the engine, its frame loop, which the example and the tests drive.
using System.Linq;

namespace UnityEngine {

	public static class Player {

		public const float fixedDeltaTime = 0.02f;

		/// Set by Application.Quit: the host ends its loop.
		public static bool hasQuit;

		/// One frame: a level asked for is loaded, then Start, FixedUpdate and the physics step, then Update.
		public static void Frame() {
			if (Application._requestedLevel != null) {
				Application.loadedLevelName = Application._requestedLevel;
				Application._requestedLevel = null;
				_SendAll("OnLevelWasLoaded", 0);
			}
			foreach (MonoBehaviour b in Object._FindObjectsOfType<MonoBehaviour>().Where(b => !b._started)) {
				b._started = true;
				b._Send("Start");
			}
			_SendAll("FixedUpdate");
			foreach (Rigidbody body in Object._FindObjectsOfType<Rigidbody>().Where(b => !b.isKinematic)) {
				body._Step(fixedDeltaTime);
			}
			_SendAll("Update");
		}

		/// Runs the frames of that many seconds.
		public static void Run(float seconds) {
			for (int i = (int)(seconds / fixedDeltaTime + 0.5f); i > 0; --i) {
				Frame();
			}
		}

		/// Destroys the whole scene and starts the engine anew.
		public static void Clear() {
			foreach (GameObject go in GameObject._scene.ToArray()) {
				Object.Destroy(go);
			}
			Application._requestedLevel = null;
			Application.loadedLevelName = null;
			Physics.gravity = new Vector3(0, -9.81f, 0);
			hasQuit = false;
		}

		private static void _SendAll(string message, params object[] args) {
			foreach (MonoBehaviour b in Object._FindObjectsOfType<MonoBehaviour>()) {
				b._Send(message, args);
			}
		}
	}
}
