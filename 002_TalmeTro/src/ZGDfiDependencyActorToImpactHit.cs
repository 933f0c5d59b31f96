using UnityEngine;
using JalriNor.Model;

/// <summary>
/// 액터가 임팩트 정보에 제공해야 하는 종속성.
/// </summary>
[RequireComponent(typeof(ZGDfiImpactHit))]
internal class ZGDfiDependencyActorToImpactHit : ZGDfiDependency 
{
	#region "종속성 필드"
	
	/// <summary>
	/// Start가 호출되었으면 true.
	/// </summary>
	private bool _isStarted;
	
	/// <summary>
	/// 스탯을 제공하는 액터.
	/// </summary>
	public ZGDfiActor actor;
	
	/// <summary>
	/// 스탯이 적용되는 타격 정보.
	/// </summary>
	public ZGDfiImpactHit hit;
	
	/// <summary>
	/// 액터 스탯이 타격 스탯에 반영되는 배수.
	/// </summary>
	public float factor;
	
	/// <summary>
	/// 액터의 스탯 수치.
	/// </summary>
	private ZSmartFloat _srcValue;
	
	/// <summary>
	/// 타격 대상의 스탯 수치.
	/// </summary>
	private ZSmartFloat _dstValue;
	
	/// <summary>
	/// 타격 스탯에 더해지는 수정치.
	/// </summary>
	private ZSmartFloatAdd _modifier;
	
	/// <summary>
	/// 액터의 스텟 Key 값. Strength.
	/// </summary>
	public string actorStatKey = ZGDfiActor.statKeyStrength;
	
	/// <summary>
	/// 타격 정보의 스텟 Key 값. Damage.
	/// </summary>
	public string hitStatKey = "Damage";
	
	#endregion

	#region "액터 스탯의 변화를 타격 스탯에 반영"
	
	/// <summary>
	/// 스탯을 얻어 수정치를 적용하고 액터 스탯의 변경 이벤트를 구독한다.
	/// </summary>
	private void Start() 
	{
		// Set first so that OnDestroy unsubscribes only after Start has run and the subscription
		// exists.
		_isStarted = true;
		
		// 액터의 스탯.
		_srcValue = actor.GetStat(actorStatKey);
		
		// 타격 정보의 스탯.
		_dstValue = hit.GetStat(hitStatKey);
		
		_modifier = new ZSmartFloatAdd(0f);
		ComputeAndAddModifier();
		_srcValue.eventValueChange += OnValueChange;
	}
	
	/// <summary>
	/// 시작되었던 경우 액터 스탯의 변경 이벤트 구독을 해제한다.
	/// </summary>
	private void OnDestroy() {
		if (_isStarted) {
			_srcValue.eventValueChange -= OnValueChange;
		}
	}
	
	/// <summary>
	/// 액터 스탯이 바뀌면 수정치를 제거한 후 다시 계산해서 적용한다.
	/// </summary>
	private void OnValueChange(ZISmartValue<float> smartValue, float prevValue) {
		// The old bonus is removed before recomputing so that bonuses never stack.
		_modifier.RemoveFromHolder();
		ComputeAndAddModifier();
	}
	
	/// <summary>
	/// 수정치를 계산해서 타격 스탯에 추가한다.
	/// </summary>
	private void ComputeAndAddModifier() {
		// The bonus scales with the hit's base value. For example, strength 0.5, factor 2 and base
		// damage 10 add +10 damage.
		var dPower = _srcValue.value * factor * _dstValue.baseValue;
		_modifier.factor = dPower;
		_dstValue.AddModifier(_modifier);
	}

	#endregion
}
