/*
 * Drives small components through simulated frames and checks the calls, values and state they
 * produce. The Facebook tests share the `_calls` string: each callback appends its own word, so
 * one string assertion checks both which callbacks fired and in what order. `_Check` builds a
 * fresh transaction and checker for each outcome, and the test clears `_calls` between cases.
 */
using System;
using UnityEngine;
using Xunit;

public class MiscTests : Scene {

	/// <summary>
	/// Each callback appends a word plus a space, so "success reset " means the success callback
	/// ran before the reset callback.
	/// </summary>
	private string _calls = "";

	/// <summary>
	/// A null fail callback is passed when withFailCallback is false, to show what an error outcome
	/// does when there is no fail callback.
	/// </summary>
	private FacebookTransactionChecker _Check(AsyncBlockingFacebookInteractionState outcome, bool withFailCallback) {
		AsyncFacebookInteractionBase transaction = new AsyncFacebookInteractionBase();
		FacebookTransactionChecker checker = Make<FacebookTransactionChecker>("Checker");
		checker.Initialize(transaction, () => _calls += "reset ", () => _calls += "success ", withFailCallback ? () => _calls += "fail " : null);
		Player.Frame();
		// The checker first gets one frame with the transaction still open; the two frames after
		// `End` give it time to notice the outcome.
		transaction.End(outcome);
		Player.Frame();
		Player.Frame();
		return checker;
	}

	[Fact]
	public void FacebookTransactionEndsOnceInSuccessOrError() {
		_Check(AsyncBlockingFacebookInteractionState.success, true);
		Assert.Equal("success reset ", _calls);
		_calls = "";
		_Check(AsyncBlockingFacebookInteractionState.errorAuthorize, true);
		// An error with a fail callback produces only "fail ", with no reset.
		Assert.Equal("fail ", _calls);
		_calls = "";
		_Check(AsyncBlockingFacebookInteractionState.errorUnknown, false);
		// Without a fail callback, the same kind of error falls back to a reset.
		Assert.Equal("reset ", _calls);
	}

	[Fact]
	public void FacebookTransactionAbortCancelsAndResets() {
		AsyncFacebookInteractionBase transaction = new AsyncFacebookInteractionBase();
		FacebookTransactionChecker checker = Make<FacebookTransactionChecker>("Checker");
		checker.Initialize(transaction, () => _calls += "reset ", null, null);
		// The abort alone sets the cancelled state; the frame that follows lets the reset callback
		// run.
		checker.AbortTransaction();
		Player.Frame();
		Assert.Equal(AsyncBlockingFacebookInteractionState.cancelled, transaction.state);
		Assert.Equal("reset ", _calls);
	}

	[Fact]
	public void IdentifierReadsItsLastDigit() {
		// Only the final character is read, so "item12" gives 2 rather than 12, and a name with no
		// trailing digit throws.
		Assert.Equal(2, Identifier.ExtractNumberFromIdentifier("item12"));
		Assert.Throws<FormatException>(() => Identifier.ExtractNumberFromIdentifier("item"));
	}

	[Fact]
	public void ProbabilityListDrawsByWeight() {
		ProbabilityList<string> list = new ProbabilityList<string>();
		list.Add("never", 0);
		Assert.Null(list.GetRandomElement());
		list.Add("always", 1);
		for (int i = 0; i < 20; ++i) {
			Assert.Equal("always", list.GetRandomElement());
		}
		list.Clear();
		Assert.Null(list.GetRandomElement());
		list.Add("only", 3);
		Assert.Equal("only", list.GetRandomElement());
	}

	[Fact]
	public void TimerTriggersAfterItsDurationAndStopsUntilReset() {
		Timer timer = new Timer(1);
		// Updates before `Start` don't count, so even 5 seconds leaves the timer untriggered.
		timer.Update(5);
		Assert.False(timer.IsTriggered());
		timer.Start();
		timer.Update(0.6f);
		Assert.False(timer.IsTriggered());
		// 0.6 + 0.6 = 1.2 passes the 1-second duration, so the timer triggers and stops being
		// active.
		timer.Update(0.6f);
		Assert.True(timer.IsTriggered() && !timer.IsActive());
		timer.Reset();
		Assert.False(timer.IsTriggered());
	}

	[Fact]
	public void ConstructionPlaneMovesOnceAtStart() {
		MoveConstructionPlane plane = Make<MoveConstructionPlane>("ConstructionPlane");
		Player.Frame();
		Player.Frame();
		// The value is checked after two frames, when the plane's start-up move has happened.
		Assert.Equal(-0.35f, plane.transform.position.y);
	}
}
