using UnityEngine;
using JalriNor;
using JalriNor.Skeleton;
using JalriNor.Model;

/// <summary>
/// 플레이어 액터 캐릭터를 제어하는 명령(오더)에 관해 다루는 클래스.
/// </summary>
public class ZGDfiOrder {
	private Type _type;
	public State _state;
	private bool _isJustHappened;
	private bool _wasUsed;
	
	/// <summary>
	/// 생성 시각.
	/// </summary>
	private float _timeStart;
	
	/// <summary>
	/// 상태 변경 시각.
	/// </summary>
	private float _timeStateChange;
	private float _restTimeToLive;
	private Context _context;
	
	public ZGDfiOrder(Type type, Context context) {
		_type = type;
		// A new order starts Waiting and flagged as just happened, with both timestamps set to
		// Time.time.
		_state = State.Waiting;
		_isJustHappened = true;
		_wasUsed = false;
		_timeStart = Time.time;
		_timeStateChange = Time.time;
		_context = context;
	}
	
	/// <summary>
	/// 오더의 문자열 표현.
	/// </summary>
	/// <returns></returns>
	public override string ToString() {
		return string.Format("ZGDfiOrder (type={0}, state={1}, wasUsed={2} restTimeToLive={3}, context={4})",
			_type, _state, _wasUsed, _restTimeToLive, _context);
	}
	
	/// <summary>
	/// 오더 타입.
	/// </summary>
	public Type type {
		get { return _type; }
	}
	
	/// <summary>
	/// 오더 상태.
	/// </summary> 
	public State state {
		get { return _state; }
		set { _state = value;  }
	}
	
	/// <summary>
	/// 상태 체크.
	/// </summary>
	public bool isWaiting {
		get { return _state == State.Waiting; }
	}
	
	/// <summary>
	/// 상태 체크. 
	/// </summary>
	public bool isUsed {
		get { return _state == State.Used; }
	}
	
	/// <summary>
	/// 취소 상태인지 체크.
	/// </summary>
	public bool isCancelled {
		get { return _state == State.Cancelled; }
	}
	
	/// <summary>
	/// 종료 상태인지 체크.
	/// </summary>
	public bool isEnded {
		get { return _state == State.Ended; }
	}
	
	/// <summary>
	/// 방금 발생한 오더인지의 여부.
	/// </summary>
	public bool isJustHappened {
		get { return _isJustHappened; }
		set { _isJustHappened = value;  }
	}
	
	/// <summary>
	/// 사용된 적이 있는지의 여부.
	/// </summary>
	public bool wasUsed {
		get { return _wasUsed; }
	}
	
	/// <summary>
	/// 오더 시작 시각. 
	/// </summary>
	public float timeStart {
		get { return _timeStart; }
		set { _timeStart = value; }
	}
	
	/// <summary>
	/// 상태 체인지 타임.
	/// </summary>
	public float timeStateChange {
		get { return _timeStateChange; }
		set { _timeStateChange = value; }
	}
	
	/// <summary>
	/// 남은 유지 시간.
	/// </summary>
	public float restTimeToLive {
		get { return _restTimeToLive; }
		set { _restTimeToLive = value; }
	}
	
	/// <summary>
	/// 오더 콘텍스트.
	/// </summary>
	public Context context {
		get { return _context; }
		set { _context = value; }
	}
	
	/// <summary>
	/// These accessors return null when the context is of another type or null, rather than
	/// throwing.
	/// </summary>
	public ContextMove contextAsMove {
		get {
			return DoContextCast<ContextMove>();
		}
	}
	
	public ContextDash contextAsDash {
		get {
			return DoContextCast<ContextDash>();
		}
	}
	
	public ContextHit contextAsHit {
		get {
			return DoContextCast<ContextHit>();
		}
	}
	
	public ContextAction contextAsAction {
		get {
			return DoContextCast<ContextAction>();
		}
	}

	public ContextPvd contextAsPvd {
		get {
			return DoContextCast<ContextPvd>();
		}
	}
	
	public ContextDie contextAsDie {
		get {
			return DoContextCast<ContextDie>();
		}
	}
	
	/// <summary>
	/// 대기 상태이면 true.
	/// </summary>
	public bool couldBeUsed {
		// Only a waiting order can be used, so TryUse does nothing in any other state.
		get { return _state == State.Waiting; }
	}
	
	/// <summary>
	/// 취소나 종료 상태가 아니면 true.
	/// </summary>
	public bool couldBeCancelled {
		// A cancelled or ended order cannot be cancelled. An ended order cannot be ended again.
		get { return _state != State.Cancelled && _state != State.Ended; }
	}
	
	/// <summary>
	/// 종료 상태가 아니면 true.
	/// </summary>
	public bool couldBeEnded {
		get { return _state != State.Ended; }
	}
	
	/// <summary>
	/// 사용 상태로 전환.
	/// </summary>
	public void Use() {
		// wasUsed stays true after a later cancel or end, whereas isUsed reflects only the current
		// state.
		_state = State.Used;
		_wasUsed = true;
	}
	
	/// <summary>
	/// 대기 상태일 경우 사용 상태로 전환.
	/// </summary>
	public void TryUse() {
		if (couldBeUsed) {
			Use();
		}
	}
	
	/// <summary>
	/// 취소 상태로 전환.
	/// </summary>
	public void Cancel() {
		// Cancel and End set the state unconditionally. The Try variants honour the could checks.
		_state = State.Cancelled;
	}
	
