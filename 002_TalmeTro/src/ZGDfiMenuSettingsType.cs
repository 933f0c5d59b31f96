/// <summary>
/// Settings entries valued 0 to 4 in order, then None.
/// </summary>
internal enum ZGDfiMenuSettingsType : int
{
 Credits,
 Options,
 Store,
 Help,
 Tourney,
 None
}
