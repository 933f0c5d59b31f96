namespace JalriNor.Skeleton
{
	/// <summary>
	/// Represents an object which can be locked.
	/// </summary>
	public interface ZILockable
	{
		/// <summary>
		/// True between Lock and Unlock.
		/// </summary>
		bool isLocked { get; }

		void Lock();
		void Unlock();
	}
}
