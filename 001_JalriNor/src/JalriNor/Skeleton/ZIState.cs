/*
 * A state tagged by a TEnum with Begin, End and Update; the second form adds an owner.
 */
using System;

namespace JalriNor.Skeleton
{
	public interface ZIState<TEnum>
	{
		TEnum type { get; }

	    bool isBegun { get; }
		
		void Begin();
		void End();
		void Update();
	}
	
	public interface ZIState<TEnum, TOwner>:ZIState<TEnum> where TEnum:IComparable
	{
		TOwner owner { get; }
	}
}
