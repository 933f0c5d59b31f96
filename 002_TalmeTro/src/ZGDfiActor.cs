using System;
using System.Collections.Generic;
using UnityEngine;
using FF.Utility;
using JalriNor;
using JalriNor.Data;
using JalriNor.Model;
using JalriNor.Skeleton;

/// <summary>
/// 기본 액터에 관한 클래스.
/// </summary>
public class ZGDfiActor : MonoBehaviour, ZGDfiIStatKeeper {
	/// <summary>
	/// These keys must match the names in the ZGDfiAttFieldStat attributes below, because stat
	/// lookups go by these strings.
	/// </summary>
	public const string statKeyStrength = "Strength";
	public const string statKeyMaxHp = "MaxHp";
	/// <summary>
	/// 액터 타입으로, 네트워크에서 액터의 식별을 위한 수단이다. 
	/// </summary>
	public NorroRel.ZCharacterType type;
	
	/// <summary>
	/// 액터 타입의 아이디 스트링이다.
	/// </summary>
	[SerializeField]  // to assist Unity inspector
	private string _typeName;
	
	/// <summary>
	/// 강제 리스폰 지점이다.
	/// </summary>
	public ZGDfiRespawnPoint forceRespawn;
	
	/// <summary>
	/// 이 액터를 컨트롤하는 플레이어.
	/// </summary>
	private ZGDfiPlayer _player;
	
	/// <summary>
	/// 이 액터에 적용된 전략.
	/// </summary>
	private ZGDfiIActorStrategy _strategy;
	
	/// <summary>
	/// 유니티3D 저수준 충돌 엔진과 상호작용 하기 위한 캐릭터 컨트롤러.
	/// </summary>
	private CharacterController _characterController;
	
	/// <summary>
	/// 이 액터를 컨트롤하는 오더 풀.
	/// </summary>
	private ZGDfiOrderPool _orderPool;
	
	/// <summary>
	/// 애니메이션 상과 연계하여 특정 액션을 수행한다.
	/// </summary>
	private ZGDfiAspectAction _aspectAction;
	
	/// <summary>
	/// 이 액터의 총기 문제 담당 애스펙트.
	/// </summary>
	private ZGDfiActorAspectGun _aspectGun;
	
	/// <summary>
	/// 이 액터의 체력 수치 담당 애스펙트.
	/// </summary>
	private ZGDfiActorAspectHealth _aspectHealth;
	
	/// <summary>
	/// 이 액터의 분노 수치 담당 애스펙트.
	/// </summary>
	private ZGDfiActorAspectRage _aspectRage;
	
	/// <summary>
	/// 이 액터의 타격 및 피격 문제 담당 애스펙트.
	/// </summary>
	private ZGDfiActorAspectImpact _aspectImpact;
	
	/// <summary>
	/// 이 액터의 3D 월드 지형 충돌 판정에 어울리는 효과 담당 애스펙트.
	/// </summary>
	private ZGDfiActorAspectEnviron _aspectEnviron;
	
	/// <summary>
	/// 최대 체력.
	/// </summary>
	[ZGDfiAttFieldStat("MaxHp")]
	private ZSmartFloat _maxHp = new ZSmartFloat(100f);
	
	/// <summary>
	/// 수평 이동 속력.
	/// </summary>
	[ZGDfiAttFieldStat("Velocity")]
	private ZSmartFloat _velocityX = new ZSmartFloat(3.6f);
	
	/// <summary>
	/// 점프 속력.
	/// </summary>
	[ZGDfiAttFieldStat("JumpVelocity")]
	private ZSmartFloat _velocityY = new ZSmartFloat(0f);

	/// <summary>
	/// 체력 물약에 의해 변경된 체력 상승치 배수.
	/// </summary>
	[ZGDfiAttFieldStat("PotionMultiplier")]
	private ZSmartFloat _potionMultiplier = new ZSmartFloat(1f);
	
	/// <summary>
	/// 공격 시 분노 획득량 배수.
	/// </summary>
	[ZGDfiAttFieldStat("OffenceRageMultiplier")]
	private ZSmartFloat _offenceRageMultiplier = new ZSmartFloat(1f);
	
	/// <summary>
	/// 피격 시 분노 획득량 배수.
	/// </summary>
	[ZGDfiAttFieldStat("DefenceRageMultiplier")]
	private ZSmartFloat _defenceRageMultiplier = new ZSmartFloat(1f);
	
