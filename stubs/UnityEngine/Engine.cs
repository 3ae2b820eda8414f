// Stand-in for the Unity engine's services that the game's scripts call. There is no screen, sound device or browser here:
// what would be shown, played or opened is written to the console.
using System;
using System.IO;

namespace UnityEngine {

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenuAttribute : Attribute {
		public AddComponentMenuAttribute(string menuName) {
		}
	}

	public static class Debug {

		public static void Log(object message) {
			Console.WriteLine(message);
		}

		public static void LogWarning(object message) {
			Console.WriteLine("Warning: " + message);
		}

		public static void LogError(object message) {
			Console.WriteLine("Error: " + message);
		}
	}

	/// A level asked for is loaded at the start of the next frame (Player.Frame); no scene files exist, so loading one unloads and instantiates nothing.
	public static class Application {

		internal static string _requestedLevel;

		public static string loadedLevelName { get; internal set; }

		public static void LoadLevel(string name) {
			_requestedLevel = name;
		}

		public static void LoadLevelAsync(string name) {
			_requestedLevel = name;
		}

		public static void OpenURL(string url) {
			Console.WriteLine("OpenURL: " + url);
		}

		/// The host ends its loop.
		public static void Quit() {
			Player.hasQuit = true;
		}

		public static string persistentDataPath {
			get { return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "TordeRel")).FullName; }
		}
	}

	public static class Random {

		private static readonly System.Random _random = new System.Random();

		public static float value { get { return (float)_random.NextDouble(); } }
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	}

	public class Texture2D : Object {
	}

	public class RenderTexture : Object {

		public int width;
		public int height;

		public RenderTexture(int width, int height, int depth) {
			this.width = width;
			this.height = height;
		}
	}

	public class AudioClip : Object {
	}

	public static class AudioSource {

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) {
			Console.WriteLine("PlayClipAtPoint: " + clip.name + " at " + position);
		}
	}
}
