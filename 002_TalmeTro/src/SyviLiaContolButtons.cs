/*
 * Binds on-screen HUD buttons to motion producers. On awake the button container is registered
 * with the HUD. On start each child button is matched by the motion type it carries against a
 * fixed table of producer definitions. One control item is made per matching definition, and
 * buttons with no match are hidden. Every frame each item is updated, and GetControlItems hands
 * the same list to the base class.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using JalriNor.Skeleton;
using JalriNor.Model;

class SyviLiaContolButtons : ZGDfiControl {
	public int motionBlockIndex						= 0;
	public GameObject containerButtons				= null;
	
	private IList<ZGDfiControl.IControlItem> _items				= new List<ZGDfiControl.IControlItem>();
	private IList<ZIAttachable> _attachableItems		= new List<ZIAttachable>();

	protected override void DoAwake () {
		ZGDfiHudConductor.Find().AddModule(containerButtons);
	}

	protected override void DoStart() {
		ZGDfiMotionPool motionPool				= ZScriptController<ZGDfiGpController>.Find().GetModule<ZGDfiGpModuleControl>().motionPool;

		// 버튼 매핑 정보
		ZGDfiMotionBlock playerMotionBlock		= motionPool.GetMotionBlock(motionBlockIndex);
		// Keys are producer definitions and values are the button type that fires them, so one
		// button can drive several producers. A MoveLeft button gets a Press MoveLeft item plus a
		// double-click DashLeft item. A JumpUp button gets a short-press JumpUp item and a
		// long-press JumpDown item. ToggleIgm targets the whole motion pool, not the player's
		// block.
		Dictionary<ZGDfiMotionProducer.Def, ZGDfiMotion.Type> buttonMappingDict		= new Dictionary<ZGDfiMotionProducer.Def, ZGDfiMotion.Type>() {
			{ new ZGDfiMotionProducer.Def(ZGDfiMotionProducer.ProducerType.ClickOnUp, motionPool, ZGDfiMotion.Type.ToggleIgm), ZGDfiMotion.Type.ToggleIgm },
			{ new ZGDfiMotionProducer.Def(ZGDfiMotionProducer.ProducerType.Press, playerMotionBlock, ZGDfiMotion.Type.MoveLeft), ZGDfiMotion.Type.MoveLeft },                   
			{ new ZGDfiMotionProducer.Def(ZGDfiMotionProducer.ProducerType.Press, playerMotionBlock, ZGDfiMotion.Type.MoveRight), ZGDfiMotion.Type.MoveRight },                 
			{ new ZGDfiMotionProducer.Def(ZGDfiMotionProducer.ProducerType.ClickOnDownDouble, playerMotionBlock, ZGDfiMotion.Type.DashLeft), ZGDfiMotion.Type.MoveLeft },                   
			{ new ZGDfiMotionProducer.Def(ZGDfiMotionProducer.ProducerType.ClickOnDownDouble, playerMotionBlock, ZGDfiMotion.Type.DashRight), ZGDfiMotion.Type.MoveRight },                 
			{ new ZGDfiMotionProducer.Def(ZGDfiMotionProducer.ProducerType.Press, playerMotionBlock, ZGDfiMotion.Type.Attack), ZGDfiMotion.Type.Attack },                     				
			{ new ZGDfiMotionProducer.Def(ZGDfiMotionProducer.ProducerType.Press, playerMotionBlock, ZGDfiMotion.Type.Shield), ZGDfiMotion.Type.Shield },                       			
			{ new ZGDfiMotionProducer.Def(ZGDfiMotionProducer.ProducerType.ClickOnPressShort, playerMotionBlock, ZGDfiMotion.Type.JumpUp), ZGDfiMotion.Type.JumpUp },                       					
			{ new ZGDfiMotionProducer.Def(ZGDfiMotionProducer.ProducerType.ClickOnPressLong, playerMotionBlock, ZGDfiMotion.Type.JumpDown), ZGDfiMotion.Type.JumpUp }                     					
		};
		ZGDfiControlButton[] buttonComponents	= containerButtons.GetComponentsInChildren<ZGDfiControlButton>();
		foreach (ZGDfiControlButton b in buttonComponents) {
			ZGDfiMotion.Type motionType	= b.buttonType;
			// This is a reverse lookup by value. The query is lazy, so Count() and the foreach
			// below each evaluate it again.
			var motionDefs	= buttonMappingDict.Where((xIt)=>{return xIt.Value == motionType;}).Select((xIt)=>{return xIt.Key;});
			if (motionDefs.Count() > 0) {
				foreach (ZGDfiMotionProducer.Def def in motionDefs) {
					ZGDfiControlButtonItem item	= new ZGDfiControlButtonItem(b, def);
					_items.Add(item);
				}
			}
			else {
				// Buttons that no definition uses are deactivated instead of being left without an
				// item.
				b.gameObject.SetActive(false);
			}
		}
		
		// This is called only after _items is filled, so contexts are set up with every button
		// item present.
		SetupContexts(true);
	}
	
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

	public ZGDfiControlButton GetButton(ZGDfiMotion.Type btnType) {
		ZGDfiControlButton[] buttonComponents	= containerButtons.GetComponentsInChildren<ZGDfiControlButton>();
		// Returns null when no active child carries the type. GetComponentsInChildren without
		// arguments skips inactive objects, so buttons hidden in DoStart are never returned.
		ZGDfiControlButton button			= buttonComponents.Where((xIt)=>{return xIt.buttonType == btnType;}).FirstOrDefault();
		return button;
	}
}
