using UnityEngine;

/// <summary>
/// A clickable sprite: its mouse events go to the button handler on it or its nearest parent.
/// </summary>
[AddComponentMenu("TordeRel/Bridge/GUI/SpriteButton")]
public class SpriteButton : MonoBehaviour {

	private void OnMouseUpAsButton() {
		_GetHandler().OnButtonPressed(this);
	}

	private void OnMouseEnter() {
		_GetHandler().OnButtonEntered(this);
	}

	private void OnMouseExit() {
		_GetHandler().OnButtonExited(this);
	}

	private ButtonHandler<SpriteButton> _GetHandler() {
		Transform t = transform;
		while (!t.GetComponent<ButtonHandler<SpriteButton>>() && t.parent) {
			t = t.parent;
		}
		return t.GetComponent<ButtonHandler<SpriteButton>>();
	}
}
