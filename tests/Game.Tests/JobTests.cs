/*
 * Exercises the job framework on a fresh engine host per test: a parent job waiting on a child, a
 * force fetch of a job that never ends, breakable and unbreakable sequences, a family queue with
 * nested rivals, and a fiber on the schedule glob. Frames are driven by EngineHost.Step, mostly
 * through StepUntil.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JalriNor;
using JalriNor.Global;
using JalriNor.Skeleton;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior( DisableTestParallelization = true )]

// The job framework as the program uses it: coroutines on scripts lent by the JalriNorJobManager glob.
public class JobTests {
	/// <summary>
	/// Fetches at once in DoBegin with the given success, so a sequence meets a finished success or
	/// failure without waiting a frame.
	/// </summary>
	class Answer : ZJob<ZAnsSimple> {
		private readonly bool _isSuccessful;
		public Answer( bool isSuccessful ) { _isSuccessful = isSuccessful; }
		protected override void DoBegin() { Fetch( new ZAnsSimple( _isSuccessful ) ); }
	}

	/// <summary>
	/// After fetching its child's result the coroutine counts ticks forever, so ticks shows whether
	/// the coroutine still runs once the job is fetched.
	/// </summary>
	class Parent : ZJobSimple<ZAnsSimple> {
		public ZIJob child;
		public int ticks;
		protected override ZAnsSimple CreateForceFetchAns( bool ansCode ) { return new ZAnsSimple( ansCode ); }
		protected override void DoBegin() { StartCoroutine( CoRun() ); }
		private IEnumerator CoRun() {
			if ( child != null ) {
				yield return BeginAndWaitJob( child );
				Fetch( new ZAnsSimple( child.isSuccessful ) );
			}
			while ( true ) {
				ticks++;
				yield return null;
			}
		}
		/// <summary>
		/// A fetch made after a force fetch; the test expects the failed answer to stay.
		/// </summary>
		public void LateFetch() { Fetch( new ZAnsSimple( true ) ); }
	}

	class Rival : ZJob<ZAnsSimple> {
		public ZJobContainerFamilyQueue<ZIJob> queue;
		public Rival inner;
		public string name;
		public List<string> log;
		/// <summary>
		/// The coroutine starts only when the queue runs this callback.
		/// </summary>
		protected override void DoBegin() { queue.Add( this, () => StartCoroutine( CoRun() ) ); }
		private IEnumerator CoRun() {
			log.Add( name );
			if ( inner != null ) {
				yield return BeginAndWaitJob( inner );
			}
			yield return null;
			Fetch( new ZAnsSimple( true ) );
		}
	}

	static Transform Boot() {
		EngineHost.Reset();
		Transform globs = new GameObject( "globs" ).transform;
		ZIGlob jobManager = ZScriptGlob<JalriNorJobManager>.CreateInstance( globs );
		jobManager.Load();
		jobManager.PostLoad();
		return globs;
	}

	/// <summary>
	/// Steps at most 100 frames, checking before each, then asserts, so a condition that never
	/// holds fails the test instead of hanging it.
	/// </summary>
	static void StepUntil( Func<bool> done ) {
		for ( int i = 0; i < 100 && !done(); i++ ) {
			EngineHost.Step();
		}
		Assert.True( done() );
	}

	[Fact]
	public void JobTreeFetchesThroughPooledScriptsAndAForceFetchEndsAJob() {
		Transform globs = Boot();
		Parent parent = new Parent { child = new ZJobWaitTick() };
		parent.Begin();
		Assert.False( parent.isFetched );
		StepUntil( () => parent.isFetched );
		Assert.True( parent.isSuccessful );
		Assert.Same( parent, parent.child.GetParentJob() );
		// Both lent scripts went back to the pool.
		Assert.Equal( 2, globs.GetChild( 0 ).Find( "_pool" ).childCount );

		Parent endless = new Parent();
		endless.Begin();
		// One step lets the coroutine start counting before the force fetch; ticks read afterwards
		// must not grow.
		EngineHost.Step();
		endless.ForceFetch( false );
		int ticks = endless.ticks;
		endless.LateFetch();
		EngineHost.Step();
		Assert.True( endless.isFetched );
		Assert.False( endless.isSuccessful );
		Assert.Equal( ticks, endless.ticks );
	}

	[Fact]
	public void BreakableSequenceStopsAtItsFirstFailureAndUnbreakableGoesOn() {
		Boot();
		int after = 0;
		// The Answer(false) in the middle ends the breakable sequence, so the counting function
		// never runs and after stays 0.
		ZJobSequenceBreakable breakable = new ZJobSequenceBreakable( new ZIJob[] { new ZJobWaitTick(), new Answer( false ), new ZJobCallFunc( () => after++ ) } );
		breakable.Begin();
		StepUntil( () => breakable.isFetched );
		Assert.False( breakable.isSuccessful );
		Assert.Equal( 0, after );

		// The failure comes first, yet the wait and the function still run, moving after from 0 to
		// 1, while the sequence still answers failure.
		ZJobSequenceUnbreakable unbreakable = new ZJobSequenceUnbreakable( new Answer( false ), new ZJobWaitTick(), new ZJobCallFunc( () => after++ ) );
		unbreakable.Begin();
		StepUntil( () => unbreakable.isFetched );
		Assert.False( unbreakable.isSuccessful );
		Assert.Equal( 1, after );
	}

	[Fact]
	public void RivalQueueRunsOneFamilyAtATimeAndNestedRivalsDoNotDeadlock() {
		Boot();
		var queue = new ZJobContainerFamilyQueue<ZIJob>();
		var log = new List<string>();
		Rival outer = new Rival { queue = queue, log = log, name = "outer" };
		outer.inner = new Rival { queue = queue, log = log, name = "inner", inner = new Rival { queue = queue, log = log, name = "innermost" } };
		Rival other = new Rival { queue = queue, log = log, name = "other" };
		// outer begins first, so other is logged only after outer, inner and innermost.
		outer.Begin();
		other.Begin();
		// The program ticks the queue each frame (JalriNorPhotonManager.Update).
		StepUntil( () => {
			queue.TickContainer();
			if ( log.Contains( "other" ) ) {
				Assert.True( outer.isFetched );
			}
			return other.isFetched;
		} );
		Assert.Equal( new[] { "outer", "inner", "innermost", "other" }, log );
	}

	/// <summary>
	/// Shared by both fiber runs: the second run starts from the 3 the first left.
	/// </summary>
	int _fiberTicks;

	IEnumerator CoCount( object limit ) {
		for ( ; _fiberTicks < (int)limit; _fiberTicks++ ) {
			yield return null;
		}
	}

	[Fact]
	public void ScheduledFiberRunsUnderFramesEndsOnItsOwnOrByTryEnd() {
		EngineHost.Reset();
		ZIGlob glob = ZScriptGlob<ZScheduleManager>.CreateInstance( new GameObject( "globs" ).transform );
		glob.Load();
		ZScheduleManager schedule = (ZScheduleManager)glob;
		// One delegate value is passed to every schedule call, which finds the fiber by it.
		Func<object, IEnumerator> fiber = CoCount;

		schedule.BeginFiber( fiber, 3 );
		Assert.True( schedule.IsFiberScheduled( fiber ) );
		StepUntil( () => !schedule.IsFiberScheduled( fiber ) );
		Assert.Equal( 3, _fiberTicks );

		schedule.BeginFiber( fiber, 1000 );
		EngineHost.Step();
		schedule.TryEndFiber( fiber );
		Assert.False( schedule.IsFiberScheduled( fiber ) );
		int ticks = _fiberTicks;
		EngineHost.Step();
		EngineHost.Step();
		Assert.Equal( ticks, _fiberTicks );
		schedule.TryEndFiber( fiber );
	}
}
