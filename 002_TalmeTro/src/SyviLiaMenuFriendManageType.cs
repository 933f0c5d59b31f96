/// <summary>
/// Lists the friend management kinds, with None at 0 and an explicit int base type.
/// </summary>
internal enum SyviLiaMenuFriendManageType : int
{
 None,
 FrightFight,
 Facebook,
 Request
}
