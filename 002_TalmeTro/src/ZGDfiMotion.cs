using UnityEngine;

/// <summary>
/// One input gesture of a player, put into a motion container by a producer and read by the
/// actor's motion module. A motion lives until it is ended; the container keeps the latest one of
/// each type.
/// </summary>
internal abstract class ZGDfiMotion {

	public enum Type {
		MoveLeft,
		MoveRight,
		DashLeft,
		DashRight,
		JumpUp,
		JumpDown,
		Attack,
		Shield,
		SwitchCharacter,
		ToggleIgm
	}

	private Type _type;
	private bool _isEnded;

	protected ZGDfiMotion(Type type) {
		_type = type;
	}

	public Type type {
		get { return _type; }
	}

	public bool isEnded {
		get { return _isEnded; }
	}

	public void End() {
		_isEnded = true;
	}
}

/// <summary>
/// A held input: pressed until released. timePress tells which of two held moves came last.
/// </summary>
internal class ZGDfiMotionPress : ZGDfiMotion {

	private bool _isPressed;
	private float _timePress;

	public ZGDfiMotionPress(Type type) : base(type) {
	}

	public bool isPressed {
		get { return _isPressed; }
	}

	public float timePress {
		get { return _timePress; }
	}

	public void Press() {
		_isPressed = true;
		_timePress = Time.time;
	}

	public void Release() {
		_isPressed = false;
	}
}

/// <summary>
/// A one-off input. Each click is a new object, so readers tell clicks apart by reference; the
/// producer ends it on its next update.
/// </summary>
internal class ZGDfiMotionClick : ZGDfiMotion {

	public ZGDfiMotionClick(Type type) : base(type) {
	}
}
