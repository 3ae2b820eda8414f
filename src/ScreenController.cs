/*
 * Drives Unity level loads. LoadScene loads one level directly. LoadSceneWithLoadingScene first
 * loads a loading level, and once that level is in place, Update starts an asynchronous load of
 * the target. OnLevelWasLoaded marks each arrival and moves the pending name into currentScene. It
 * raises SecondSceneLoadedEvent when the arrived level is the loading level, then raises
 * SceneLoadedEvent on every arrival.
 */
using UnityEngine;
using System;

[AddComponentMenu("TordeRel/Shared/ScreenController")]
public class ScreenController : SingletonMonoBehaviour<ScreenController> {
	public bool isDebugLoggingStatus;
	public string firstScene = null;

	public LoadState GetLoadState() {
		return loadState;
	}

	private LoadState loadState = LoadState.SceneLoaded;
	private string currentScene = null;
	private string loadingScene = null;

	public string applicationVersion;

	private LoadingScreenInfo loadingScreenInfo;

	public delegate void SceneLoadedEventHandler(object sender, EventArgs arguments);
	public delegate void SecondSceneLoadedEventHandler(object sender, EventArgs arguments);

	public event SecondSceneLoadedEventHandler SecondSceneLoadedEvent;
	public event SceneLoadedEventHandler SceneLoadedEvent;

	private void RaiseSecondSceneLoadedEvent(object sender, EventArgs arguments) {
		if (SecondSceneLoadedEvent != null) {
			SecondSceneLoadedEvent(sender, arguments);
		}
	}

	private void RaiseSceneLoadedEvent(object sender, EventArgs arguments) {
		if (SceneLoadedEvent != null) {
			SceneLoadedEvent(sender, arguments);
		}
	}

	public enum LoadState {
		LoadRequested = 0,
		SceneLoaded = 1,
	}

	public string GetCurrentScene() {
		return currentScene;
	}

	private void Awake() {
		loadingScreenInfo = new LoadingScreenInfo {
			second = string.Empty,
			first = string.Empty
		};
	}

	public bool isRegularGameExecution;

	// Use this for initialization
	private void Start () {
		if (isRegularGameExecution) {
			if (isDebugLoggingStatus) {
				Debug.Log("Loading first scene '" + firstScene + "'");
			}
			// loadingScene is not set here, so after this level arrives GetCurrentScene still
			// returns null.
			Application.LoadLevel(firstScene);
		}
	}

	public virtual void LoadScene(string scene) {
		if (isDebugLoggingStatus) {
			Debug.Log("Loading scene '" + scene + "'");
		}

		loadState = LoadState.LoadRequested;
		loadingScene = scene;

		Application.LoadLevel(scene);
	}

	public virtual void LoadSceneWithLoadingScene(string first, string second) {
		if (isDebugLoggingStatus) {
			Debug.Log("Loading loading screen '" + first + "' then scene '" + second + "'");
		}

		loadingScreenInfo.isLoadingLoadingScreen = true;
		loadingScreenInfo.second = second;
		loadingScreenInfo.first = first;

		loadState = LoadState.LoadRequested;
		// currentScene will first become the loading level's name; the target name is only swapped
		// in by Update.
		loadingScene = first;

		Application.LoadLevel(first);
	}

	private void OnLevelWasLoaded(int level) {
		loadState = LoadState.SceneLoaded;
		SetSceneLoaded();

		// first keeps its value after the sequence ends, so loading that same level again later
		// raises this event again.
		if (Application.loadedLevelName == loadingScreenInfo.first) {
			RaiseSecondSceneLoadedEvent(this, EventArgs.Empty);
		}

		RaiseSceneLoadedEvent(this, EventArgs.Empty);
	}

	private void Update() {
		// This runs once per request, because the flag is cleared before the async load starts.
		// loadState is not set back to LoadRequested, so GetLoadState reports SceneLoaded while
		// the target is still loading.
		if (loadingScreenInfo.isLoadingLoadingScreen && loadState == LoadState.SceneLoaded && Application.loadedLevelName == loadingScreenInfo.first) {
			loadingScreenInfo.isLoadingLoadingScreen = false;
			loadingScene = loadingScreenInfo.second;
			Application.LoadLevelAsync(loadingScreenInfo.second);
		}
	}

	private void SetSceneLoaded() {
		currentScene = loadingScene;
		loadingScene = null;
	}

	private struct LoadingScreenInfo {
		public bool isLoadingLoadingScreen;
		public string first;
		public string second;
	}
}
