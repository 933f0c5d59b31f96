/// <summary>
/// Runs until shouldEnd becomes true (checked every frame); by default it never ends by itself.
/// </summary>
public class ZGDfiActionLoop : ZGDfiAction
{
	protected virtual bool shouldEnd
	{
		get { return false; }
	}

	protected override void DoUpdate()
	{
		if (shouldEnd)
		{
			End();
		}
	}
}
