/*
 * Adds debug-menu control over bonus portals. DoSetup loads one ZGDfiImpact prefab for each bonus
 * id under the bonuses data key, then registers five portal submenus, each with a Generate button
 * and a Force radio group over those ids. Every callback gets the portal's zero-based slot as its
 * context and resolves it to a bonus module through TryFindDmBonusLocal. The id array and the
 * prefab dictionary let the radio group convert between a selected index and a module's
 * forceBonus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalriNor.Global.Dhud;
using JalriNorGlob = JalriNor.Global;
using UnityEngine;

class ZGDfiDhudModuleBonus : ZDhudModule {
    // Private members
    private Dictionary<string, ZGDfiImpact> _dictBonusPrefabs = new Dictionary<string, ZGDfiImpact>();
    /// <summary>
    /// Bonus ids in the data's key order. A position in this array is the index the Force radio
    /// group shows and sets.
    /// </summary>
    private string[] _bonusIds;

    // Public methods
    protected override void DoSetup() {
        _bonusIds = JalriNorGlob.ZDataUtility.GetData(TalmeTro.ZDataKey.dataBonuses).allKeys.ToArray();
        foreach (var bonusId in _bonusIds) {
            var bonusPrefabPath = JalriNor.Global.ZDataUtility.GetValue<string>(
                TalmeTro.ZDataKey.dataBonuses,
                bonusId,
                TalmeTro.ZDataKey.bonusPrefab
                );
            var bonusPrefabGO = (GameObject)Resources.Load(bonusPrefabPath);
            var bonusPrefab = bonusPrefabGO.GetComponent<ZGDfiImpact>();
            _dictBonusPrefabs[bonusId] = bonusPrefab;
        }

        for (int i = 0; i < 5; i++) {
            var menuName = "Bonus/Portal " + (i+1).ToString();
            menuBuilder.AddMenu(menuName);
            // Copies the loop variable so each unlock lambda keeps its own slot. Portal 3's
            // submenu stays locked until a bonus module is found at index 2.
            var ii = i;
            menuBuilder.AddUnlockCondition(menuName, () => {
                var driver = TryFindDmBonusLocal(ii);
                return driver != null;
            });
            menuBuilder.AddButton(menuName + "/Generate", i, GenerateBonus);
            menuBuilder.AddRadioGroup(menuName + "/Force", i, _bonusIds, allowNone: true, funcCheck: GetForceGenerateBonusIndex, funcUpdate: SetForceGenerateBonusIndex);
        }

        menuBuilder.AddUnlockCondition("Bonus", () => {
            return ZGDfiGpController.isExist;
        });
    }

    // Private methods
    private int GetForceGenerateBonusIndex(object context) {
        var index = -1;
		var driver = TryFindDmBonusLocal((int)context);
        // Reverse lookup by reference against forceBonus. With no match, Key is null and the
        // result stays -1, the radio group's "none".
        var forcedBonusId = _dictBonusPrefabs.FirstOrDefault(x => x.Value == driver.forceBonus).Key;
        if(forcedBonusId != null) {
            var shopIndex = Array.FindIndex(_bonusIds, x => x == forcedBonusId);
            if(shopIndex != -1) {
                index = shopIndex;
            }
        }
        return index;
    }

    private void SetForceGenerateBonusIndex(object context, int selectedIndex) {
		var driver = TryFindDmBonusLocal((int)context);
        // -1 is the "none" choice enabled by allowNone, and it clears the forced bonus.
        if(selectedIndex == -1) {
            driver.forceBonus = null;
        } else {
            var bonusId = _bonusIds[selectedIndex];
            driver.forceBonus = _dictBonusPrefabs[bonusId];
        }
    }

    private void GenerateBonus(object context) {
		var driver = TryFindDmBonusLocal((int)context);
        driver.ForceGenerateBonus();
    }

    /// <summary>
    /// Slots follow the order of FindObjectsOfType's result. An index past its end, a portal
    /// without a driver, or a driver with neither module gives null. The local module is tried
    /// before the master one.
    /// </summary>
    private ZGDfiDmBonusLocal TryFindDmBonusLocal(int index) {
        ZGDfiDmBonusLocal dmBonusLocal = null;
        var bonusPortals = UnityEngine.Object.FindObjectsOfType(typeof(ZGDfiBonusPortal));
        if(index < bonusPortals.Length) {
            var bonusPortal = (ZGDfiBonusPortal)bonusPortals[index];
            var driver = bonusPortal.GetComponent<ZGDfiDriver>();
            if(driver != null) {
                dmBonusLocal = dmBonusLocal ?? driver.TryGetModule<ZGDfiDmBonusLocal>();
                dmBonusLocal = dmBonusLocal ?? driver.TryGetModule<ZGDfiDmBonusMaster>();
            }
        }
        return dmBonusLocal;
    }
}
