/*
 * Maps each upgrade type to its localization string id through a bidirectional dictionary. None
 * maps to an empty string.
 */
using JalriNor.Collections;
using JalriNor.DotNet;

static class ZGDfiMenuUpgradeTypeTypeAux
{
    static readonly ZBiDictionary<ZGDfiMenuUpgradeType, string> _typeToStringId = new ZBiDictionary<ZGDfiMenuUpgradeType, string>()
    {
        {ZGDfiMenuUpgradeType.None, string.Empty},
        {ZGDfiMenuUpgradeType.Skill, "menu_upgrade_skills"},
        {ZGDfiMenuUpgradeType.Trait, "menu_upgrade_traits"},
        {ZGDfiMenuUpgradeType.Gear, "menu_upgrade_gear"},
    };

    public static string ToStringId(this ZGDfiMenuUpgradeType upgradeType)
    {
        string id = _typeToStringId[upgradeType];
        return id;
    }
}
