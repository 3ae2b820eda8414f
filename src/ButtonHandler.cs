using UnityEngine;

/// <summary>
/// Handles the presses of the buttons below it in the hierarchy.
/// </summary>
public abstract class ButtonHandler<T> : MonoBehaviour {

	public abstract void OnButtonPressed(T button);

	public abstract void OnButtonEntered(T button);

	public abstract void OnButtonExited(T button);
}