	/// <summary>
	/// 경험치 획득량 배수.
	/// </summary>
	[ZGDfiAttFieldStat("XpMultiplier")]
	private ZSmartFloat _xpMultiplier = new ZSmartFloat(1f);
	
	/// <summary>
	/// 공격력.
	/// </summary>
	[ZGDfiAttFieldStat("Strength")]
	private ZSmartFloat _strength = new ZSmartFloat(0f);
	
	/// <summary>
	/// 방어력.
	/// </summary>
	[ZGDfiAttFieldStat("Defence")]
	private ZSmartFloat _defence = new ZSmartFloat(0f);
	
	/// <summary>
	/// 대쉬 소모 비용.
	/// </summary>
	[ZGDfiAttFieldStat("DashCost")]
	private ZSmartFloat _dashCost = new ZSmartFloat(10f);
	
	/// <summary>
	/// 방어 개시 당 1초 간 소모 에너지.
	/// </summary>
	[ZGDfiAttFieldStat("BlockCostPs")]
	private ZSmartFloat _blockCostPs = new ZSmartFloat(20f);
	
	/// <summary>
	/// 폭노 지속 시간.
	/// </summary>
	[ZGDfiAttFieldStat("EnrageDuration")]
	private ZSmartFloat _enrageDuration = new ZSmartFloat(8f);
	
	/// <summary>
	/// 부활 딜레이.
	/// </summary>
	[ZGDfiAttFieldStat("RespawnDuration")]
	private ZSmartFloat _respawnDuration = new ZSmartFloat(4f);
	
	/// <summary>
	/// 특성 관문.
	/// </summary>
	[HideInInspector, SerializeField]
	private ZGDfiTraitConductor _traitConductor = new ZGDfiTraitConductor();
	
	/// <summary>
	/// 상태 마스크 스택.
	/// </summary>
	private System.Collections.Generic.Stack<StateMask> _stateMasks =
		new System.Collections.Generic.Stack<StateMask>();
	
	/// <summary>
	/// 스택 최상단의 상태 마스크.
	/// </summary>
	[SerializeField]  // to assist Unity inspector
	private StateMask _headStateMask = new StateMask();
	
	/// <summary>
	/// 이동 및 공격 가능 여부.
	/// </summary>
	public MovementMask movementMask = new MovementMask();
	
	/// <summary>
	/// 상태 타입 별 설정 횟수.
	/// </summary>
	private Dictionary<StatusType, int> _statusTypeToSetCount = new Dictionary<StatusType, int>();
	
	/// <summary>
	/// (실제적으로 사용되는 액터의 현재 이동 속력.)
	/// </summary>
	private Vector3 _realVelocity = Vector3.zero;
	
	/// <summary>
	/// 상태 타입이 처음 설정될 때 발행되는 이벤트.
	/// </summary>
	private Action<StatusType> _evenStatusSet = _ => { };
	
	/// <summary>
	/// 상태 타입의 설정이 모두 해제될 때 발행되는 이벤트.
	/// </summary>
	private Action<StatusType> _evenStatusUnset = _ => { };
	
	/// <summary>
	/// 데스 트리거에 진입했을 때 발행되는 이벤트.
	/// </summary>
	private Action _eventEnterDeathTrigger = delegate { };

	#region "외부에서 등록될 수 있는 이벤트"
	
	/// <summary>
	/// 상태 타입이 처음 설정될 때에 대한 외부 적용 이벤트.
	/// </summary>
	public event Action<StatusType> eventStatusSet {
		add { _evenStatusSet += value; }
		remove { _evenStatusSet -= value; }
	}
	
	/// <summary>
	/// 상태 타입의 설정이 모두 해제될 때에 대한 외부 적용 이벤트.
	/// </summary>
	public event Action<StatusType> eventStatusUnset {
		add { _evenStatusUnset += value; }
		remove { _evenStatusUnset -= value; }
	}
	
	/// <summary>
	/// 데스 트리거 진입에 대한 외부 적용 이벤트.
	/// </summary>
	public event Action eventEnterDeathTrigger {
		add { _eventEnterDeathTrigger += value; }
		remove { _eventEnterDeathTrigger -= value; }
	}
	
	#endregion
	
	#region "애니메이션 수정자 클래스" 
	
