/*
 * Declares factories for achievement jobs: one reports progress as a percent and one shows the
 * achievement list.
 */
using JalriNor;


public interface ZIAchReportManagerCore
{
 ZAchJob CreateJobReportAchievement(string identifier, int percent);
 ZAchJob CreateJobShowAchievements();
}
