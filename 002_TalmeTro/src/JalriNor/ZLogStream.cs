/*
 * Holds the names of the log streams.
 */
namespace JalriNor
{
 public static class ZLogStream
 {
  public const string app = "app";
  /// <summary>
  /// The names from here down to unity start with an underscore. The names app, time and touch do
  /// not.
  /// </summary>
  public const string all = "_all";
  public const string warning = "_warning";
  public const string assert = "_assert";
  public const string exception = "_exception";
  public const string unity = "_unity";
  public const string time = "time";
  public const string touch = "touch";
 }
}
