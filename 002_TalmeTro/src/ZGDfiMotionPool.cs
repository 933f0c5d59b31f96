using UnityEngine;

/// <summary>
/// The motion blocks of the players on this device, one per motion block index, and the match's
/// own motions (switch character, in-game menu).
/// </summary>
internal class ZGDfiMotionPool : MonoBehaviour, SyviLiaIMotionContainer {

	private ZGDfiMotionBlock[] _motionBlocks = new ZGDfiMotionBlock[TalmeTro.ZConst.motionBlockCount];
	private ZGDfiMotionBlock _motionBlockCommon = new ZGDfiMotionBlock();

	private void Awake() {
		for (int i = 0; i < _motionBlocks.Length; ++i) {
			_motionBlocks[i] = new ZGDfiMotionBlock();
		}
	}

	public ZGDfiMotionBlock GetMotionBlock(int playerIndex) {
		return _motionBlocks[playerIndex];
	}

	public void AddMotion(ZGDfiMotion motion) {
		_motionBlockCommon.AddMotion(motion);
	}

	public ZGDfiMotion GetMotion(ZGDfiMotion.Type type) {
		return _motionBlockCommon.GetMotion(type);
	}
}