	/// <summary>
	/// 취소할 수 있는 상태이면 취소 상태로 전환.
	/// </summary>
	public void TryCancel() {
		if (couldBeCancelled) {
			Cancel();
		}
	}
	
	/// <summary>
	/// 종료 상태로 전환.
	/// </summary>
	public void End() {
		_state = State.Ended;
	}
	
	/// <summary>
	/// 종료 상태가 아닐 경우 종료 상태로 전환.
	/// </summary>
	public void TryEnd() {
		if (couldBeEnded) {
			End();
		}
	}
	
	/// <summary>
	/// 콘텍스트의 캐스트.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <returns></returns>
	private T DoContextCast<T>() where T : class {
		T contextCasted = null;
		contextCasted = _context as T;
		return contextCasted;
	}
	
	#region "오더 타입"
	
	/// <summary>
	/// 오더 타입.
	/// </summary>
	public enum Type {
		/// <summary>
		/// 이동.
		/// </summary>
		Move,
		
		/// <summary>
		/// 대쉬.
		/// </summary>
		Dash,
		
		/// <summary>
		/// 도약/올라감
		/// </summary>
		JumpUp,
		
		/// <summary>
		/// 추락.
		/// </summary>
		JumpDown,
		
		/// <summary>
		/// 공격 대기.
		/// </summary>
		AttackPrep,
		
		/// <summary>
		/// 강공격.
		/// </summary>
		AttackSmash,
		
		/// <summary>
		/// 기본 공격.
		/// </summary>
		AttackSimple,
		
		/// <summary>
		/// 피격.
		/// </summary>
		Hit,
		
		/// <summary>
		/// 방어.
		/// </summary>
		Shield,
		
		/// <summary>
		/// 기타 행동.
		/// </summary>
		Action,
		
		/// <summary>
		/// 부활.
		/// </summary>
		Pvd,
		
		/// <summary>
		/// 사망.
		/// </summary>
		Die,
	}
	#endregion

	#region "오더 문맥 클래스"
	
	/// <summary>
	/// 오더 문맥의 추상 기반 클래스.
	/// </summary>
	public abstract class Context {
	}
	
	/// <summary>
	/// 이동 오더의 문맥 클래스.
	/// </summary>
	public class ContextMove : Context {
		public ZDirHoriz dirHoriz;
		
		public ContextMove(ZDirHoriz dirHoriz) {
			this.dirHoriz = dirHoriz;
		}
	}
	
	/// <summary>
	/// 대쉬 오더의 문맥 클래스.
	/// </summary>
	public class ContextDash : Context {
		public ZDirHoriz dirHoriz;
		
		public ContextDash(ZDirHoriz dirHoriz) {
			this.dirHoriz = dirHoriz;
		}
	}
	
	/// <summary>
	/// 피격 오더의 문맥 클래스.
	/// </summary>
	public class ContextHit : Context {
		public bool isFlip;
		public float hitVelocity; 
		public float hitAngle; 
		public float takeHitDuration;
		public ZGDfiActor ownerActor;
		public ZDirHoriz hitDirection;
		public ZGDfiImpactHit.Type hitType;
		public ZGDfiImpactHit.PowerType powerType;
		public float damage;
		public float dRage;
		public ContextHit() {
		}
		
		public ContextHit(ZGDfiImpactHit impactHit) {
			isFlip = impactHit.isFlip;
			hitVelocity = impactHit.hitVelocity;
			hitAngle = impactHit.hitAngle;
			takeHitDuration = impactHit.takeHitDuration;
			ownerActor = impactHit.ownerActor;
			hitDirection = impactHit.hitDirection; 
			hitType = impactHit.type;
			powerType = impactHit.powerType;
			damage = impactHit.damage;
			dRage = impactHit.rageCountDefender;
		}
	}

	/// <summary>
	/// 행동 오더의 문맥 클래스.
	/// </summary>
	public class ContextAction : Context {
		public string actionName;
		public ZGDfiActorStrategyMaster.ModeType modeType;
		
		public ContextAction() {
		}
	}
	
	/// <summary>
	/// 부활 오더의 문맥 클래스.
	/// </summary>
	public class ContextPvd : Context {
		public Vector3 positionInWorld = Vector3.zero;
		public Vector3 velocity = Vector3.zero;
		/// <summary>
		/// Null means no revive position, and ZGDfiActor.positionInCamera then falls back to the
		/// transform position.
		/// </summary>
		public Vector3? positionRevice = null;
		public ZDirHoriz direction = ZDirHoriz.Left;
		public bool isLanded = false;
		public ZGDfiActorStrategyMaster.ModeType modeType;
		
		public ContextPvd() {
		}
	}
	
	/// <summary>
	/// 사망 오더의 문맥 클래스.
	/// </summary>
	public class ContextDie : Context {
		public ZGDfiActor killerActor = null;
		public bool isByDeadZone = false;
		
		public ContextDie() {
		}
		
		public ContextDie(ZGDfiActor killerActor, bool isByDeadZone) {
			this.killerActor = killerActor;
			this.isByDeadZone = isByDeadZone;
		} 
	}
	#endregion

	#region "오더 상태"
	
	/// <summary>
	/// 오더 상태.
	/// </summary>
	public enum State {
		/// <summary>
		/// Waiting is the state every order gets from its constructor.
		/// </summary>
		Waiting,
		Used,
		Cancelled,
		Ended
	}
	
	#endregion
}
