namespace JalriNor.Skeleton
{
	/// <summary>
	/// Represents a glob object.
	/// </summary>
	public interface ZIGlob
	{
		/// <summary>
		/// isPostLoaded goes with PostLoad, which is called after Load.
		/// </summary>
		bool isLoaded { get; }
		bool isPostLoaded { get; }

		void Load();
		/// <summary>
		/// Second phase after Load, for work that needs other globs loaded first.
		/// </summary>
		void PostLoad();
	}
}
