/// <summary>
/// Bank management kinds: None, Coin and Premium, valued 0 to 2.
/// </summary>
internal enum ZGDfiMenuBankManageType : int
{
 None,
 Coin,
 Premium
}
