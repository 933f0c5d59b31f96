using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using JalriNor.Skeleton;
using JalriNor.Model;

/// <summary>
/// Wires the on-screen buttons under containerButtons to motion producers for the motion block at
/// motionBlockIndex.
/// </summary>
class SyviLiaContolButtons : SyviLiaControl {
	public int motionBlockIndex						= 0;
	public GameObject containerButtons				= null;
	
	private IList<SyviLiaControl.IControlItem> _items				= new List<SyviLiaControl.IControlItem>();
	private IList<ZIAttachable> _attachableItems		= new List<ZIAttachable>();

	protected override void DoAwake () {
		SyviLiaHudConductor.Find().AddModule(containerButtons);
	}

	protected override void DoStart() {
		SyviLiaMotionPool motionPool				= ZScriptController<SyviLiaGpController>.Find().GetModule<SyviLiaGpModuleControl>().motionPool;

		// 버튼 매핑 정보
		SyviLiaMotionBlock playerMotionBlock		= motionPool.GetMotionBlock(motionBlockIndex);
		// The key is the producer definition and the value is the button type that drives it. One
		// button can feed several producers: the MoveLeft button gives both a press move and a
		// double-tap DashLeft, and the JumpUp button gives a short-press JumpUp and a long-press
		// JumpDown.
		Dictionary<SyviLiaMotionProducer.Def, SyviLiaMotion.Type> buttonMappingDict		= new Dictionary<SyviLiaMotionProducer.Def, SyviLiaMotion.Type>() {
			{ new SyviLiaMotionProducer.Def(SyviLiaMotionProducer.ProducerType.ClickOnUp, motionPool, SyviLiaMotion.Type.ToggleIgm), SyviLiaMotion.Type.ToggleIgm },
			{ new SyviLiaMotionProducer.Def(SyviLiaMotionProducer.ProducerType.Press, playerMotionBlock, SyviLiaMotion.Type.MoveLeft), SyviLiaMotion.Type.MoveLeft },                   
			{ new SyviLiaMotionProducer.Def(SyviLiaMotionProducer.ProducerType.Press, playerMotionBlock, SyviLiaMotion.Type.MoveRight), SyviLiaMotion.Type.MoveRight },                 
			{ new SyviLiaMotionProducer.Def(SyviLiaMotionProducer.ProducerType.ClickOnDownDouble, playerMotionBlock, SyviLiaMotion.Type.DashLeft), SyviLiaMotion.Type.MoveLeft },                   
			{ new SyviLiaMotionProducer.Def(SyviLiaMotionProducer.ProducerType.ClickOnDownDouble, playerMotionBlock, SyviLiaMotion.Type.DashRight), SyviLiaMotion.Type.MoveRight },                 
			{ new SyviLiaMotionProducer.Def(SyviLiaMotionProducer.ProducerType.Press, playerMotionBlock, SyviLiaMotion.Type.Attack), SyviLiaMotion.Type.Attack },                     				
			{ new SyviLiaMotionProducer.Def(SyviLiaMotionProducer.ProducerType.Press, playerMotionBlock, SyviLiaMotion.Type.Shield), SyviLiaMotion.Type.Shield },                       			
			{ new SyviLiaMotionProducer.Def(SyviLiaMotionProducer.ProducerType.ClickOnPressShort, playerMotionBlock, SyviLiaMotion.Type.JumpUp), SyviLiaMotion.Type.JumpUp },                       					
			{ new SyviLiaMotionProducer.Def(SyviLiaMotionProducer.ProducerType.ClickOnPressLong, playerMotionBlock, SyviLiaMotion.Type.JumpDown), SyviLiaMotion.Type.JumpUp }                     					
		};
		SyviLiaControlButton[] buttonComponents	= containerButtons.GetComponentsInChildren<SyviLiaControlButton>();
		foreach (SyviLiaControlButton b in buttonComponents) {
			SyviLiaMotion.Type motionType	= b.buttonType;
			// Finds every definition whose value matches this button's type, so one button can
			// yield several items.
			var motionDefs	= buttonMappingDict.Where((xIt)=>{return xIt.Value == motionType;}).Select((xIt)=>{return xIt.Key;});
			if (motionDefs.Count() > 0) {
				foreach (SyviLiaMotionProducer.Def def in motionDefs) {
					SyviLiaControlButtonItem item	= new SyviLiaControlButtonItem(b, def);
					_items.Add(item);
				}
			}
			else {
				// Buttons with no mapping are hidden so they cannot be tapped with no effect.
				b.gameObject.SetActive(false);
			}
		}
		
		SetupContexts(true);
	}
	
	/// <summary>
	/// _attachableItems is detached here, but nothing in this class adds to it.
	/// </summary>
	private void OnDestroy()
	{
		foreach (ZIAttachable a in _attachableItems) {
			a.Detach();
		}
	}

	private void Update () {
		foreach (IControlItem item in _items) {
			item.Update();
		}
	}

	protected override IEnumerable<IControlItem> GetControlItems() {
		return _items;
	}

	/// <summary>
	/// Searches the children again on each call and returns null if no button of that type exists.
	/// </summary>
	public SyviLiaControlButton GetButton(SyviLiaMotion.Type btnType) {
		SyviLiaControlButton[] buttonComponents	= containerButtons.GetComponentsInChildren<SyviLiaControlButton>();
		SyviLiaControlButton button			= buttonComponents.Where((xIt)=>{return xIt.buttonType == btnType;}).FirstOrDefault();
		return button;
	}
}
