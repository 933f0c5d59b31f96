/// <summary>
/// Whether play is Online or Local, or None when unset.
/// </summary>
internal enum ZGDfiMenuMediumType
{
 Online,
 Local,
 None
}
