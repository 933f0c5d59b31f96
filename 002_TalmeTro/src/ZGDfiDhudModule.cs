using UnityEngine;

/// <summary>
/// Base of the NGUI DHUD modules: components beside the DHUD controller, each adding its own items
/// in DoSetup when the controller starts.
/// </summary>
internal class ZGDfiDhudModule : MonoBehaviour
{
	private ZGDfiDhudController _dhudController;
	private ZGDfiGpController _gpController;

	protected ZGDfiDhudController dhudController
	{
		get { return _dhudController; }
	}

	/// <summary>
	/// Null outside gameplay.
	/// </summary>
	protected ZGDfiGpController gpController
	{
		get { return _gpController; }
	}

	public void Setup(ZGDfiDhudController dhudController, ZGDfiGpController gpController)
	{
		_dhudController = dhudController;
		_gpController = gpController;
		DoSetup();
	}

	protected virtual void DoSetup()
	{
	}
}
