/*
 * Lists the gameplay modes Ffa, Team, Ftue, Training and Challenge, with values from 0 to 4.
 */
namespace NorroRel
{
	public enum ZGpModeType
	{
		Ffa,
		Team,
		Ftue,
		Training,
		Challenge
	}
}
