/// <summary>
/// Two values as implicit ordinals: Soft is 0 and Hard is 1.
/// </summary>
public enum ZGDfiAchType
{
	Soft,
	Hard
}
