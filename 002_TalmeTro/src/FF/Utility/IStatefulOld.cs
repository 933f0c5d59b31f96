/*
 * Declares generic state contracts keyed by an enum type: a state with Begin, End and Update, a
 * variant that also exposes its owner, and a switcher that changes state by enum value.
 */
using System;

namespace FF.Utility
{
	public interface ZIStateOld< TEnum >
	{
		TEnum type { get; }
		bool isBegun { get; }
		void	Begin();
		void	End();
		void	Update();
	}
	
	public interface ZIStateOld< TEnum, TOwner > :
	 ZIStateOld< TEnum > where TEnum : IComparable
	{
		TOwner owner { get; }
	}
	
	public interface ZIStatefulOld< TEnum> where TEnum : IComparable
	{
		void SwitchToState( TEnum stateType);
	}
}
