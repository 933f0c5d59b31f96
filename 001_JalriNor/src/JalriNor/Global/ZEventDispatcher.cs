using System;
using System.Collections.Generic;
using JalriNor.Skeleton;

namespace JalriNor.Global {
	/// <summary>
	/// What a published event hands to its subscribers ("app_launch" hands an empty one).
	/// </summary>
	public class ZEventParam {
	}

	/// <summary>
	/// Events keyed by name (ZEvent): subscribers join a name, a publisher calls them all in the order they
	/// joined. Separate from ZGDfiEventDispatcher, whose events are fields.
	/// </summary>
	public class ZEventDispatcher : ZScriptGlob<ZEventDispatcher> {
		private readonly Dictionary<string, Action<ZEventParam>> _nameToHandlers = new Dictionary<string, Action<ZEventParam>>();

		public void Subscribe( string eventName, Action<ZEventParam> handler ) {
			Action<ZEventParam> handlers;
			_nameToHandlers.TryGetValue( eventName, out handlers );
			_nameToHandlers[eventName] = handlers + handler;
		}

		public void Publish( string eventName, ZEventParam param ) {
			Action<ZEventParam> handlers;
			if ( _nameToHandlers.TryGetValue( eventName, out handlers ) && handlers != null ) {
				handlers( param );
			}
		}
	}
}
