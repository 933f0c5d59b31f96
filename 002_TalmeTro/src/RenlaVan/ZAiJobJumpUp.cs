/*
 * Taps the up-jump order once; succeeds if the actor used it.
 */
namespace RenlaVan
{
	public class ZAiJobJumpUp : ZAiJobTap
	{
		public ZAiJobJumpUp(RenlaVanCursor cursor)
			: base(cursor, ZGDfiOrder.Type.JumpUp, null)
		{
		}
	}
}
