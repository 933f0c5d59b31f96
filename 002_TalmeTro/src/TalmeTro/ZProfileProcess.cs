using System;
using JalriNor.Global;
using JalriNor.Skeleton;

namespace TalmeTro
{
	/// <summary>
	/// A timed process of the profile (boost, energy, daily mission, league, promotion, Ouya trial). It
	/// ends when ZTimeManager's clock passes endTimeUtc, checked every frame through ZScheduleManager.
	/// At the end the mutator runs first, then eventEnd: the handlers of eventEnd may schedule a new
	/// process under the same key, which the mutator would otherwise remove.
	/// </summary>
	internal class ZProfileProcess
	{
		private readonly string _processId;
		private readonly ZProfile _profile;
		private readonly DateTime _endTimeUtc;
		private readonly TimeSpan _duration;
		private readonly ZIProfileMutator _mutator;
		private TimeSpan _timeRest;
		private bool _isBegun;

		public event Action<ZProfileProcess> eventEnd;
		public event Action<ZProfileProcess> eventCancel;
		public event Action<ZProfileProcess, TimeSpan> eventTimeRestUpdate;

		public ZProfileProcess( string processId, ZProfile profile, DateTime endTimeUtc, TimeSpan duration, ZIProfileMutator mutator )
		{
			_processId = processId;
			_profile = profile;
			_endTimeUtc = endTimeUtc;
			_duration = duration;
			_mutator = mutator;
			_timeRest = duration;
		}

		public string processId { get { return _processId; } }
		public DateTime endTimeUtc { get { return _endTimeUtc; } }
		public TimeSpan duration { get { return _duration; } }

		/// <summary>
		/// The time left; after ForceEnd it stays what was left at that moment.
		/// </summary>
		public TimeSpan timeRest { get { return _timeRest; } }

		/// <summary>
		/// A process whose end time has already passed ends within this call.
		/// </summary>
		public void Begin()
		{
			_isBegun = true;
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfileProcessBegin( this );
			ZScriptEgoist<ZScheduleManager>.sharedInstance.SubscribeForUpdates( OnUpdate );
			OnUpdate();
		}

		public void Cancel()
		{
			if( StopTicking() )
			{
				if( eventCancel != null )
				{
					eventCancel( this );
				}
				ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfileProcessCancel( this );
			}
		}

		/// <summary>
		/// Ends now, as if the time were over, keeping the real time left in timeRest.
		/// </summary>
		public void ForceEnd()
		{
			UpdateTimeRest();
			End();
		}

		private void OnUpdate()
		{
			if( UpdateTimeRest() )
			{
				End();
			}
			else
			{
				if( eventTimeRestUpdate != null )
				{
					eventTimeRestUpdate( this, _timeRest );
				}
				ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfileProcessTimeRestUpdate( this, _timeRest );
			}
		}

		/// <summary>
		/// True when no time is left.
		/// </summary>
		private bool UpdateTimeRest()
		{
			_timeRest = _endTimeUtc - ZScriptEgoist<ZTimeManager>.sharedInstance.nowUtc;
			if( _timeRest <= TimeSpan.Zero )
			{
				_timeRest = TimeSpan.Zero;
			}
			return _timeRest == TimeSpan.Zero;
		}

		private void End()
		{
			if( StopTicking() )
			{
				_mutator.Mutate( _profile );
				if( eventEnd != null )
				{
					eventEnd( this );
				}
				ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfileProcessEnd( this );
			}
		}

		/// <summary>
		/// False when the process was not running, so it ends or cancels once.
		/// </summary>
		private bool StopTicking()
		{
			bool wasBegun = _isBegun;
			_isBegun = false;
			if( wasBegun && ZScriptEgoist<ZScheduleManager>.hasInstance )
			{
				ZScriptEgoist<ZScheduleManager>.sharedInstance.UnsubscribeFromUpdates( OnUpdate );
			}
			return wasBegun;
		}
	}
}
