/*
 * Handles the quit-confirmation dialog: "YesButton" ends the application, "NoButton" goes back to
 * the start menu, and other names are logged.
 */
using UnityEngine;

[AddComponentMenu("TordeRel/Bridge/GUI/ExitConfirmationButtonHandler")]
public class ExitConfirmationButtonHandler : ButtonHandler<SpriteButton>
{
	public override void OnButtonPressed(SpriteButton button)
	{
		string pressedName = button.name;
		// A null name skips the comparisons and reaches the error log below.
		if (pressedName != null)
		{
			if (pressedName == "YesButton")
			{
				Debug.Log("Quit");
				// Application.Quit is ignored inside the Unity editor, so the "Quit" log is the
				// only visible effect there.
				Application.Quit();
			}
			else if (pressedName == "NoButton")
			{
				ScreenController.Instance.LoadScene("StartMenu");
			}
			else {
                Debug.LogError(string.Concat(name, ":ButtonHandler: Unhandled button press '", button.name, "'"));
            }
			// Returning here keeps an unknown name from being logged twice.
			return;
		}
		Debug.LogError(string.Concat(name, ":ButtonHandler: Unhandled button press '", button.name, "'"));
	}

	public override void OnButtonEntered(SpriteButton button)
	{
	}

	public override void OnButtonExited(SpriteButton button)
	{
	}
}
