// The start: does the host's part that the engine and the game's scenes would do, and no more. It makes the scenes' objects,
// then reads standard input: a button's name clicks that button; four numbers x1 y1 x2 y2 are a drag on the construction plane.
// After each line it runs one second of frames and prints each joint's plane position.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TordeRel;
using UnityEngine;

static class Program {

	static readonly Dictionary<string, SpriteButton> _buttons = new Dictionary<string, SpriteButton>();

	static T Make<T>(string name, Transform parent = null) where T : Component, new() {
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return go.AddComponent<T>();
	}

	static void MakeButtons(Component handler, params string[] names) {
		foreach (string name in names) {
			_buttons[name] = Make<SpriteButton>(name, handler.transform);
		}
	}

	static void Main() {
		ScreenController screens = Make<ScreenController>("ScreenController");
		screens.firstScene = "StartMenu";
		screens.isRegularGameExecution = true;
		screens.isDebugLoggingStatus = true;

		BridgeController bridge = Make<BridgeController>("EditMap");
		AudioClip clip = new AudioClip();
		clip.name = "JointCollision";
		bridge.collisionSounds = new[] { clip };
		Ingame ingame = bridge.gameObject.AddComponent<Ingame>();
		foreach (float x in new[] { -2f, 2f }) {
			BridgeJoint anchor = Make<Collider>("Anchor").gameObject.AddComponent<BridgeJoint>();
			anchor.Init(new Vector2(x, 1), false);
			anchor.GoToInitialPosition();
			anchor.SetGrounded(true);
		}
		MakeButtons(Make<EditMapButtonHandler>("EditMapButtons", bridge.transform), "ResetButton", "SimulateButton", "WoodButton", "SteelButton", "CableButton", "ConcreteButton", "SaveButton", "LoadButton");

		MakeButtons(Make<CreditsButtonHandler>("Credits"), "BackButton", "URLButton");
		Make<URLLabel>("URLLabel").url = "http://localhost/credits";
		MakeButtons(Make<ExitConfirmationButtonHandler>("ExitDialog"), "YesButton", "NoButton");

		for (string line = ""; line != null && !Player.hasQuit; line = Console.ReadLine()) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (_buttons.ContainsKey(line.Trim())) {
				_buttons[line.Trim()].gameObject.SendMessage("OnMouseUpAsButton");
			} else if (words.Length == 4) {
				float[] drag = words.Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray();
				ingame.BuildLink(new Vector2(drag[0], drag[1]), new Vector2(drag[2], drag[3]));
			}
			Player.Run(1);
			Console.WriteLine("joints: " + string.Join(" ", bridge.GetJoints().Select(j => j.GetCurrentPos())));
		}
	}
}
