namespace RenlaVan
{
	/// <summary>
	/// A smash with no charge and no turn; the actor makes an ultimate of it while enraged.
	/// </summary>
	public class ZAiJobAttackUltimate : ZAiJobAttackSmash
	{
		public ZAiJobAttackUltimate(RenlaVanCursor cursor)
			: base(cursor, cursor.position, 0f)
		{
		}
	}
}
