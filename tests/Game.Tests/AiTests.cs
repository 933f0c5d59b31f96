/*
 * Tests that a bot steers itself through its cursor's patterns in a small match built in code.
 * Match builds the arena, a conductor and a trigger lane, then an actor prefab whose cursor child
 * gets the caller's patterns. It spawns a human in slot 0 and an AI bot in slot 1, narrows
 * collisions and begins the match. Each test then steps the world and checks the bot's order pool,
 * state mask or health.
 */
using JalriNor.Model;
using UnityEngine;
using Xunit;

// A bot built as a pseudo-network or training match builds it (SetupActorLocal with isAi) picks the first
// pattern, by name, whose conditions hold, and acts through orders in its actor's order pool.
public class AiTests {
	/// <summary>
	/// Makes a trigger box of the given size, with a rigidbody and a lane component, for the
	/// cursors' triggers to meet.
	/// </summary>
	static void Lane( string name, Vector3 position, Vector3 size ) {
		GameObject go = new GameObject( name );
		go.transform.position = position;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = true;
		go.AddComponent<Rigidbody>();
		go.AddComponent<RenlaVanLane>();
	}

	// The arena's layer matrix: a lane meets cursors only.
	static void LaneLayers() {
		// Looks up colliders as they are when called, so it must run after the spawns that create
		// the actors' colliders.
		foreach ( RenlaVanLane lane in (RenlaVanLane[])Object.FindObjectsOfType( typeof( RenlaVanLane ) ) ) {
			foreach ( Collider other in (Collider[])Object.FindObjectsOfType( typeof( Collider ) ) ) {
				if ( other.GetComponent<RenlaVanCursor>() == null ) {
					Physics.IgnoreCollision( lane.GetComponent<Collider>(), other );
				}
			}
		}
	}

	/// <summary>
	/// Adds a named child under parent and returns the added component, so patterns and conditions
	/// nest by hierarchy.
	/// </summary>
	static T Under<T>( GameObject parent, string name ) where T : Component {
		GameObject go = new GameObject( name );
		go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	// The actor prefab's cursor, with its patterns; a match of a human and a bot from that prefab, on a ground lane.
	static ZGDfiActor[] Match( System.Action<GameObject> addPatterns, float humanX, float botX ) {
		GpScene.Arena();
		new GameObject( "conductor" ).AddComponent<RenlaVanConductor>();
		Lane( "lane_ground", new Vector3( 0f, 0.5f, 0f ), new Vector3( 30f, 1f, 1f ) );
		GameObject prefab = GpScene.ActorPrefab( actor => {
			GameObject cursor = new GameObject( "cursor" );
			cursor.transform.parent = actor.transform;
			cursor.AddComponent<SphereCollider>().isTrigger = true;
			cursor.AddComponent<Rigidbody>();
			// The patterns are added before the cursor component, so they are already children of
			// the cursor when it is added.
			addPatterns( cursor );
			cursor.AddComponent<RenlaVanCursor>();
		} );
		// Set on the prefab before the two spawns that are built from it.
		prefab.GetComponentsInChildren<ZGDfiImpactHit>( true )[0].GetStat( "Damage" ).baseValue = 10f;
		ZGDfiActor human = GpScene.Spawn( prefab, 0, humanX, 0, false );
		// The bot gets a null motion block and isAi true; the human gets block 0.
		ZGDfiActor bot = GpScene.Spawn( prefab, 1, botX, null, true );
		GpScene.Layers();
		LaneLayers();
		TestWorld.Step( 2 );
		GpScene.gp.Begin();
		return new[] { human, bot };
	}

	// Shield while an enemy's hit is coming.
	[Fact]
	public void ABotShieldsWhenItsEnemyAttacksAndTakesNoDamage() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			ZGDfiActor bot = Match( cursor => {
				RenlaVanPattern shield = Under<RenlaVanPatternSchield>( cursor, "p1_shield" );
				// The field is non-public, so reflection sets it; if the name did not match,
				// GetField would return null and SetValue would throw.
				typeof( RenlaVanPatternSchield ).GetField( "_duration", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance ).SetValue( shield, 1f );
				Under<RenlaVanConditionEnemyAlive>( shield.gameObject, "c1_alive" );
				Under<RenlaVanConditionEnemyAttacking>( shield.gameObject, "c2_attacking" );
			}, 0.3f, -0.3f )[1];
			TestWorld.Step( 30 );
			bot.aspectRage.SetRage( 50f );
			// The hp is read after the setup steps, so the final equality checks only what happens
			// after the human's attack.
			float hp = bot.aspectHealth.curHpCount;

			GameplayTests.Tap( KeyCode.LeftShift );
			Assert.True( TestWorld.StepUntil( () => bot.headStateMask.isShielded, 30 ) );
			TestWorld.Step( 10 );
			Assert.Equal( hp, bot.aspectHealth.curHpCount );
		}
	}

	// Attack when the enemy is reachable, otherwise follow it.
	[Fact]
	public void ABotFollowsItsEnemyThenAttacksItThroughOrders() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			ZGDfiActor[] actors = Match( cursor => {
				RenlaVanPattern attack = Under<RenlaVanPatternAttackSimple>( cursor, "p1_attack" );
				Under<RenlaVanConditionEnemyAlive>( attack.gameObject, "c1_alive" );
				RenlaVanConditionEnemyReachable reach = Under<RenlaVanConditionEnemyReachable>( attack.gameObject, "c2_reach" );
				// Widens the reachable condition's side padding to 1.5, so the attack pattern
				// holds near the enemy; the final distance check allows up to 2.5.
				typeof( RenlaVanConditionEnemyReachable ).GetField( "_paddingSide", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance ).SetValue( reach, 1.5f );
				RenlaVanPattern follow = Under<RenlaVanPatternFollowEnemy>( cursor, "p2_follow" );
				Under<RenlaVanConditionEnemyAlive>( follow.gameObject, "c1_alive" );
			}, 6f, -4f );
			ZGDfiActor human = actors[0], bot = actors[1];

			// The enemy is out of reach at first, so only the follow pattern can produce this move
			// order within 120 frames.
			Assert.True( TestWorld.StepUntil( () => bot.orderPool.orderMove != null, 120 ) );
			Assert.Equal( ZDirHoriz.Right, bot.orderPool.orderMove.contextAsMove.dirHoriz );
			// Then, within 600 frames, the attack pattern's prep order appears once its reach
			// condition holds.
			Assert.True( TestWorld.StepUntil( () => bot.orderPool.orderAttackPrep != null, 600 ) );
			Assert.True( Mathf.Abs( bot.transform.position.x - human.transform.position.x ) < 2.5f );
		}
	}
}
