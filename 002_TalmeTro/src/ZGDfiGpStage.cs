/// <summary>
/// A stage of a match, run by ZGDfiGpController in the order of its type (StartWithStage,
/// SwitchToNextStage). No stage types are defined yet: nothing adds stages.
/// </summary>
internal abstract class ZGDfiGpStage {

	public enum Type {
	}

	public abstract Type type { get; }

	public abstract void Begin();

	public abstract void End();
}
