using JalriNor.Skeleton;
using JalriNor.Global;

namespace TalmeTro.Appirater
{
	/// <summary>
	/// Grants the rating prompt after a qualifying match; subscribes for the whole app lifetime and
	/// never unsubscribes.
	/// </summary>
	public class ZAppiraterRateAppTrigger
	{
		
		private SyviLiaAppiraterManager.IZAppirater _appRater;

		public ZAppiraterRateAppTrigger (SyviLiaAppiraterManager.IZAppirater appRater)
		{
			_appRater =appRater;
			ZScriptEgoist<SyviLiaEventDispatcher>.sharedInstance.eventMatchEnd += OnMatchEnd;
			ZScriptEgoist<SyviLiaEventDispatcher>.sharedInstance.eventFlurrySessionStart +=OnFlurrySessionStart;
		}

		private void OnMatchEnd (SyviLiaEgContext egContext)
		{
			if(_appRater.appIsRated){
				return;
			}
			// Only free-for-all matches count; other modes never unlock rating.
			if(egContext.modeType == SyviLiaEgGameModeType.FFA){
				SyviLiaEgContext.FfaDef ffaDef = (SyviLiaEgContext.FfaDef) egContext.modeDef;
				int appSessionsCount =ZScriptEgoist<SyviLiaAppVariablesManager>.sharedInstance.sessionsCount;
				bool isAllPlayersConnected = true;
				foreach (SyviLiaEgContext.PlayerOutcome playerOutcome in ffaDef.outcomes) {
					if(!playerOutcome.isConnected){
						isAllPlayersConnected = false;
						break;
					}
				}
				// Needs more than 3 sessions (so at least 4), a golden medal, 3 or more frags, no
				// disconnected player, and a non-Ouya device.
				if(!ZScriptEgoist<SyviLiaDeviceManager>.sharedInstance.IsOuya() &&appSessionsCount > 3 && ffaDef.selfOutcome.medal == SyviLiaEgContext.Medal.Golden && ffaDef.selfOutcome.frags >= 3 && isAllPlayersConnected){
					// Resets the session count so the next unlock needs another 4 sessions.
					ZScriptEgoist<SyviLiaAppVariablesManager>.sharedInstance.sessionsCount = 0;
					_appRater.appCanBeRated = true;
				}
			}
		}

		private void OnFlurrySessionStart ()
		{
			ZScriptEgoist<SyviLiaAppVariablesManager>.sharedInstance.sessionsCount = ZScriptEgoist<SyviLiaAppVariablesManager>.sharedInstance.sessionsCount + 1;	
		}
	}
}
