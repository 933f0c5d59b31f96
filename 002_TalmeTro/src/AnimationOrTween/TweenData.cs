using System;
using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Event notification trigger.
	/// </summary>

	public enum Trigger
	{
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}

	/// <summary>
	/// Tween direction. Toggle means "Forward if at the beginning, reverse if not."
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// The values are the sign of playback direction.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// Whether the gameObject will be disabled after the tween is complete, and if so, when?
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// The sign matches the Direction in which the disable takes effect.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	/// <summary>
	/// Action taken when the tween starts, if the object was initially disabled.
	/// Note that using 'EnableThenPlay' requires that all tween-enabling actions want this same behaviour.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	}
}
