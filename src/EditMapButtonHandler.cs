/*
 * Turns presses on the map editor's sprite buttons into calls on the Ingame component at the root
 * of the hierarchy. Buttons are matched by GameObject name, so renaming one in the scene sends it
 * to the error log.
 */
using UnityEngine;

[AddComponentMenu("TordeRel/Bridge/GUI/EditMapButtonHandler")]
public class EditMapButtonHandler : ButtonHandler<SpriteButton>
{
	private Ingame ingame;

	/// <summary>
	/// Unity returns null from GetComponent when the root has no Ingame, and every handled press
	/// would then throw.
	/// </summary>
	private void Start()
	{
		ingame = transform.root.GetComponent<Ingame>();
	}

	public override void OnButtonPressed(SpriteButton button)
	{
		switch (button.name)
		{
			case "ResetButton":
				ingame.ResetEdit();
				break;

			case "SimulateButton":
				ingame.SetSimulateState();
				break;

			case "WoodButton":
				// The four material buttons differ only in which BridgeLinkType they pass on.
				ingame.SetCurrentBuildType(BridgeLinkType.eWood);
				break;

			case "SteelButton":
				ingame.SetCurrentBuildType(BridgeLinkType.eSteel);
				break;

			case "CableButton":
				ingame.SetCurrentBuildType(BridgeLinkType.eCable);
				break;

			case "ConcreteButton":
				ingame.SetCurrentBuildType(BridgeLinkType.eConcrete);
				break;

			case "SaveButton":
				ingame.SetSaveState();
				break;

			case "LoadButton":
				ingame.SetLoadState();
				break;

			// An unmatched name changes no editor state; it only logs.
			default:
				Debug.LogError(name + ":ButtonHandler: Unhandled button press '" + button.name + "'");
				break;
		}
	}

	public override void OnButtonEntered(SpriteButton button)
	{
	}

	public override void OnButtonExited(SpriteButton button)
	{
	}
}
