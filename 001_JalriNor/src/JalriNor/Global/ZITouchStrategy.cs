namespace JalriNor.Global
{
	/// <summary>
	/// Touch strategy, which calculates params of touches.
	/// </summary>
	public interface ZITouchStrategy
	{
		/// <summary>
		/// Called each frame with the elapsed time dTime, which the strategy uses for time-based
		/// touch values.
		/// </summary>
		void Update(ZITouchStrategyTarget target, float dTime);
	}
}
