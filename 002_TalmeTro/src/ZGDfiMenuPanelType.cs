/// <summary>
/// Menu panel kinds with fixed values from Unknown = 0 to League = 13.
/// </summary>
internal enum ZGDfiMenuPanelType
{
 Unknown = 0,
 Info = 1,
 Help = 2,
 Skill = 3,
 Gear = 4,
 Trait = 5,
 FriendGame = 6,
 FriendFb = 7,
 FriendRequest = 8,
 Leader = 9,
 Ach = 10,
 BankCoin = 11,
 BankPremium = 12,
 League = 13
}