	/// <summary>
	/// 애니메이션 수정자.
	/// </summary>
	[System.Serializable]
	public class AnimationModifier
	{
		/// <summary>
		/// 이름.
		/// </summary>
		public string name = string.Empty;
		
		/// <summary>
		/// 길이.
		/// </summary>
		public float length = 1f;
	}
	
	#endregion
	
	#region "액터 상태를 관리하는 클래스"
	
	/// <summary>
	/// 상태 딱지.
	/// </summary>
	[System.Serializable]
	public class StateMask
	{
		public bool isGravityEnabled = true;
		public bool isBreakingEnabled = false;
		public bool isAlive = true;
		public bool isShielded = false;
		public bool isImmortal = false;
		public bool isTank = false;
		
		/// <summary>
		/// 이 마스크의 소유자.
		/// </summary>
		public object owner = null;
	}
	
	#endregion

	#region "이동 및 공격 가능 여부 관리 클래스"
	
	/// <summary>
	/// 캐릭터의 각 이동 및 공격 방식의 가능 여부를 관리하는 클래스.
	/// </summary>
	[System.Serializable]
	public class MovementMask 
	{
		public bool couldMove = true;
		public bool couldJumpUp = true;
		public bool couldJumpDown = true;
		public bool couldJumpDouble = true;
		public bool couldDash = true;
		public bool couldDashAttack = true;
		
		public bool couldAttackSimpleAir = true;
		public bool couldAttackSimpleLand = true;
		public bool couldAttackComboLand = true;
		public bool couldAttackSmashAir = true;
		public bool couldAttackSmashLand = true;
		public bool couldAttackUltimateAir = true;
		public bool couldAttackUltimateLand = true;
		
		public bool couldShield = true;
		
		/// <summary>
		/// 캐릭터가 체공 또는 지형 상황에서 공격 가능하면 true.
		/// </summary>
		public bool couldAttack {
			get { return couldAttackAir || couldAttackLand; }
		}
		
		/// <summary>
		/// 캐릭터가 체공 상황에서 공격 가능하면 true.
		/// </summary>
		public bool couldAttackAir {
			get {
				return couldAttackSimpleAir;
			}
		}
		
		/// <summary>
		/// 캐릭터가 지형에 적응된 상황에서 공격 가능하면 true.
		/// </summary>
		public bool couldAttackLand {
			get {
				return couldAttackSimpleLand;
			}
		}
	}
	#endregion

	#region "캐릭터 주변의 환경 타입" 

	/// <summary>
	/// 캐릭터 주변의 환경 타입 - 체공, 지형.
	/// </summary>
	public enum EnvironType {
		Land,
		Air
	}
	
	/// <summary>
	/// 바닥 타입.
	/// </summary>
	public enum FloorType {
		None,
		Platform,
		Ground
	}
	#endregion

	#region "캐릭터의 상태 타입"
	
	/// <summary>
	/// 캐릭터의 상태 타입.
	/// </summary>
	[System.Serializable]
	public enum StatusType {
		None,
		StrenghtUp,
		StrenghtDown,
		DefenceUp,
		DefenceDown,
		SpeedUp,
		SpeedDown,
		HealthUp,
		HealthDown,
		RageUp
	}
	
	/// <summary>
	/// 히트 게이지.
	/// </summary>
	public int comboHitCount = 3;
	
	#endregion

	/// <summary>
	/// 액터 타입의 이름을 얻어오고 캐릭터 상태 마스크를 스택에 Push하고 스테이터스 타입과 카운트를 딕셔너리 객체에 추가한다.
	/// 컴포넌트를 초기화한다.
	/// </summary>
	private void Awake() {
		_typeName = type.ToEnumId();
		// The actor's own mask sits at the bottom of the stack. Later pushes layer over it, and
		// headStateMask always mirrors the top.
		headStateMask.owner = this;
		_stateMasks.Push(headStateMask);

		// Every enum value, None included, gets a zero count up front. That way the indexer in
		// GetIsStatusSet, SetStatus and UnsetStatus never meets a missing key.
		foreach (StatusType sIt in System.Enum.GetValues(typeof(StatusType))) {
			_statusTypeToSetCount.Add(sIt, 0);
		}
		
		// References are cached here. The property getters fetch again through TryInitComponent
		// while a reference is still null, so access before Awake also works.
		TryInitComponent(ref _characterController);
		TryInitComponent(ref _orderPool);
		TryInitComponent(ref _aspectAction);
		TryInitComponent(ref _aspectGun);
		TryInitComponent(ref _aspectHealth);
		TryInitComponent(ref _aspectRage);
		TryInitComponent(ref _aspectImpact);
		TryInitComponent(ref _aspectAction);
		TryInitComponent(ref _aspectEnviron);
	}

