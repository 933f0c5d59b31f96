using UnityEngine;

/// <summary>
/// Turns the pressed state of one control (key, button, gesture, gamepad input), given every frame
/// through Update, into motions of one type in a motion container.
/// </summary>
internal abstract class ZGDfiMotionProducer {

	public enum ProducerType {
		Press,
		ClickOnDown,
		ClickOnUp,
		ClickOnDownDouble,
		ClickOnPressShort,
		ClickOnPressLong
	}

	/// <summary>
	/// What to produce, for controls that create their producer themselves.
	/// </summary>
	public class Def {
		public ProducerType producerType;
		public SyviLiaIMotionContainer container;
		public ZGDfiMotion.Type motionType;

		public Def(ProducerType producerType, SyviLiaIMotionContainer container, ZGDfiMotion.Type motionType) {
			this.producerType = producerType;
			this.container = container;
			this.motionType = motionType;
		}
	}

	private SyviLiaIMotionContainer _container;
	private ZGDfiMotion.Type _motionType;

	protected ZGDfiMotionProducer(SyviLiaIMotionContainer container, ZGDfiMotion.Type motionType) {
		_container = container;
		_motionType = motionType;
	}

	public static ZGDfiMotionProducer Create(Def def) {
		return Create(def.producerType, def.container, def.motionType);
	}

	public static ZGDfiMotionProducer Create(ProducerType producerType, SyviLiaIMotionContainer container, ZGDfiMotion.Type motionType) {
		ZGDfiMotionProducer producer;
		if (producerType == ProducerType.Press) {
			producer = new ZGDfiMotionProducerPress(container, motionType);
		} else {
			producer = new ZGDfiMotionProducerClick(producerType, container, motionType);
		}
		return producer;
	}

	public ZGDfiMotion.Type motionType {
		get { return _motionType; }
	}

	public int playerId { get; set; }

	protected SyviLiaIMotionContainer container {
		get { return _container; }
	}

	public abstract void Update(bool isPressed);

	/// <summary>
	/// Ends the motion in progress, e.g. when the control is locked.
	/// </summary>
	public abstract void TryEndMotion();
}

/// <summary>
/// One press motion per hold: pressed when the control goes down, released and ended when it
/// goes up.
/// </summary>
internal class ZGDfiMotionProducerPress : ZGDfiMotionProducer {

	private ZGDfiMotionPress _motion;

	public ZGDfiMotionProducerPress(SyviLiaIMotionContainer container, ZGDfiMotion.Type motionType) : base(container, motionType) {
	}

	public override void Update(bool isPressed) {
		if (isPressed && _motion == null) {
			_motion = new ZGDfiMotionPress(motionType);
			_motion.Press();
			container.AddMotion(_motion);
		} else if (!isPressed) {
			TryEndMotion();
		}
	}

	public override void TryEndMotion() {
		if (_motion != null) {
			_motion.Release();
			_motion.End();
			_motion = null;
		}
	}
}

/// <summary>
/// One click motion per detected click, ended on the next update: on going down, on going up, on
/// a second down within the double-click interval, on going up within the tap duration, or once a
/// hold lasts longer than the tap duration.
/// </summary>
internal class ZGDfiMotionProducerClick : ZGDfiMotionProducer {

	private const float _doubleClickInterval = 0.3f;

	private ProducerType _producerType;
	private ZGDfiMotionClick _motion;
	private bool _wasPressed;
	private bool _isLongClicked;
	private float _timeDown = float.NegativeInfinity;
	private float _timeDownPrev = float.NegativeInfinity;

	public ZGDfiMotionProducerClick(ProducerType producerType, SyviLiaIMotionContainer container, ZGDfiMotion.Type motionType) : base(container, motionType) {
		_producerType = producerType;
	}

	public override void Update(bool isPressed) {
		TryEndMotion();

		var isDown = isPressed && !_wasPressed;
		var isUp = !isPressed && _wasPressed;
		_wasPressed = isPressed;

		if (isDown) {
			_timeDownPrev = _timeDown;
			_timeDown = Time.time;
			_isLongClicked = false;
		}

		var holdDuration = Time.time - _timeDown;
		var isClick = false;
		switch (_producerType) {
		case ProducerType.ClickOnDown:
			isClick = isDown;
			break;
		case ProducerType.ClickOnUp:
			isClick = isUp;
			break;
		case ProducerType.ClickOnDownDouble:
			isClick = isDown && (_timeDown - _timeDownPrev <= _doubleClickInterval);
			break;
		case ProducerType.ClickOnPressShort:
			isClick = isUp && holdDuration <= TalmeTro.ZConst.orderTapMaxDuration;
			break;
		case ProducerType.ClickOnPressLong:
			isClick = isPressed && !_isLongClicked && holdDuration > TalmeTro.ZConst.orderTapMaxDuration;
			_isLongClicked |= isClick;
			break;
		}

		if (isClick) {
			_motion = new ZGDfiMotionClick(motionType);
			container.AddMotion(_motion);
		}
	}

	public override void TryEndMotion() {
		if (_motion != null) {
			_motion.End();
			_motion = null;
		}
	}
}
