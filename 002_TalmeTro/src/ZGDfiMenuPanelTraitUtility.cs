/*
 * Reads a character's grade in one trait from the current profile's trait data, giving 0 when that
 * data has no entry for the trait.
 */
using UnityEngine;
using FF.Utility;

static class ZGDfiMenuPanelTraitUtility
{
	public static int GetTraitGrade(ZGDfiMenuCharacterType characterType, ZGDfiMenuTraitType traitType)
	{
		var gpCharacterType = characterType.ToGpCharacterType();
		var gpTraitType = traitType.ToGpTraitType();
		
		var dataTrait = ZGDfiProfileManager.sharedInstance.curProfile.GetOrSetupTraitData(gpCharacterType);
		
		var traitTypeId = ZEnumUtility.ToEnumId(gpTraitType);
		
		var traitGrade = 0;
		if (dataTrait.HasKey(traitTypeId))
		{
			traitGrade = dataTrait.GetValue<int>(traitTypeId);
		}
		
		return traitGrade;
	}
}
