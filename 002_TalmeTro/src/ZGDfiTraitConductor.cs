using System;
using System.Collections.Generic;
using System.Linq;
using JalriNor.Model;
using JalriNor.Data;

/// <summary>
/// 특성 값을 스탯에 연결하는 관리자.
/// </summary>
[Serializable]
public class ZGDfiTraitConductor {
	/// <summary>
	/// 스탯에 연결되었는지의 여부.
	/// </summary>
	private bool _isAttached;
	
	/// <summary>
	/// 특성 블록.
	/// </summary>
	[UnityEngine.SerializeField]  // to assist Unity inspector
	private ZSmartBlockFloat _block = new ZSmartBlockFloat();
	
	/// <summary>
	/// 특성에서 스탯으로의 종속성 목록.
	/// </summary>
	private List<ZSmartFloatDependency> _traitsToStats =
		new List<ZSmartFloatDependency>();

	/// <summary>
	/// 특성 블록.
	/// </summary>
	public ZSmartBlockFloat block {
		get { return _block; }
	}
	
	/// <summary>
	/// 스탯에 연결되었는지의 여부.
	/// </summary>
	public bool isAttached {
		get { return _isAttached; }
	}
	
	/// <summary>
	/// 각 특성을 종속성 섹션에 따라 스탯 보유자의 스탯에 연결한다.
	/// </summary>
	/// <param name="statKeeper"></param>
	/// <param name="dependencies"></param>
	public void AttachTo(ZGDfiIStatKeeper statKeeper, ZSection dependencies) {
		// The flag is set before the loop, so it reads true even if a lookup below throws.
		_isAttached = true;
		
		foreach (var sIt in block.entries) {
			var srcStatKey = sIt.key;
			var srcStat = sIt.factor; 
			// Each trait key needs a child section in dependencies. Its keys are stat names and
			// its values are modifier strings.
			var childSection = dependencies.GetValue<ZSection>(srcStatKey);
			var childSectionKeyCol = childSection.allKeys;
			foreach (var enKeyIt in childSectionKeyCol) {
				var srcModString = childSection.GetValue<string>(enKeyIt);
				var srcModKeyless = ZSmartFloat.TryCreateModifier(srcModString);
				
				// Only the parsed factor is kept, as a multiplier. The dependency combines it with
				// the trait value and applies it with the parsed modifier type.
				var dstMod = new ZSmartFloatMult(srcModKeyless.factor);
				var modType = srcModKeyless.modifierType;
				var dstStat = statKeeper.GetStat(enKeyIt);
				var dstTraitToStat = new ZSmartFloatDependency(srcStat, dstMod, modType);
				// Dependencies are kept in this list so they stay referenced for as long as the
				// conductor lives.
				_traitsToStats.Add(dstTraitToStat);
				dstTraitToStat.Attach(dstStat);
			}
		}
	}

	/// <summary>
	/// 섹션의 키와 값으로 특성 블록의 항목들을 구성한다.
	/// </summary>
	/// <param name="entries"></param>
	public void SetupEntries(ZSection entries) 
	{
		// Keys are copied into an array so that index i matches the i-th entry created by
		// RecreateEntries.
		var keyArray = (from key in entries.allKeys select key).ToArray();
			
		block.RecreateEntries(keyArray);
			
		for (int i = 0; i < keyArray.Length; i += 1) {
			var dataKey = keyArray[i];
			block.GetEntry(i).factor.baseValue = entries.GetValue<float>(dataKey);
		}
	}
}
