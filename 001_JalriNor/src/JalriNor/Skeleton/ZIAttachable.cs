namespace JalriNor.Skeleton
{
	/// <summary>
	/// Represents an attachable object.
	/// </summary>
	public interface ZIAttachable
	{
		/// <summary>
		/// This form takes no holder; the generic form below binds to one.
		/// </summary>
		bool isAttached { get; }
		void Attach();
		void Detach();
	}
	
	/// <summary>
	/// An attachable object bound to some holder.
	/// </summary>
	public interface ZIAttachable<THolder>
	{
		/// <summary>
		/// Gets a value indicating whether this instance is attached.
		/// </summary>
		/// <value><c>true</c> if this instance is attached; otherwise, <c>false</c>.</value>
		bool isAttached { get; }

		/// <summary>
		/// Attach the specified holder.
		/// </summary>
		/// <param name="holder">Holder.</param>
	    void Attach(THolder holder);

		/// <summary>
		/// Detach this instance.
		/// </summary>
		void Detach();
	}
}
