using UnityEngine;
using JalriNor.Model;

namespace RenlaVan
{
	public class ZAiJobDash : ZAiJobTap
	{
		public ZAiJobDash(RenlaVanCursor cursor, ZDirHoriz dirHoriz)
			: base(cursor, ZGDfiOrder.Type.Dash, new ZGDfiOrder.ContextDash(dirHoriz))
		{
		}

		/// <summary>
		/// Dashes toward the point as it is now.
		/// </summary>
		public ZAiJobDash(RenlaVanCursor cursor, Vector2 point)
			: this(cursor, point.x < cursor.position.x ? ZDirHoriz.Left : ZDirHoriz.Right)
		{
		}
	}
}