	/// <summary>
	/// 게임 플레이 컨트롤러를 찾아서 액터를 등록한다.
	/// </summary>
	private void Start() 
	{
		// Registration happens in Start, after all Awake calls, so the controller receives an
		// actor whose components are already cached.
		ZGDfiGpController.Find().TryGetModule<ZGDfiGpModuleGpo>().actors.Register(this);
	}
	
	/// <summary>
	/// 게임 플레이 컨트롤러가 있으면 액터의 등록을 해제한다.
	/// </summary>
	private void OnDestroy() {
		// TryFind and the null check let teardown go on when no controller can be found.
		var gpController = ZGDfiGpController.TryFind();
		if (gpController != null) {
			gpController.TryGetModule<ZGDfiGpModuleGpo>().actors.Unregister(this);
		}
	}
	
	/// <summary>
	/// 감속을 적용하고 전략을 갱신한 후, 발판 속력을 더한 실제 속력으로 캐릭터를 이동시킨다.
	/// </summary>
	private void Update() 
	{
		#region 감속이 활성화되어 있으면 멈출 때 까지 x축의 속력을 점진적으로 감소시킨다.
		
		// Braking only changes x velocity. Y velocity is left to the strategy.
		if (headStateMask.isBreakingEnabled) {
			float cps = 0f;
			// On land the deceleration is proportional to speed plus a constant term in the
			// direction of motion. In the air it is proportional only. For example, with land
			// factor 2, acceleration 5 and velocity 4: cps = 4*2 + 5 = 13, and at deltaTime 0.02
			// velocity drops by 0.26 to 3.74.
			if (isLanded) {
				cps = _curVelocityX * TalmeTro.ZConst.actorBreakFactorLand +
					Mathf.Sign(_curVelocityX) * TalmeTro.ZConst.actorBreakAccelerationLand;
			} else {
				cps = _curVelocityX * TalmeTro.ZConst.actorBreakFactorAir;
			}
			float dv = cps * Time.deltaTime;
			// When the step would reach or pass zero, velocity snaps to 0 instead of changing
			// sign.
			if (Mathf.Abs(_curVelocityX) > Mathf.Abs(dv)) {
				_curVelocityX -= dv;
			} else {
				_curVelocityX = 0f;
			}
		}
		#endregion
		// The strategy runs after braking, so it sees the braked velocity and may overwrite it.
		if (_strategy != null) {
			_strategy.Update();
		}
		#region "z축 위치값을 0으로 고정한다."
		// Casting to Vector2 and back drops z, which keeps the actor on the 2D plane every frame.
		var position2 = (Vector2)this.transform.position;
		this.transform.position = position2;
		#endregion		
		#region "벡터값 업데이트"
		
		_realVelocity = new Vector3(_curVelocityX, _curVelocityY, 0f);
		// Platform velocity is added so an actor standing on a moving platform travels with it.
		if (aspectEnviron.curPlatform != null) {
			_realVelocity += transform.TransformDirection(
				aspectEnviron.curPlatform.curVelocity);
		}
		var dPosition = _realVelocity * Time.deltaTime;
		
		#endregion 
		
		#region "캐릭터 컨트롤러로 이동"
		
		// dPosition is in local space, and facing left is a 180 degree yaw. It is therefore turned
		// into world space before Move, so facing left with a positive x velocity moves the actor
		// toward world -x.
		_characterController.Move(transform.TransformDirection(dPosition));

		#endregion
	}

	/// <summary>
	/// 액터 타입의 아이디 스트링.
	/// </summary>
	public string typeName {
		get { return _typeName; }
	}
	
	/// <summary>
	/// 이 액터를 컨트롤하는 플레이어.
	/// </summary>
	public ZGDfiPlayer player {
		get { return _player; }
		set { _player = value; }
	}
	
	/// <summary>
	/// 이 액터에 적용된 전략. 설정 시 초기 모드를 활성화한다.
	/// </summary>
	public ZGDfiIActorStrategy strategy {
		get { return _strategy; }
		set {
			_strategy = value;
			// Assigning a strategy immediately activates its initial mode, so the value must not
			// be null.
			_strategy.ActivateInitialMode();
		}
	}
	
