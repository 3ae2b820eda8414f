/// <summary>
/// Caller-driven countdown. Start arms it and Update adds time while it is active. When the
/// duration is reached it stops itself. IsTriggered stays true until Reset, which does not restart
/// counting.
/// </summary>
public class Timer
{
	public Timer (float duration)
	{
		_duration = duration;
		_passedDuration = 0f;
	}
	
	public void Start() {
		_isActive = true;
	}
	
	public void Stop() {
		_isActive = false;
	}
	
	public void Update(float deltaTime) {
		if (_isActive) {
			_passedDuration += deltaTime;
			
			if (IsTriggered()) {
				Stop();
			}
		}
	}
	
	public bool IsTriggered() {
		return _passedDuration >= _duration;
	}
	
	public bool IsActive() {
		return _isActive;
	}
	
	public void Reset() {
		_passedDuration = 0f;
	}

	private float _duration;
	private float _passedDuration;
	private bool _isActive;
}
