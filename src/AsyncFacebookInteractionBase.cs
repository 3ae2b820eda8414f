/// <summary>
/// The states of a Facebook interaction that is polled until it ends.
/// </summary>
public enum AsyncBlockingFacebookInteractionState {
	pending,
	success,
	errorAuthorize,
	errorUnknown,
	cancelled,
}

/// <summary>
/// A Facebook interaction that runs on its own: pending until whoever does the request ends it.
/// </summary>
public class AsyncFacebookInteractionBase {

	public AsyncBlockingFacebookInteractionState state { get; private set; }

	/// Ends a pending interaction with its outcome; an ended one keeps its state.
	public void End(AsyncBlockingFacebookInteractionState outcome) {
		if (state == AsyncBlockingFacebookInteractionState.pending) {
			state = outcome;
		}
	}

	public void cancel() {
		End(AsyncBlockingFacebookInteractionState.cancelled);
	}
}