	/// <summary>
	/// 캐릭터 컨트롤러 객체.
	/// </summary>
	public CharacterController characterController {
		get {
			TryInitComponent(ref _characterController);
			return _characterController;
		}
	}
	
	/// <summary>
	/// 오더 풀.
	/// </summary>
	public ZGDfiOrderPool orderPool {
		get {
			TryInitComponent(ref _orderPool);
			return _orderPool;
		}
	}
	
	/// <summary>
	/// 액션 애스펙트.
	/// </summary>
	public ZGDfiAspectAction aspectAction {
		get {
			TryInitComponent(ref _aspectAction);
			return _aspectAction;
		}
	}
	
	/// <summary>
	/// 총기 애스펙트.
	/// </summary>
	public ZGDfiActorAspectGun aspectGun {
		get {
			TryInitComponent(ref _aspectGun);
			return _aspectGun;
		}
	}
	
	/// <summary>
	/// 체력 애스펙트.
	/// </summary>
	public ZGDfiActorAspectHealth aspectHealth {
		get {
			TryInitComponent(ref _aspectHealth);
			return _aspectHealth;
		}
	}
	
	/// <summary>
	/// 분노게이지.
	/// </summary>
	public ZGDfiActorAspectRage aspectRage {
		get {
			TryInitComponent(ref _aspectRage);
			return _aspectRage;
		}
	}
	
	/// <summary>
	/// 타격 애스펙트.
	/// </summary>
	public ZGDfiActorAspectImpact aspectImpact {
		get {
			TryInitComponent(ref _aspectImpact);
			return _aspectImpact;
		}
	}
	
	/// <summary>
	/// 환경 애스펙트.
	/// </summary>
	public ZGDfiActorAspectEnviron aspectEnviron {
		get {
			TryInitComponent(ref _aspectEnviron);
			return _aspectEnviron;
		}
	}
	
	#region "캐릭터의 기본 스탯"
	
	/// <summary>
	/// 캐릭터의 최대 체력.
	/// </summary>
	public float maxHp {
		get { return _maxHp.value; }
	}
	
	/// <summary>
	/// 캐릭터의 최대 이동 속력.
	/// </summary>
	public float velocity {
		get { return _velocityX.value; }
	}
	
	/// <summary>
	/// 캐릭터의 체력 물약 효과 배수.
	/// </summary>
	public float potionMultiplier {
		get { return _potionMultiplier.value; }
	}
	
	/// <summary>
	/// 공격 시 분노 획득량 배수.
	/// </summary>
	public float offenceRageMultiplier {
		get { return _offenceRageMultiplier.value; }
	}
	
	/// <summary>
	/// 피격 시 분노 획득량 배수.
	/// </summary>
	public float defenceRageMultiplier {
		get { return _defenceRageMultiplier.value; }
	}
	
	/// <summary>
	/// 경험치 배수.
	/// </summary>
	public float xpMultiplier {
		get { return _xpMultiplier.value; }
	}
	
	/// <summary>
	/// 공격력.
	/// </summary>
	public float strength {
		get { return _strength.value; }
	}
	
	/// <summary>
	/// 방어력.
	/// </summary>
	public float defence {
		get { return _defence.value; }
	}
	
	/// <summary>
	/// 대쉬 소모 비용.
	/// </summary>
	public float dashCost {
		get { return _dashCost.value; }
	}
	
	/// <summary>
	/// 방어 시 1초 당 소모 에너지.
	/// </summary>
	public float blockCostPs {
		get { return _blockCostPs.value; }
	}
	
	/// <summary>
	/// 폭노 지속 시간.
	/// </summary>
	public float enrageDuration {
		get { return _enrageDuration.value; }
	}
	
	/// <summary>
	/// 부활 딜레이.
	/// </summary>
	public float respawnDuration {
		get { return _respawnDuration.value; }
	}

	/// <summary>
	/// 특성 관문.
	/// </summary>
	public ZGDfiTraitConductor traitConductor {
		get { return _traitConductor; }
	}
	#endregion
	
	#region "바닥 질주 시 캐릭터의 이동 속력 제어"
	
	/// <summary>
	/// 캐릭터의 지형에서의 최대 이동 속력.
	/// </summary>
	public float landVelocity {
		get { return _velocityX.value; }
	}
	#endregion
	
