/*
 * Lists the three arenas, Manor1 to Manor3, with values from 0 to 2.
 */
namespace NorroRel
{
	public enum ZArenaNum
	{
		Manor1,
		Manor2,
		Manor3
	}
}
