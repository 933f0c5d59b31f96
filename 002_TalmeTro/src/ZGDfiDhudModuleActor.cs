/*
 * Debug-menu module that exposes actor tuning values and test actions under the "Actor" path, and
 * that path is usable only while a ZGDfiGpController exists. DoSetup registers float and bool
 * editors that read and write this component's fields or the shared TalmeTro.ZConst values, plus
 * buttons that inject motions through the controller's control module. The smash button presses an
 * attack motion into motion block 0, and a coroutine releases and ends it after _smashDuration
 * seconds; _motionAttack holds the one pending press. The rage helpers act on the actor whose
 * driver's motion module uses block 0, and Update can top that actor's rage up every frame.
 */
using UnityEngine;
using System.Collections;
using System;
using JalriNor.Global.Dhud;
using JalriNor.Skeleton;

class ZGDfiDhudModuleActor : ZDhudModule
{
	/// <summary>
	/// Seconds between pressing and releasing the smash attack motion; the menu editor changes it,
	/// and each press reads it when its wait starts.
	/// </summary>
	float _smashDuration = 0.4f;
	/// <summary>
	/// The attack motion still waiting to be released, or null when none is pending.
	/// </summary>
	ZGDfiMotionPress _motionAttack;
	
	/// <summary>
	/// Rage added per second while keep-full is on; at 60 frames per second that is about 0.83 per
	/// frame.
	/// </summary>
	const float _rageFillRate = 50f;
	bool _shouldKeepRageFull = false;

	void Update()
	{
		var controller = ZGDfiGpController.TryFind();
		if (controller != null)
		{
			if (_shouldKeepRageFull)
			{
				var actor = TryFindCurActor();
				// Nothing is added while the actor is enraged.
				if (actor != null && !actor.aspectRage.isEnrage)
				{
					actor.aspectRage.AddRage(_rageFillRate * Time.deltaTime);
				}
			}
		}
	}

	protected override void DoSetup()
	{
		menuBuilder.AddEditFloat("Actor/Smash/Duration", null
			, (object xContext) => { return _smashDuration; }
			, (object xContext, float xValue) => { _smashDuration = xValue; }
			, 0f, 1f
		);
		
		menuBuilder.AddButton("Actor/Smash/Hit", null
		                      , new Action<object>(OnSmashPress));

		menuBuilder.AddButton("Actor/Fill rage", null
		                      , new Action<object>(OnFillRageClicked));

		menuBuilder.AddEditBool("Actor/Keep rage full", null
			, (object xContext) => { return _shouldKeepRageFull; }
			, (object xContext, bool xVal) => { _shouldKeepRageFull = xVal; }
		);

		// The trailing pair of values is computed once, when DoSetup runs, from the value at that
		// moment; a value of 10 there gives 0 and 11.
		menuBuilder.AddEditFloat("Actor/Rub velocity", null
			, (object xContext) => { return TalmeTro.ZConst.actorRubVelocityAbs; }
			, (object xContext, float xVal) => { TalmeTro.ZConst.actorRubVelocityAbs = xVal; }
			, 0f, TalmeTro.ZConst.actorRubVelocityAbs + 1f
		);
		
		menuBuilder.AddButton("Actor/Switch", null
			, new Action<object>(OnSwitchActorPress)
		);
		
		// Here the trailing pair is 0 and twice the value read at setup, so 10 gives 0 to 20 and a
		// value of 0 gives 0 to 0.
		menuBuilder.AddEditFloat("Actor/Brk acc l", null
			, (object xContext) => { return TalmeTro.ZConst.actorBreakAccelerationLand; }
			, (object xContext, float xVal) => { TalmeTro.ZConst.actorBreakAccelerationLand = xVal; }
			, 0f, TalmeTro.ZConst.actorBreakAccelerationLand * 2f
		);
		
		menuBuilder.AddEditFloat("Actor/Brk fct l", null
			, (object xContext) => { return TalmeTro.ZConst.actorBreakFactorLand; }
			, (object xContext, float xVal) => { TalmeTro.ZConst.actorBreakFactorLand = xVal; }
			, 0f, TalmeTro.ZConst.actorBreakFactorLand * 2f
		);
		
		menuBuilder.AddEditFloat("Actor/Brk fct a", null
			, (object xContext) => { return TalmeTro.ZConst.actorBreakFactorAir; }
			, (object xContext, float xVal) => { TalmeTro.ZConst.actorBreakFactorAir = xVal; }
			, 0f, TalmeTro.ZConst.actorBreakFactorAir * 2f
		);

		// The whole "Actor" menu unlocks only while a ZGDfiGpController exists, since the actions
		// above call Find on it.
		menuBuilder.AddUnlockCondition("Actor"
			, () => { return ZGDfiGpController.isExist; }
		);
	}

	void OnSmashPress(object contex)
	{
		if (_motionAttack != null)
		{
			// Cancels a smash still pending: it stops every coroutine this component started, so
			// the old wait cannot end the new motion, then releases and ends the old motion.
			StopAllCoroutines();
			_motionAttack.Release();
			_motionAttack.End();
			_motionAttack = null;
		}
		
		// Block 0 is the same block that TryFindCurActor matches on.
		ZGDfiMotionBlock motionBlock = ZGDfiGpController.Find().GetModule<ZGDfiGpModuleControl>().motionPool.GetMotionBlock(0);
		_motionAttack = new ZGDfiMotionPress(ZGDfiMotion.Type.Attack);
		_motionAttack.Press();
		motionBlock.AddMotion(_motionAttack);

		StartCoroutine(CoWaitForSmash());
	}

	System.Collections.IEnumerator CoWaitForSmash()
	{
		yield return new WaitForSeconds(_smashDuration);

		_motionAttack.Release();
		_motionAttack.End();
		_motionAttack = null;
	}

	void OnFillRageClicked(object context)
	{
		ZGDfiActor actor = TryFindCurActor();
		if (actor != null)
		{
			actor.aspectRage.AddRage(100f);
		}
	}

	/// <summary>
	/// Returns the first actor whose driver carries a ZGDfiDmActorOpMotion with motionBlockIndex 0,
	/// or null if none does; each listed actor is expected to have a ZGDfiDriver, because
	/// GetComponent's result is used directly.
	/// </summary>
	ZGDfiActor TryFindCurActor()
	{
		ZGDfiActor reActor = null;

		var actors = ZGDfiGpController.Find().GetModule<ZGDfiGpModuleGpo>().actors;
		foreach (var actor in actors.all)
		{
			ZGDfiDriver driver = actor.GetComponent<ZGDfiDriver>();
			var dmMotion = driver.TryGetModule<ZGDfiDmActorOpMotion>();
			if (dmMotion != null)
			{
				if (dmMotion.motionBlockIndex == 0)
				{
					reActor = actor;
					break;
				}
			}
		}
		return reActor;
	}

	void OnSwitchActorPress(object param)
	{
		var motion = new ZGDfiMotionClick(ZGDfiMotion.Type.SwitchCharacter);
		var motionPool = ZGDfiGpController.Find().GetModule<ZGDfiGpModuleControl>().motionPool;
		motionPool.AddMotion(motion);
		// The click goes straight into the pool and is ended on the next frame, a one-frame tap.
		StartCoroutine(CoEndMotionInOneTick(motion));
	}

	System.Collections.IEnumerator CoEndMotionInOneTick(ZGDfiMotion motion)
	{
		yield return null;
		motion.End();
	}
}
