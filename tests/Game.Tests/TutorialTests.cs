using System.Collections.Generic;
using System.Reflection;
using JalriNor.Data;
using JalriNor.Skeleton;
using UnityEngine;
using Xunit;

// The tutorial scripts the profile lists, run by ZGDfiHiScriptManager.
// The manager runs a script only by its Resources name, and script prefabs are engine assets that are
// not written. So the test builds the prefab's object tree as the asset would hold it, and puts it where
// Resources.Load finds a loaded asset (the stand-in's cache of loaded assets, by reflection).
public class TutorialTests {
	const string scriptName = "ftue_test";
	const string outerName = "ftue_outer";
	const string removerName = "ftue_remover";

	static void AddStep<T>( Transform parent, string name, System.Action<T> setup = null ) where T : Component {
		GameObject go = new GameObject( name );
		go.transform.parent = parent;
		T step = go.AddComponent<T>();
		setup?.Invoke( step );
	}

	// The step that takes the tutorial script off (its name is a serialized private field).
	static void AddRemoveStep( Transform steps ) {
		AddStep<SyviLiaHiScriptActionRemoveScript>( steps, "remove", s => typeof( SyviLiaHiScriptActionRemoveScript )
			.GetField( "_scriptName", BindingFlags.Instance | BindingFlags.NonPublic ).SetValue( s, scriptName ) );
	}

	// A script asset as its prefab holds it: the script, and its steps on the children of "steps".
	static void AddScriptAsset( string name, System.Action<Transform> addSteps ) {
		GameObject root = new GameObject( name );
		Object.DontDestroyOnLoad( root );
		ZGDfiHiScript script = root.AddComponent<ZGDfiHiScript>();
		Transform steps = new GameObject( script.actionStepsName ).transform;
		steps.parent = root.transform;
		steps.gameObject.AddComponent<SyviLiaActionContainer>();
		addSteps( steps );
		EngineHost.AddAsset( name, script );
	}

	// The tutorial: wait for the menu scene, then for the arena screen, tell the step passed and take
	// the script off the profile. The outer script runs it as a step and tells when it is over; the
	// remover takes it off and tells so.
	static void AddScriptAssets() {
		AddScriptAsset( scriptName, steps => {
			AddStep<ZGDfiHiScriptActionWaitMenuScene>( steps, "wait_menu" );
			AddStep<ZGDfiHiScriptActionWaitScreenOpen>( steps, "wait_arena", s => s.screenType = ZGDfiMenuScreenType.ArenaSelect );
			AddStep<SyviLiaHiScriptActionEventFtueStep>( steps, "passed", s => s.stepName = "arena" );
			AddRemoveStep( steps );
		} );
		AddScriptAsset( outerName, steps => {
			AddStep<SyviLiaHiScriptActionRunScript>( steps, "run", s => s.scriptName = scriptName );
			AddStep<SyviLiaHiScriptActionEventFtueStep>( steps, "passed", s => s.stepName = "outer" );
		} );
		AddScriptAsset( removerName, steps => {
			AddRemoveStep( steps );
			AddStep<SyviLiaHiScriptActionEventFtueStep>( steps, "passed", s => s.stepName = "removed" );
		} );
	}

	static ZGDfiHiScriptManager BootToMenuWithScript( TestWorld world ) {
		world.BootToMenu( AddScriptAssets );
		return ZScriptEgoist<ZGDfiHiScriptManager>.sharedInstance;
	}

	static ZSection core { get { return ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.coreSection; } }

	[Fact]
	public void ProfileScriptRunsAgainOnEachStartUntilItsLastStepTakesItOffTheProfile() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			core.SetupNextArrayValue( scriptName, "running_scripts" );
			ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();

			var passed = new List<string>();
			for ( int start = 0; start < 2; start++ ) {
				ZGDfiHiScriptManager manager = BootToMenuWithScript( world );
				ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventFtueStepPassed += passed.Add;
				TestWorld.Step( 1 );
				Assert.True( manager.TryFindScript( scriptName ).isBegun );
				ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventMenuScreenStart( ZGDfiMenuScreenType.Root );
				Assert.Empty( passed );
			}

			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventMenuScreenStart( ZGDfiMenuScreenType.ArenaSelect );
			Assert.Equal( new[] { "arena" }, passed );
			Assert.Null( ZScriptEgoist<ZGDfiHiScriptManager>.sharedInstance.TryFindScript( scriptName ) );
			// Taken off the saved profile: the next start does not run it.
			Assert.Null( BootToMenuWithScript( world ).TryFindScript( scriptName ) );
		}
	}

	[Fact]
	public void StepThatRunsAScriptWaitsForItsEndAndEndingItEarlyEndsTheInnerScript() {
		using ( TestWorld world = new TestWorld() ) {
			ZGDfiHiScriptManager manager = BootToMenuWithScript( world );
			var passed = new List<string>();
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventFtueStepPassed += passed.Add;
			manager.RunScript( outerName );
			TestWorld.Step( 1 );
			Assert.True( manager.TryFindScript( scriptName ).isBegun );
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventMenuScreenStart( ZGDfiMenuScreenType.ArenaSelect );
			Assert.Equal( new[] { "arena", "outer" }, passed );
			Assert.Null( manager.TryFindScript( outerName ) );

			manager.RunScript( outerName );
			ZGDfiHiScript inner = manager.TryFindScript( scriptName );
			manager.RemoveScript( outerName );
			Assert.False( inner.isBegun );
			Assert.Null( manager.TryFindScript( scriptName ) );

			// A step that removes another script goes on to the next step.
			manager.RunScript( scriptName );
			manager.RunScript( removerName );
			Assert.Equal( new[] { "arena", "outer", "removed" }, passed );
			Assert.Null( manager.TryFindScript( scriptName ) );
		}
	}
}
