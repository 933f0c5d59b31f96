/// <summary>
/// Promotion kinds; None (0) means no promotion is running.
/// </summary>
internal enum ZGDfiPromotionNum : int
{
 None,
 PremiumX2,
 PremiumX3,
 PremiumX4,
 Character,
 DoubleXpMonth
}
