using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// Each test starts in an empty scene, with the console captured.
public abstract class Scene : IDisposable {

	private readonly TextWriter _console = Console.Out;
	protected readonly StringWriter Log = new StringWriter();

	protected Scene() {
		Player.Clear();
		Console.SetOut(Log);
	}

	public void Dispose() {
		Player.Clear();
		Console.SetOut(_console);
	}

	protected static T Make<T>(string name, GameObject parent = null) where T : Component, new() {
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.parent = parent.transform;
		}
		return go.AddComponent<T>();
	}

	/// A click on a SpriteButton of that name below the handler's object.
	protected static void Click(GameObject handler, string name) {
		Make<SpriteButton>(name, handler).gameObject.SendMessage("OnMouseUpAsButton");
	}
}
