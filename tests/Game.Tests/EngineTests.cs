/*
 * Checks the singleton base: the first Keeper becomes the shared instance and a second copy
 * destroys itself. The first survives a level load that removes other scene objects, and
 * destroying it clears the instance.
 */
using JalriNor.Skeleton;
using UnityEngine;
using Xunit;

// The engine's part that the project's singletons rest on: Awake at AddComponent, DontDestroyOnLoad, level loads.
public class EngineTests {
	class Keeper : ZScriptEgoist<Keeper> {}

	[Fact]
	public void EgoistSingletonSurvivesALevelLoadAndASecondCopyDestroysItself() {
		EngineHost.Reset();
		Keeper first = new GameObject( "keeper" ).AddComponent<Keeper>();
		GameObject sceneObject = new GameObject( "scene_object" );
		Keeper second = new GameObject( "keeper_2" ).AddComponent<Keeper>();
		EngineHost.Step();
		Assert.Same( first, Keeper.sharedInstance );
		// Compared with == because a destroyed Unity object compares equal to null while the
		// reference itself is not null.
		Assert.True( second == null );

		Application.LoadLevel( "scene_menu_main" );
		EngineHost.Step();
		Assert.True( sceneObject == null );
		Assert.False( first == null );
		Assert.Equal( "scene_menu_main", Application.loadedLevelName );

		Object.Destroy( first.gameObject );
		EngineHost.Step();
		Assert.False( Keeper.hasInstance );
	}
}
