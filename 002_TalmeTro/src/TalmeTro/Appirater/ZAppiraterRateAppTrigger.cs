/*
 * Decides when a rater may prompt. The constructor subscribes two handlers to the shared event
 * dispatcher. One counts sessions, and the other checks each finished match. A strong free-for-all
 * result resets the session count and sets appCanBeRated on the wrapped rater.
 */
using JalriNor.Skeleton;
using JalriNor.Global;

namespace TalmeTro.Appirater
{
	public class ZAppiraterRateAppTrigger
	{
		
		private ZGDfiAppiraterManager.IZAppirater _appRater;

		public ZAppiraterRateAppTrigger (ZGDfiAppiraterManager.IZAppirater appRater)
		{
			_appRater =appRater;
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventMatchEnd += OnMatchEnd;
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventFlurrySessionStart +=OnFlurrySessionStart;
		}

		private void OnMatchEnd (ZGDfiEgContext egContext)
		{
			// Once rated, match results neither change the count nor unlock the prompt.
			if(_appRater.appIsRated){
				return;
			}
			if(egContext.modeType == ZGDfiEgContext.ModeType.Ffa){
				ZGDfiEgContext.FfaDef ffaDef = (ZGDfiEgContext.FfaDef) egContext.modeDef;
				int appSessionsCount =ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.sessionsCount;
				bool isAllPlayersConnected = true;
				foreach (ZGDfiEgContext.PlayerOutcome playerOutcome in ffaDef.outcomes) {
					if(!playerOutcome.isConnected){
						isAllPlayersConnected = false;
						break;
					}
				}
				// Example: in the fourth session (count 4 > 3), a golden medal with 3 frags and
				// all players connected unlocks the prompt. The reset to 0 means another unlock
				// needs four more session starts.
				if(!ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.IsOuya() &&appSessionsCount > 3 && ffaDef.selfOutcome.medal == ZGDfiEgContext.Medal.Golden && ffaDef.selfOutcome.frags >= 3 && isAllPlayersConnected){
					ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.sessionsCount = 0;
					_appRater.appCanBeRated = true;
				}
			}
		}

		private void OnFlurrySessionStart ()
		{
			ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.sessionsCount = ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.sessionsCount + 1;	
		}
	}
}
