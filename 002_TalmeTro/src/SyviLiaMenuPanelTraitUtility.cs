using UnityEngine;
using FF.Utility;

static class SyviLiaMenuPanelTraitUtility
{
	/// <summary>
	/// A trait with no stored entry counts as grade 0.
	/// </summary>
	public static int GetTraitGrade(SyviLiaMenuCharacterType characterType, SyviLiaMenuTraitType traitType)
	{
		var gpCharacterType = characterType.ToGpCharacterType();
		var gpTraitType = traitType.ToGpTraitType();
		
		var dataTrait = SyviLiaProfileManager.sharedInstance.curProfile.GetOrSetupTraitData(gpCharacterType);
		
		var traitTypeId = ZEnumUtility.ToEnumId(gpTraitType);
		
		var traitGrade = 0;
		if (dataTrait.HasKey(traitTypeId))
		{
			traitGrade = dataTrait.GetValue<int>(traitTypeId);
		}
		
		return traitGrade;
	}
}
