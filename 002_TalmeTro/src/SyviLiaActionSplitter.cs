/// <summary>
/// Runs its first child action when the condition holds, otherwise its second, and ends when that
/// one ends.
/// </summary>
public abstract class SyviLiaActionSplitter : SyviLiaActionContainer
{
	protected abstract bool CheckCondition();

	protected override void DoBegin()
	{
		RunAction(actions[CheckCondition() ? 0 : 1]);
	}

	protected override void OnActionDone(ZGDfiAction action)
	{
		End();
	}
}
