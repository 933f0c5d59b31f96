/*
 * Base MonoBehaviour for match-master modules, holding an owner, a priority and a begun flag.
 * Awake forwards to DoAwake, and Begin, End and Cancel update the flag and then call their
 * protected hook. Every subclass must write its own part of a game config in SetupGpConfig.
 */
using UnityEngine;
using NorroRel;

internal abstract class ZGDfiMatchMasterModule : MonoBehaviour
{
	[SerializeField]
	private ZGDfiMatchMaster _owner;

	[SerializeField]
	private ZGDfiMatchMasterModule.MatchMakerModulePriority _priority;

	[SerializeField]
	private bool _isBegun;

	public enum MatchMakerModulePriority
	{
		Default,
		Initializer
	}

	protected ZGDfiMatchMasterModule()
	{
	}

	protected virtual void Awake()
	{
		this.DoAwake();
	}

	public ZGDfiMatchMaster owner
	{
		get
		{
			return this._owner;
		}
		set
		{
			this._owner = value;
		}
	}

	public ZGDfiMatchMasterModule.MatchMakerModulePriority priority
	{
		get
		{
			return this._priority;
		}
		protected set
		{
			this._priority = value;
		}
	}

	public bool isBegun
	{
		get
		{
			return this._isBegun;
		}
		protected set
		{
			this._isBegun = value;
		}
	}

	public virtual void Begin()
	{
		// Set before DoBegin runs, so the hook already sees isBegun as true.
		this._isBegun = true;
		this.DoBegin();
	}

	public void End()
	{
		this._isBegun = false;
		this.DoEnd();
	}

	public void Cancel()
	{
		this._isBegun = false;
		this.DoCancel();
	}

	public abstract void SetupGpConfig(ZGpConfig gpConfig);

	protected virtual void DoAwake()
	{
	}

	protected virtual void DoBegin()
	{
	}

	protected virtual void DoEnd()
	{
	}

	protected virtual void DoCancel()
	{
	}
}
