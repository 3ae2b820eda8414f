/*
 * Polls an asynchronous Facebook interaction once per frame and turns its final state into
 * callbacks. Update does nothing until Initialize supplies a transaction. On success the success
 * callback runs, then the transaction is cleared and the reset callback runs. On an authorization
 * or unknown error the fail callback runs and the transaction is dropped without a reset.
 * AbortTransaction cancels and resets.
 */
using UnityEngine;

public class FacebookTransactionChecker : MonoBehaviour {
	
	public delegate void Callback();
	private AsyncFacebookInteractionBase	_transaction;
	private Callback						_resetCallback;
	private Callback						_successCallback;
	private Callback						_failCallback;

	public void Initialize(AsyncFacebookInteractionBase transaction, Callback resetCallback, Callback successCallback, Callback failCallback)
	{
		_resetCallback = resetCallback;		
		_successCallback = successCallback;		
		_failCallback = failCallback;		
		_transaction = transaction;
	}

   	private void _CheckFacebookTransaction()
	{
		// Null means nothing is pending, so a handled transaction is not reported again on later
		// frames.
		if (_transaction == null)
		{
			return;
		}
				
		if (_transaction.state == AsyncBlockingFacebookInteractionState.success)
		{
			if (_successCallback != null)
			{
				_successCallback();
			}
			_ResetFacebookTransaction();
			
			return;
		}
		else if (
				 (_transaction.state == AsyncBlockingFacebookInteractionState.errorAuthorize) ||
				 (_transaction.state == AsyncBlockingFacebookInteractionState.errorUnknown)
				)
		{
			if (_failCallback != null)
			{
				_failCallback();
				
				// Do not reset transaction - let user do that by hitting on the screen
				// or wait for the successful callback or QuestionBoxManager
				_transaction = null;
			}
			else
			{
				// Without a fail callback, a failure is cleaned up the same way as a success.
				_ResetFacebookTransaction();
			}
			
			return;
		}		
	}

	// Update is called once per frame
	void Update () 
	{
		_CheckFacebookTransaction();
	}
	
	public void AbortTransaction()
	{
		if (_transaction != null)
		{
			_transaction.cancel();
		}
		
		_ResetFacebookTransaction();
	}
	
	private void _ResetFacebookTransaction()
	{
		// Cleared before the reset callback runs, so a callback that calls Initialize keeps its
		// new transaction.
		_transaction = null;
		if (_resetCallback != null)
		{
			_resetCallback();
		}
	}
}