	#region "공중 질주 시 캐릭터의 이동속력 제어"
	/// <summary>
	/// 캐릭터의 체공 중 전방 이동 속력.
	/// </summary>
	public float airForwardVelocity {
		get { return _velocityX.value; }
	}
	
	/// <summary>
	/// 캐릭터의 후방 체공 비행 시 이동속력.
	/// </summary>
	public float airBackwardVelocity {
		// Backward air movement uses half the horizontal speed, e.g. 3.6 gives 1.8.
		get { return _velocityX.value * 0.5f; }
	}
	#endregion
	
	#region "점프 시 캐릭터의 이동속력 제어"
	/// <summary>
	/// 캐릭터의 점프 시 체공 속력.
	/// </summary>
	public float jumpVelocity {
		get { return _velocityY.value; }
	}
	#endregion

	/// <summary>
	/// 이 액터를 컨트롤 하는 플레이어의 슬롯 인덱스 값.
	/// </summary>
	public int slotIndex {
		// Requires player to be assigned before use.
		get { return _player.slotIndex; }
	}

	/// <summary>
	/// 현재 적용 중인 상태 마스크.
	/// </summary>
	public StateMask headStateMask {
		get { return _headStateMask; }
	}
	
	/// <summary>
	/// 이 액터가 살아 있는지의 여부.
	/// </summary>
	public bool isAlive {
		get { return headStateMask.isAlive; }
	}
	
	/// <summary>
	/// 이 액터가 지형에 안착하고 있는지의 여부.
	/// </summary>
	public bool isLanded {
		get { return aspectEnviron.environType == EnvironType.Land; }
	}

	private float _curVelocityX;
	private float _curVelocityY;
	
	/// <summary>
	/// 캐릭터의 x축 이동속력
	/// </summary>
	public float curVelocityX {
		get { return _curVelocityX; }
		set { _curVelocityX = value; }
	}
	
	/// <summary>
	/// y축 이동속력
	/// </summary>
	public float curVelocityY {
		get { return _curVelocityY; }
		set { _curVelocityY = value; }
	}
	
	/// <summary>
	/// 캐릭터의 현재 방향
	/// </summary>
	public ZDirHoriz direction {
		get {
			// Any yaw not within 0.1 degrees of 0 or 180 is reported as Left.
			ZDirHoriz dir = ZDirHoriz.Left;
			if (ZMath.AboutEquals(transform.eulerAngles.y, 0f, 0.1f)) {
				dir = ZDirHoriz.Right;
			} else if (ZMath.AboutEquals(transform.eulerAngles.y, 180f, 0.1f)) {
				dir = ZDirHoriz.Left;
			}
			return dir;
		}
		set {
			// Only yaw is changed. The x and z rotations are kept.
			if (value == ZDirHoriz.Left) {
				transform.eulerAngles = new Vector3(transform.eulerAngles.x, 180f, transform.eulerAngles.z);
			} else if (value == ZDirHoriz.Right) {
				transform.eulerAngles = new Vector3(transform.eulerAngles.x, 0f, transform.eulerAngles.z);
			}
		}
	}
	
	/// <summary>
	/// 캐릭터 리바이브 위치
	/// </summary>
	public Vector3? revicePosition {
		get { return _revicePosition; }
		set { _revicePosition = value; }
	}
	
	/// <summary>
	/// 리바이브 위치가 설정되어 있으면 그 위치를, 아니면 캐릭터의 현재 위치를 반환한다.
	/// </summary>
	public Vector3 positionInCamera {
		get {
			var position = transform.position;
			if (_revicePosition != null) {
				position = _revicePosition.Value;
			}
			return position;
		}
	}
	
	/// <summary>
	/// 캐릭터 리바이브 위치
	/// </summary>
	private Vector3? _revicePosition;
	
	/// <summary>
	/// 상태 마스크 스택에서 Pop 한 후 스택 최상단의 마스크를 헤드 상태 마스크로 설정한다.
	/// </summary>
	/// <param name="owner"></param>
	/// <returns></returns>
	public StateMask StateMaskPop(object owner) {
		// Push and pop must be paired so the base mask stays at the bottom, since Peek throws on
		// an empty stack.
		var stateMask = _stateMasks.Pop();
		_headStateMask = _stateMasks.Peek();
		return stateMask;
	}
	
