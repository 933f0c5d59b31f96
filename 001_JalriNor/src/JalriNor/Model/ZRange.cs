/*
 * Holds a min and a max as public fields, set directly.
 */
namespace JalriNor.Model {
	public class ZRange<T> {
		public T min;
		public T max;
	}
}
