/*
 * Maps each press of a sprite button on the credits screen, by its GameObject name, to leaving for
 * the start menu or opening a web address; any other name is logged as an error.
 */
using UnityEngine;

[AddComponentMenu("TordeRel/Bridge/GUI/CreditsButtonHandler")]
public class CreditsButtonHandler : ButtonHandler<SpriteButton>
{
	public override void OnButtonPressed(SpriteButton button)
	{
		switch (button.name)
		{
			case "BackButton":
				ScreenController.Instance.LoadScene("StartMenu");
				break;

			case "URLButton":
				Application.OpenURL(URLLabel.GetURL());
				break;

			default:
				Debug.LogError(name + ":ButtonHandler: Unhandled button press '" + button.name + "'");
				break;
		}
	}

	/// <summary>
	/// Hover enter and exit need no response here, so both overrides are left empty.
	/// </summary>
	public override void OnButtonEntered(SpriteButton button)
	{
	}

	public override void OnButtonExited(SpriteButton button)
	{
	}
}
