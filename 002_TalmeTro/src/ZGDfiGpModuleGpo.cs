/*
 * Keeps registries of gameplay objects, namely actors, spawn points and respawn points. Each
 * registry is a generic container that stores objects in a hash set and raises an event after
 * every Register or Unregister call, so listeners can track additions and removals.
 */
using System.Linq;
using System.Collections.Generic;

using UnityEngine;

using JalriNor.Skeleton;
using JalriNor.Unity2d;



internal class ZGDfiGpModuleGpo : ZGDfiGpModule
{
	public class Container<TGpo>
	{
		public delegate void FuncRegistration( TGpo obj );



		public event FuncRegistration eventRegister
		{
			add { this._eventRegister += value; }
			remove { this._eventRegister -= value; }
		}
		
		public event FuncRegistration eventUnregister
		{
			add { this._eventUnregister += value; }
			remove { this._eventUnregister -= value; }
		}

		/// <summary>
		/// Exposes the live set. Registering or unregistering while enumerating it throws
		/// InvalidOperationException.
		/// </summary>
		public IEnumerable<TGpo>       all { get { return _objects; } }

		public void                    Register( TGpo obj )
		{
			// A duplicate is ignored by the set, yet the register event still fires for it.
			_objects.Add( obj );
            if( _eventRegister != null ) _eventRegister( obj );
		}

		public void                    Unregister( TGpo obj )
		{
			// The unregister event fires even when the object was not in the set.
			_objects.Remove( obj );
            if( _eventUnregister != null ) _eventUnregister( obj );
		}

		/// <summary>
		/// Returns a snapshot, so the caller can change the registry while iterating it. Element
		/// order is unspecified.
		/// </summary>
		public TGpo[]                  ToArray()
		{
			return _objects.ToArray();
		}

		/// <summary>
		/// Lazy: the predicate runs only as the result is enumerated, over the live set.
		/// </summary>
		public IEnumerable<TGpo>       Find( System.Predicate<TGpo> predicate )
		{
			foreach( var tIt in _objects )
				if( predicate( tIt ) ) yield return tIt;
		}



		private FuncRegistration       _eventRegister;
		private FuncRegistration       _eventUnregister;

		private HashSet<TGpo>          _objects = new HashSet<TGpo>();
	}

	private Container<ZGDfiActor>     _actors = new Container<ZGDfiActor>();
	public Container<ZGDfiActor>      actors { get { return _actors; } }
	
	private Container<ZGDfiSpawnPoint>     _spawnPoints = new Container<ZGDfiSpawnPoint>();
	public Container<ZGDfiSpawnPoint>      spawnPoints { get { return _spawnPoints; } }
	
	private Container<ZGDfiRespawnPoint>     _respawnPoints = new Container<ZGDfiRespawnPoint>();
	public Container<ZGDfiRespawnPoint>      respawnPoints { get { return _respawnPoints; } }
}
