/*
 * Fixed bidirectional map from boost button to double-XP type: the day button maps to DoubleXp0,
 * the week button to DoubleXp1, and the month button to DoubleXp2.
 */
using System.Collections.Generic;
using JalriNor.Collections;

internal static class ZGDfiMenuXpBoostBtnExtensions {
	private static readonly JalriNor.Collections.ZBiDictionary<ZGDfiMenuXpBoostBtn.BtnType, ZGDfiDoubleXpType> _dictionary = new ZBiDictionary<ZGDfiMenuXpBoostBtn.BtnType, ZGDfiDoubleXpType> {
		new KeyValuePair<ZGDfiMenuXpBoostBtn.BtnType, ZGDfiDoubleXpType>(ZGDfiMenuXpBoostBtn.BtnType.DoubleXpDay, ZGDfiDoubleXpType.DoubleXp0),
		new KeyValuePair<ZGDfiMenuXpBoostBtn.BtnType, ZGDfiDoubleXpType>(ZGDfiMenuXpBoostBtn.BtnType.DoubleXpWeek, ZGDfiDoubleXpType.DoubleXp1),
		new KeyValuePair<ZGDfiMenuXpBoostBtn.BtnType, ZGDfiDoubleXpType>(ZGDfiMenuXpBoostBtn.BtnType.DoubleXpMonth, ZGDfiDoubleXpType.DoubleXp2)
	};

	/// <summary>
	/// All three declared button values are in the map, so each of them resolves.
	/// </summary>
	public static ZGDfiDoubleXpType ToDoubleXpType(ZGDfiMenuXpBoostBtn.BtnType btnType) {
		return _dictionary[btnType];
	}
}
