/*
 * Builds touch-gesture controls over the two halves of the screen for one motion block. On start
 * it keeps only the on-screen button that toggles the menu. It then attaches a horizontal slider
 * on the left half, a press and four swipes on the right half, and a press that spans both halves.
 * Every gesture item goes into both the update list and the attachable list, so each one is
 * updated every frame and detached on destroy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using JalriNor.Gesture;
using JalriNor.Model;
using JalriNor.Skeleton;

class SyviLiaControlGesture : ZGDfiControl {
	public int motionBlockIndex						= 0;
	public GameObject containerButtons				= null;
	
	private IList<IControlItem> _items				= new List<IControlItem>();
	private IList<ZIAttachable> _attachableItems		= new List<ZIAttachable>();
	
	/// <summary>
	/// Bundles one swipe's area, direction, speed flag and producer definition, so all swipe items
	/// can be built in one loop.
	/// </summary>
	struct SwipeDef {
		public Rect areaRect;
		public ZDirQuad dirQuad;
		public bool isFast;
		public ZGDfiMotionProducer.Def	producerDef;
		
		public SwipeDef(Rect areaRect, ZDirQuad dirQuad, bool isFast, ZGDfiMotionProducer.Def producerDef) {
			this.areaRect		= areaRect;
			this.dirQuad		= dirQuad;
			this.isFast			= isFast;
			this.producerDef	= producerDef;
		}
	}
	
	protected override void DoAwake () {
		ZGDfiHudConductor.Find().AddModule(containerButtons);
	}

	protected override void DoStart() {
		ZGDfiMotionPool motionPool				= ZScriptController<ZGDfiGpController>.Find().GetModule<ZGDfiGpModuleControl>().motionPool;
				
		ZGDfiMotionBlock cockpitMotionBlock		= motionPool.GetMotionBlock(motionBlockIndex);	

		// Both rects span the full screen height. The left one covers x from 0 to width/2 and the
		// right one from width/2 to width; on a 1280-wide screen that is 0–640 and 640–1280.
		Rect bottomLeftRect						= new Rect(0f, 0f, Screen.width/2f, Screen.height);
		Rect bottomRightRect					= new Rect(Screen.width/2f, 0f, Screen.width/2f, Screen.height);
		
		ZGDfiControlButton[] buttonComponents	= containerButtons.GetComponentsInChildren<ZGDfiControlButton>();
		// Only ToggleIgm has a definition here, so every other button type is deactivated below.
		List<ZGDfiMotionProducer.Def> motionTypeList		= new List<ZGDfiMotionProducer.Def>() {
			new ZGDfiMotionProducer.Def(ZGDfiMotionProducer.ProducerType.ClickOnUp, motionPool, ZGDfiMotion.Type.ToggleIgm)
		};		
		foreach (ZGDfiControlButton b in buttonComponents) {
			ZGDfiMotion.Type motionType	= b.buttonType;
			// Exists guards Find, which would otherwise return a default Def for a missing type.
			if (motionTypeList.Exists((x)=>{return x.motionType == motionType;})) {
				ZGDfiMotionProducer.Def motionDef	= motionTypeList.Find((x)=>{return x.motionType == motionType;});
				ZGDfiControlButtonItem item				= new ZGDfiControlButtonItem(b, motionDef);
				_items.Add(item);
			}
			else {
				b.gameObject.SetActive(false);
			}
		}
		
		// Slider directions are in degrees: 0 maps to MoveRight and 180 maps to MoveLeft.
		List<SyviLiaControlSliderItem.DirectionDef> directionDefs	= new List<SyviLiaControlSliderItem.DirectionDef>() {
			new SyviLiaControlSliderItem.DirectionDef(0.0f, new ZGDfiMotionProducer.Def(ZGDfiMotionProducer.ProducerType.Press, cockpitMotionBlock, ZGDfiMotion.Type.MoveRight)),
			new SyviLiaControlSliderItem.DirectionDef(180.0f, new ZGDfiMotionProducer.Def(ZGDfiMotionProducer.ProducerType.Press, cockpitMotionBlock, ZGDfiMotion.Type.MoveLeft))
		};
		SyviLiaControlSliderItem bottomLeftSliderItem			= new SyviLiaControlSliderItem(bottomLeftRect, directionDefs);
		bottomLeftSliderItem.Attach();
		_items.Add(bottomLeftSliderItem);
		_attachableItems.Add(bottomLeftSliderItem);
		
		ZIGestureRecognizer bottomRightPressRecognizer		= null;
		
		ZGDfiMotionProducer	bottomRightPressProducer		= new ZGDfiMotionProducerPress(cockpitMotionBlock, ZGDfiMotion.Type.Attack);
		SyviLiaControlGesturePressItem bottomRightPressItem	= new SyviLiaControlGesturePressItem(bottomRightRect, bottomRightPressProducer);
		// Kept so the shield press below can register it as a rival recognizer.
		bottomRightPressRecognizer							= bottomRightPressItem.gestureRecognizer;
		bottomRightPressItem.Attach();
		_items.Add(bottomRightPressItem);
		_attachableItems.Add(bottomRightPressItem);
		
		// The left and right swipes must be fast and trigger dashes. The up and down swipes pass
		// isFast false and trigger jumps.
		List<SwipeDef> bottomRightSwipe		= new List<SwipeDef>() {
			new SwipeDef(bottomRightRect, ZDirQuad.Left, true, new ZGDfiMotionProducer.Def(ZGDfiMotionProducer.ProducerType.ClickOnDown, cockpitMotionBlock, ZGDfiMotion.Type.DashLeft)),
			new SwipeDef(bottomRightRect, ZDirQuad.Right, true, new ZGDfiMotionProducer.Def(ZGDfiMotionProducer.ProducerType.ClickOnDown, cockpitMotionBlock, ZGDfiMotion.Type.DashRight)),
			new SwipeDef(bottomRightRect, ZDirQuad.Up, false, new ZGDfiMotionProducer.Def(ZGDfiMotionProducer.ProducerType.ClickOnDown, cockpitMotionBlock, ZGDfiMotion.Type.JumpUp)),
			new SwipeDef(bottomRightRect, ZDirQuad.Down, false, new ZGDfiMotionProducer.Def(ZGDfiMotionProducer.ProducerType.ClickOnDown, cockpitMotionBlock, ZGDfiMotion.Type.JumpDown))
		};

		foreach (SwipeDef def in bottomRightSwipe) {
			ZGDfiMotionProducer producer	= ZGDfiMotionProducer.Create(def.producerDef);
			SyviLiaControlGestureSwipeItem swipeItem	= new SyviLiaControlGestureSwipeItem(def.areaRect, def.dirQuad, def.isFast, producer);
			swipeItem.Attach();
			_items.Add(swipeItem);
			_attachableItems.Add(swipeItem);
		}
		
		ZGDfiMotionProducer bottomLeftPressProducer			= new ZGDfiMotionProducerPress(cockpitMotionBlock, ZGDfiMotion.Type.Shield);
		ZGDfiControlGestureDualPressItem  bottomLeftPressItem	= new ZGDfiControlGestureDualPressItem(bottomLeftRect, bottomRightRect, bottomLeftPressProducer);
		// The right-half attack press recognizer is registered as a rival of the shield recognizer
		// before the shield item is attached.
		bottomLeftPressItem.gestureRecognizer.AddRivalRecognizer(bottomRightPressRecognizer);
		bottomLeftPressItem.Attach();
		_items.Add(bottomLeftPressItem);
		_attachableItems.Add(bottomLeftPressItem);		

		SetupContexts(true);
	}
	
	private void OnDestroy()
	{
		// Detaches every gesture item attached in DoStart. The ToggleIgm button item is not in
		// this list.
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
		// Returns null when no child matches. GetComponentsInChildren skips inactive children, so
		// buttons hidden in DoStart are never returned.
		ZGDfiControlButton button			= buttonComponents.Where((xIt)=>{return xIt.buttonType == btnType;}).FirstOrDefault();
		return button;
	}
}
