/// <summary>
/// Holds the string keys for wave and level data. Multiword names map to snake case values such as
/// end_delay, level_pack and is_endless.
/// </summary>
public static class ZWaveKey
{
 public const string levels = "levels";
 public const string timeline = "timeline";
 public const string difficulty = "difficulty";
 public const string duration = "duration";
 public const string count = "count";
 public const string patterns = "patterns";
 public const string endDelay = "end_delay";
 public const string mobs = "mobs";
 public const string data = "data";
 public const string name = "name";
 public const string chains = "chains";
 public const string levelPack = "level_pack";
 public const string isEndless = "is_endless";
}
