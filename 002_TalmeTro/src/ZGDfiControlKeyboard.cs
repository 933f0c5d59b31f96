/*
 * Keyboard control for four local players plus two shared keys. DoStart runs from Start, after the
 * base Awake has built the contexts. It looks up the motion pool, creates one keyboard item per
 * key with its own motion producer, and then sorts those items into contexts with SetupContexts.
 * Unity's per-frame Update then updates every item in the order it was added.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using JalriNor.Skeleton;
using JalriNor.Unity3d;

class ZGDfiControlKeyboard : ZGDfiControl
{
    /// <summary>
    /// Holds 34 items after DoStart: eight for each player and two on the shared pool.
    /// </summary>
    IList<ZGDfiControlKeyboardItem> _items = new List<ZGDfiControlKeyboardItem>();

    #region implement ZGDfiControl

    protected override void DoStart()
    {
        var moduleControl = ZScriptController<ZGDfiGpController>.Find().GetModule<ZGDfiGpModuleControl>();
        var motionPool = moduleControl.motionPool;

        // Motion blocks 0 to 3 serve players one to four; each block gets the eight items of one
        // key group below.
        var mbPlayer1 = motionPool.GetMotionBlock(0);
        var mbPlayer2 = motionPool.GetMotionBlock(1);
        var mbPlayer3 = motionPool.GetMotionBlock(2);
        var mbPlayer4 = motionPool.GetMotionBlock(3);

        // Player one uses the letter keys around WASD. Move, attack and shield get Press producers
        // and jump and dash get ClickOnDown, and every player repeats this split.
        _items.Add(new ZGDfiControlKeyboardItem(KeyCode.A, ZGDfiMotionProducer.Create(ZGDfiMotionProducer.ProducerType.Press, mbPlayer1, ZGDfiMotion.Type.MoveLeft)));
        _items.Add(new ZGDfiControlKeyboardItem(KeyCode.D, ZGDfiMotionProducer.Create(ZGDfiMotionProducer.ProducerType.Press, mbPlayer1, ZGDfiMotion.Type.MoveRight)));
        _items.Add(new ZGDfiControlKeyboardItem(KeyCode.W, ZGDfiMotionProducer.Create(ZGDfiMotionProducer.ProducerType.ClickOnDown, mbPlayer1, ZGDfiMotion.Type.JumpUp)));
        _items.Add(new ZGDfiControlKeyboardItem(KeyCode.S, ZGDfiMotionProducer.Create(ZGDfiMotionProducer.ProducerType.ClickOnDown, mbPlayer1, ZGDfiMotion.Type.JumpDown)));
        _items.Add(new ZGDfiControlKeyboardItem(KeyCode.Q, ZGDfiMotionProducer.Create(ZGDfiMotionProducer.ProducerType.ClickOnDown, mbPlayer1, ZGDfiMotion.Type.DashLeft)));
        _items.Add(new ZGDfiControlKeyboardItem(KeyCode.E, ZGDfiMotionProducer.Create(ZGDfiMotionProducer.ProducerType.ClickOnDown, mbPlayer1, ZGDfiMotion.Type.DashRight)));
        _items.Add(new ZGDfiControlKeyboardItem(KeyCode.LeftShift, ZGDfiMotionProducer.Create(ZGDfiMotionProducer.ProducerType.Press, mbPlayer1, ZGDfiMotion.Type.Attack)));
        _items.Add(new ZGDfiControlKeyboardItem(KeyCode.LeftAlt, ZGDfiMotionProducer.Create(ZGDfiMotionProducer.ProducerType.Press, mbPlayer1, ZGDfiMotion.Type.Shield)));

        // Player two uses the numeric keypad, with the same eight motions in the same order.
        _items.Add(new ZGDfiControlKeyboardItem(KeyCode.Keypad4, ZGDfiMotionProducer.Create(ZGDfiMotionProducer.ProducerType.Press, mbPlayer2, ZGDfiMotion.Type.MoveLeft)));
        _items.Add(new ZGDfiControlKeyboardItem(KeyCode.Keypad6, ZGDfiMotionProducer.Create(ZGDfiMotionProducer.ProducerType.Press, mbPlayer2, ZGDfiMotion.Type.MoveRight)));
        _items.Add(new ZGDfiControlKeyboardItem(KeyCode.Keypad8, ZGDfiMotionProducer.Create(ZGDfiMotionProducer.ProducerType.ClickOnDown, mbPlayer2, ZGDfiMotion.Type.JumpUp)));
        _items.Add(new ZGDfiControlKeyboardItem(KeyCode.Keypad5, ZGDfiMotionProducer.Create(ZGDfiMotionProducer.ProducerType.ClickOnDown, mbPlayer2, ZGDfiMotion.Type.JumpDown)));
        _items.Add(new ZGDfiControlKeyboardItem(KeyCode.Keypad7, ZGDfiMotionProducer.Create(ZGDfiMotionProducer.ProducerType.ClickOnDown, mbPlayer2, ZGDfiMotion.Type.DashLeft)));
        _items.Add(new ZGDfiControlKeyboardItem(KeyCode.Keypad9, ZGDfiMotionProducer.Create(ZGDfiMotionProducer.ProducerType.ClickOnDown, mbPlayer2, ZGDfiMotion.Type.DashRight)));
        _items.Add(new ZGDfiControlKeyboardItem(KeyCode.Keypad0, ZGDfiMotionProducer.Create(ZGDfiMotionProducer.ProducerType.Press, mbPlayer2, ZGDfiMotion.Type.Attack)));
        _items.Add(new ZGDfiControlKeyboardItem(KeyCode.Keypad2, ZGDfiMotionProducer.Create(ZGDfiMotionProducer.ProducerType.Press, mbPlayer2, ZGDfiMotion.Type.Shield)));

        // Player three uses the letters F, H, T, G, R, Y, Z and X.
        _items.Add(new ZGDfiControlKeyboardItem(KeyCode.F, ZGDfiMotionProducer.Create(ZGDfiMotionProducer.ProducerType.Press, mbPlayer3, ZGDfiMotion.Type.MoveLeft)));
        _items.Add(new ZGDfiControlKeyboardItem(KeyCode.H, ZGDfiMotionProducer.Create(ZGDfiMotionProducer.ProducerType.Press, mbPlayer3, ZGDfiMotion.Type.MoveRight)));
        _items.Add(new ZGDfiControlKeyboardItem(KeyCode.T, ZGDfiMotionProducer.Create(ZGDfiMotionProducer.ProducerType.ClickOnDown, mbPlayer3, ZGDfiMotion.Type.JumpUp)));
        _items.Add(new ZGDfiControlKeyboardItem(KeyCode.G, ZGDfiMotionProducer.Create(ZGDfiMotionProducer.ProducerType.ClickOnDown, mbPlayer3, ZGDfiMotion.Type.JumpDown)));
        _items.Add(new ZGDfiControlKeyboardItem(KeyCode.R, ZGDfiMotionProducer.Create(ZGDfiMotionProducer.ProducerType.ClickOnDown, mbPlayer3, ZGDfiMotion.Type.DashLeft)));
        _items.Add(new ZGDfiControlKeyboardItem(KeyCode.Y, ZGDfiMotionProducer.Create(ZGDfiMotionProducer.ProducerType.ClickOnDown, mbPlayer3, ZGDfiMotion.Type.DashRight)));
        _items.Add(new ZGDfiControlKeyboardItem(KeyCode.Z, ZGDfiMotionProducer.Create(ZGDfiMotionProducer.ProducerType.Press, mbPlayer3, ZGDfiMotion.Type.Attack)));
        _items.Add(new ZGDfiControlKeyboardItem(KeyCode.X, ZGDfiMotionProducer.Create(ZGDfiMotionProducer.ProducerType.Press, mbPlayer3, ZGDfiMotion.Type.Shield)));

        // Player four uses the arrow keys, the bracket keys and the right-hand Shift and Alt.
        _items.Add(new ZGDfiControlKeyboardItem(KeyCode.LeftArrow, ZGDfiMotionProducer.Create(ZGDfiMotionProducer.ProducerType.Press, mbPlayer4, ZGDfiMotion.Type.MoveLeft)));
        _items.Add(new ZGDfiControlKeyboardItem(KeyCode.RightArrow, ZGDfiMotionProducer.Create(ZGDfiMotionProducer.ProducerType.Press, mbPlayer4, ZGDfiMotion.Type.MoveRight)));
        _items.Add(new ZGDfiControlKeyboardItem(KeyCode.UpArrow, ZGDfiMotionProducer.Create(ZGDfiMotionProducer.ProducerType.ClickOnDown, mbPlayer4, ZGDfiMotion.Type.JumpUp)));
        _items.Add(new ZGDfiControlKeyboardItem(KeyCode.DownArrow, ZGDfiMotionProducer.Create(ZGDfiMotionProducer.ProducerType.ClickOnDown, mbPlayer4, ZGDfiMotion.Type.JumpDown)));
        _items.Add(new ZGDfiControlKeyboardItem(KeyCode.LeftBracket, ZGDfiMotionProducer.Create(ZGDfiMotionProducer.ProducerType.ClickOnDown, mbPlayer4, ZGDfiMotion.Type.DashLeft)));
        _items.Add(new ZGDfiControlKeyboardItem(KeyCode.RightBracket, ZGDfiMotionProducer.Create(ZGDfiMotionProducer.ProducerType.ClickOnDown, mbPlayer4, ZGDfiMotion.Type.DashRight)));
        _items.Add(new ZGDfiControlKeyboardItem(KeyCode.RightShift, ZGDfiMotionProducer.Create(ZGDfiMotionProducer.ProducerType.Press, mbPlayer4, ZGDfiMotion.Type.Attack)));
        _items.Add(new ZGDfiControlKeyboardItem(KeyCode.RightAlt, ZGDfiMotionProducer.Create(ZGDfiMotionProducer.ProducerType.Press, mbPlayer4, ZGDfiMotion.Type.Shield)));

        // These two producers receive the whole motion pool rather than one player's block.
        _items.Add(new ZGDfiControlKeyboardItem(KeyCode.Backspace, ZGDfiMotionProducer.Create(ZGDfiMotionProducer.ProducerType.ClickOnDown, motionPool, ZGDfiMotion.Type.SwitchCharacter)));
        _items.Add(new ZGDfiControlKeyboardItem(KeyCode.Escape, ZGDfiMotionProducer.Create(ZGDfiMotionProducer.ProducerType.ClickOnDown, motionPool, ZGDfiMotion.Type.ToggleIgm)));

        // Has to come last, because SetupContexts reads the items through GetControlItems, which
        // returns nothing until the list above is filled. Passing false keeps ToggleIgm out of the
        // Gameplay set, so an item producing only ToggleIgm is grouped under Igm alone.
        SetupContexts(false);
    }

    /// <summary>
    /// Unity calls this once per frame; every item is updated here in the order it was added, and
    /// nothing here checks its lock state.
    /// </summary>
    void Update()
    {
        foreach (var it in _items)
        {
            it.Update();
        }
    }
    #endregion

    #region override ZGDfiControl
    /// <summary>
    /// Copies the items into a new list typed as IControlItem; the item objects are the same ones,
    /// so the contexts lock the very items that Update drives.
    /// </summary>
    protected override IEnumerable<ZGDfiControl.IControlItem> GetControlItems()
    {
        var items = new List<ZGDfiControl.IControlItem>();

        foreach (var it in _items)
        {
            items.Add(it);
        }

        return items;
    }
    #endregion
}
