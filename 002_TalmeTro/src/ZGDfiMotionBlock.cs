using System.Collections.Generic;

/// <summary>
/// The motions of one player (or of the match, in the pool itself): the latest motion of each
/// type.
/// </summary>
internal class ZGDfiMotionBlock : SyviLiaIMotionContainer {

	private IDictionary<ZGDfiMotion.Type, ZGDfiMotion> _motions = new Dictionary<ZGDfiMotion.Type, ZGDfiMotion>();

	public void AddMotion(ZGDfiMotion motion) {
		_motions[motion.type] = motion;
	}

	/// <summary>
	/// Null if no motion of the type was added yet; the motion may be ended.
	/// </summary>
	public ZGDfiMotion GetMotion(ZGDfiMotion.Type type) {
		ZGDfiMotion motion;
		_motions.TryGetValue(type, out motion);
		return motion;
	}
}
