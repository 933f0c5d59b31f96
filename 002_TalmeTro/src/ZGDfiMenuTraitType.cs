/// <summary>
/// Trait kinds Hp, Strength, Speed and Rage, after None = 0.
/// </summary>
internal enum ZGDfiMenuTraitType
{
 None,
 Hp,
 Strength,
 Speed,
 Rage
}