	/// <summary>
	/// 상태 마스크를 스택에 Push 한 후 스택 최상단의 마스크를 헤드 상태 마스크로 설정한다.
	/// </summary>
	/// <param name="mask"></param>
	public void StateMaskPush(StateMask mask) {
		_stateMasks.Push(mask);
		_headStateMask = _stateMasks.Peek();
	}
	
	/// <summary>
	/// 해당 상태 타입이 한 번 이상 설정되어 있으면 true을 그렇지 않으면 false을 반환한다.
	/// </summary>
	/// <param name="statusType"></param>
	/// <returns></returns>
	public bool GetIsStatusSet(StatusType statusType) {
		bool isStatusSet = _statusTypeToSetCount[statusType] > 0;
		return isStatusSet;
	}
	
	/// <summary>
	/// 해당 상태 타입의 설정 횟수를 1 증가시키고, 처음 설정된 경우 이벤트를 발행한다.
	/// </summary>
	/// <param name="statusType"></param>
	public void SetStatus(StatusType statusType) {
		// The count lets several sources apply the same status. The set event fires only on the
		// step from 0 to 1.
		++_statusTypeToSetCount[statusType];

		if (_statusTypeToSetCount[statusType] == 1) {
			_evenStatusSet(statusType);
		}
	}

	/// <summary>
	/// 해당 상태 타입의 설정 횟수를 1 감소시키고, 0이 된 경우 이벤트를 발행한다.
	/// </summary>
	/// <param name="statusType"></param>
	public void UnsetStatus(StatusType statusType) {
		--_statusTypeToSetCount[statusType];

		// The unset event fires only when the last setter is removed, on the step from 1 to 0.
		if (_statusTypeToSetCount[statusType] == 0) {
			_evenStatusUnset(statusType);
		}
	}
	
	/// <summary>
	/// 현재 설정되어 있는 상태 타입들을 열거한다.
	/// </summary>
	/// <returns></returns>
	public IEnumerable<StatusType> GetSetStatuses() {
		// Results come in enum declaration order.
		foreach (StatusType sIt in System.Enum.GetValues(typeof(StatusType))) {
			if (GetIsStatusSet(sIt)) {
				yield return sIt;
			}
		}
	}

	#region "컴포넌트 초기화 관리"
	
	/// <summary>
	/// 컴포넌트 변수가 비어 있으면 컴포넌트 변수를 초기화한다.
	/// </summary>
	/// <typeparam name="TComponent"></typeparam>
	/// <param name="componentVariable"></param>
	private void TryInitComponent<TComponent>(ref TComponent componentVariable) where TComponent : Component {
		// The cast to UnityEngine.Object makes Unity's overloaded null check apply, so destroyed
		// components are also fetched again.
		if ((UnityEngine.Object)componentVariable == null) {
			InitComponent(ref componentVariable);
		}
	}
	
	/// <summary>
	/// 게임 오브젝트의 컴포넌트로 컴포넌트 변수를 초기화시킨다.
	/// </summary>
	/// <typeparam name="TComponent"></typeparam>
	/// <param name="componentVariable"></param>
	private void InitComponent<TComponent>(ref TComponent componentVariable) where TComponent : Component {
		componentVariable = GetComponent<TComponent>();
	}
		
	#endregion
	
	/// <summary>
	/// 데스 트리거 진입 시 이벤트를 발행한다.
	/// </summary>
	private void OnEnterDeathTrigger() {
		_eventEnterDeathTrigger();
	}

	/// <summary>
	/// 스탯 키에 해당하는 스탯을 반환한다.
	/// </summary>
	/// <returns></returns>
	public ZSmartFloat GetStat(string statKey) {
		var smartFloat = TryGetStat(statKey);
		return smartFloat;
	}

	/// <summary>
	/// 스탯 키와 _statCache 필드를 ZGDfiCacheStat 클래스의 TryGetStat 함수에 넘겨주어 스탯을 반환함.
	/// </summary>
	/// <returns></returns>
	public ZSmartFloat TryGetStat(string statKey) {
		// The cache is passed by ref so ZGDfiCacheStat can create or fill it on first lookup.
		var smartFloat = ZGDfiCacheStat.TryGetStat(this, statKey, ref _statCache);
		return smartFloat;
	}
	
	/// <summary>
	/// 스탯 캐시.
	/// </summary>
	private Dictionary<string, ZSmartFloat> _statCache;
}
