/*
 * Names the two teams, Green as 0 and Red as 1, for use inside this assembly only.
 */
namespace NorroRel
{
	internal enum ZGpTeamType
	{
		Green,
		Red
	}
}
