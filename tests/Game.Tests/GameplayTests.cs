using JalriNor.Model;
using JalriNor.Skeleton;
using UnityEngine;
using Xunit;

// The scene's part of a match, done in code: the arena's gameplay controller (its module container holding the
// control module with a keyboard control prefab), a ground and a respawn point, and an actor prefab holding what
// the actor's classes look up. Players and actors are then built through ZGDfiBuilderLevel as a match build does.
static class GpScene {
	// An action of the actor prefab's action tree: it plays a few frames, as its animation would, then ends. Shield
	// and death actions last until the mode ends them, with the actor's state mask they hold pushed meanwhile, and
	// so do a smash's charge actions.
	class PrefabAction : ZGDfiAction {
		int _frames;
		ZGDfiActor.StateMask _mask;
		protected override void DoBegin() {
			_frames = 0;
			if ( name.StartsWith( "shield_" ) || name.StartsWith( "death_" ) ) {
				_mask = new ZGDfiActor.StateMask { owner = this, isShielded = name.StartsWith( "shield_" ), isAlive = !name.StartsWith( "death_" ) };
				transform.root.GetComponent<ZGDfiActor>().StateMaskPush( _mask );
			}
		}
		protected override void DoUpdate() {
			if ( ++_frames >= 3 && _mask == null && !name.EndsWith( "_charge" ) ) {
				End();
			}
		}
		protected override void DoEnd() {
			if ( _mask != null ) {
				transform.root.GetComponent<ZGDfiActor>().StateMaskPop( this );
				_mask = null;
			}
		}
	}

	static readonly string[] actionNames = ( "air_crouch air_fall_prep air_falling air_jump_double air_jump_down air_jump_up air_landing "
		+ "attack_air_simple_hit attack_air_simple_prep attack_air_smash_charge attack_air_smash_hit attack_air_ultimate attack_dash "
		+ "attack_land_smash_charge attack_land_smash_hit attack_land_ultimate dash_move dash_recover death_border death_hit "
		+ "hitted_air_hit hitted_air_prep hitted_air_recover hitted_getup hitted_strong hitted_land_1_prep hitted_land_1_hit "
		+ "hitted_land_1_recover hitted_land_2_prep hitted_land_2_hit hitted_land_2_recover land_run land_stand shield_air_falling "
		+ "shield_air_jump shield_land smash_full_charge attack_land_combo_1_prep attack_land_combo_1_hit attack_land_combo_2_hit "
		+ "attack_land_combo_3_hit attack_land_combo_1_recover attack_land_combo_2_recover attack_land_combo_3_recover respawn" ).Split( ' ' );

	public static ZGDfiBuilderLevel builder;
	public static ZGDfiGpController gp;

	public static GameObject Child( GameObject parent, string name ) {
		GameObject go = new GameObject( name );
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	// A prefab: an asset, not awake in the scene; its clones are.
	public static GameObject Prefab( string name ) {
		GameObject assets = GameObject.Find( "prefabs" ) ?? new GameObject( "prefabs" );
		assets.SetActive( false );
		return Child( assets, name );
	}

	static T Trigger<T>( GameObject go, float size ) where T : Component {
		go.AddComponent<Rigidbody>();
		go.AddComponent<BoxCollider>().size = new Vector3( size, size, size );
		go.GetComponent<Collider>().isTrigger = true;
		return go.AddComponent<T>();
	}

	public static void Arena() {
		builder = ZScriptEgoist<ZGDfiBuilderLevel>.sharedInstance;
		GameObject camera = new GameObject( "camera_fake" );
		camera.AddComponent<ZGDfiGpCamera>();
		Child( camera, "camera_main" ).AddComponent<Camera>();
		camera.transform.Find( "camera_main" ).gameObject.AddComponent<AudioSource>();

		GameObject goGp = new GameObject( "gp_controller" );
		goGp.SetActive( false );
		gp = goGp.AddComponent<ZGDfiGpController>();
		gp.goModuleContainer = Child( goGp, "modules" );
		GameObject prefabKeyboard = Prefab( "control_keyboard" );
		prefabKeyboard.AddComponent<ZGDfiControlKeyboard>();
		Child( gp.goModuleContainer, "control" ).AddComponent<ZGDfiGpModuleControl>().forcedPrefabControl = prefabKeyboard;
		goGp.SetActive( true );
		gp.gpConfig = new NorroRel.ZGpConfig();
		gp.AddModule<ZGDfiGpModuleStaff>();

		GameObject ground = new GameObject( "ground" );
		ground.layer = LayerMask.NameToLayer( TalmeTro.ZConst.layerNameGround );
		ground.transform.position = new Vector3( 0f, -0.5f, 0f );
		ground.AddComponent<BoxCollider>().size = new Vector3( 40f, 1f, 4f );
		new GameObject( "respawn_0" ).AddComponent<ZGDfiRespawnPoint>().transform.position = new Vector3( 0f, 5f, 0f );
	}

	public static GameObject ActorPrefab( System.Action<GameObject> addCursor = null ) {
		GameObject go = Prefab( "actor" );
		go.AddComponent<CharacterController>();
		go.AddComponent<ZGDfiActor>();
		go.AddComponent<ZGDfiOrderPool>();
		go.AddComponent<ZGDfiDriver>();
		go.AddComponent<ZGDfiAspectAction>();
		go.AddComponent<ZGDfiActorAspectHealth>();
		go.AddComponent<ZGDfiActorAspectRage>();
		go.AddComponent<ZGDfiActorAspectImpact>();
		go.AddComponent<ZGDfiActorAspectEnviron>();
		go.AddComponent<ZGDfiActorAspectGun>();
		GameObject actions = Child( go, "impacts_action" );
		// a charged smash adds to the actor's strength, which the hits under the action impacts turn into damage
		Child( actions, "smash_charge_strength_up" ).AddComponent<ZGDfiImpactMutatorActor>().statKey = ZGDfiActor.statKeyStrength;
		Child( actions, "enrage" ).AddComponent<ZGDfiImpactStateGroup>();
		Child( go, "impacts_state" );
		foreach ( string n in actionNames ) {
			Child( go, n ).AddComponent<PrefabAction>();
		}
		Trigger<ZGDfiActorLandTrigger>( Child( go, "land_trigger" ), 0.2f ).transform.localPosition = new Vector3( 0f, -0.5f, 0f );
		Trigger<ZGDfiDefenceTrigger>( Child( go, "defence_trigger" ), 1f );
		// the hit of a land attack, delivered by the offence trigger while the attack's action runs
		GameObject hit = Child( actions, "offence_trigger" );
		Trigger<ZGDfiOffenceTrigger>( hit, 1f );
		hit.AddComponent<ZGDfiImpactHit>().applyType = ZGDfiImpact.ApplyType.Enemies;
		if ( addCursor != null ) {
			addCursor( go );
		}
		return go;
	}

	// The arena's layer matrix: a defence trigger meets offence triggers only.
	public static void Layers() {
		foreach ( ZGDfiDefenceTrigger defence in (ZGDfiDefenceTrigger[])Object.FindObjectsOfType( typeof( ZGDfiDefenceTrigger ) ) ) {
			foreach ( Collider other in (Collider[])Object.FindObjectsOfType( typeof( Collider ) ) ) {
				if ( other.GetComponent<ZGDfiOffenceTrigger>() == null ) {
					Physics.IgnoreCollision( defence.GetComponent<Collider>(), other );
				}
			}
		}
	}

	// As the FFA build does for slot i: player, actor from the prefab at the given place, local setup.
	public static ZGDfiActor Spawn( GameObject prefab, int slot, float x, int? motionBlock, bool isAi ) {
		ZGDfiPlayer player = builder.BuildPlayerBase( slot, NorroRel.ZCharacterType.Wolf, 1000, 0, null, "p" + slot, false, 0 );
		ZGDfiActor actor = builder.BuildActorBase( prefab, NorroRel.ZCharacterType.Wolf, player );
		actor.transform.position = new Vector3( x, 0.5f, 0f );
		gp.GetModule<ZGDfiGpModuleStaff>().ConnectPlayer( player );
		builder.SetupPlayerLocal( player, NorroRel.ZGpModeType.Ffa );
		builder.SetupActorLocal( actor, motionBlock, isAi );
		return actor;
	}
}

// Job 6: the gameplay rules on actors built as a local match builds them.
public class GameplayTests {
	[Fact]
	public void KeysBecomeOrdersThatMoveTheActor() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			GpScene.Arena();
			ZGDfiActor actor = GpScene.Spawn( GpScene.ActorPrefab(), 0, 0f, 0, false );
			GpScene.Layers();
			TestWorld.Step( 2 );
			GpScene.gp.Begin();
			Assert.True( TestWorld.StepUntil( () => actor.isLanded, 60 ) );

			Input.SetKey( KeyCode.A, true );
			TestWorld.Step( 20 );
			Assert.Equal( ZGDfiOrder.Type.Move, actor.orderPool.orderMove.type );
			Assert.Equal( ZDirHoriz.Left, actor.orderPool.orderMove.contextAsMove.dirHoriz );
			Assert.True( actor.transform.position.x < -0.5f, "x " + actor.transform.position.x );
			Input.SetKey( KeyCode.A, false );
			TestWorld.Step( 2 );
			Assert.Null( actor.orderPool.orderMove );

			float y = actor.transform.position.y;
			Input.SetKey( KeyCode.W, true );
			TestWorld.Step( 5 );
			Input.SetKey( KeyCode.W, false );
			Assert.False( actor.isLanded );
			Assert.True( actor.transform.position.y > y );
			// Gravity brings it down again.
			Assert.True( TestWorld.StepUntil( () => actor.curVelocityY < 0f, 120 ) );
		}
	}

	[Fact]
	public void AHitDamagesThroughDefenceNotThroughAShieldAndAKillRespawnsAndCountsFrags() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			GpScene.Arena();
			GameObject prefab = GpScene.ActorPrefab();
			ZGDfiActor attacker = GpScene.Spawn( prefab, 0, -0.3f, 0, false );
			ZGDfiActor defender = GpScene.Spawn( prefab, 1, 0.3f, 1, false );
			GpScene.Layers();
			TestWorld.Step( 2 );
			GpScene.gp.Begin();
			TestWorld.Step( 10 );
			defender.GetStat( "MaxHp" ).baseValue = 100f;
			defender.aspectHealth.SetHp( 100f );
			defender.GetStat( "Defence" ).baseValue = 40f;

			ZGDfiImpactHit hit = attacker.GetComponentInChildren<ZGDfiImpactHit>();
			hit.ownerActor = attacker;
			hit.GetStat( "Damage" ).baseValue = 50f;
			ZGDfiOffenceTrigger offence = hit.GetComponent<ZGDfiOffenceTrigger>();
			System.Action strike = () => {
				hit.ClearHittedActors();
				offence.Activate( hit );
				TestWorld.Step( 1 );
				offence.Deactivate();
				TestWorld.Step( 1 );
			};
			strike();
			Assert.Equal( 70f, defender.aspectHealth.curHpCount );

			defender.aspectRage.SetRage( 50f );
			Input.SetKey( KeyCode.Keypad2, true );
			Assert.True( TestWorld.StepUntil( () => defender.headStateMask.isShielded, 120 ) );
			strike();
			Assert.Equal( 70f, defender.aspectHealth.curHpCount );
			Input.SetKey( KeyCode.Keypad2, false );
			TestWorld.StepUntil( () => !defender.headStateMask.isShielded, 60 );

			hit.GetStat( "Damage" ).baseValue = 500f;
			strike();
			TestWorld.Step( 5 );
			Assert.False( defender.isAlive );
			Assert.Equal( new[] { 1, 1, 0 }, new[] { attacker.player.frags, attacker.player.kills, attacker.player.deaths } );
			Assert.Equal( new[] { 0, 0, 1 }, new[] { defender.player.frags, defender.player.kills, defender.player.deaths } );
			Assert.True( defender.transform.position.y < -50f );
			Assert.True( TestWorld.StepUntil( () => defender.isAlive, 400 ) );
			Assert.Equal( 100f, defender.aspectHealth.curHpCount );
			// Back at the respawn point, (0, 5), and falling from there.
			Assert.Equal( 0f, defender.transform.position.x );
			Assert.InRange( defender.transform.position.y, 0f, 5f );
		}
	}

	[Fact]
	public void APlatformCarriesItsLandedActorToABonusWhosePickUpAppliesAndCountsIt() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			GpScene.Arena();
			ZGDfiActor actor = GpScene.Spawn( GpScene.ActorPrefab(), 0, -6f, 0, false );
			actor.transform.position = new Vector3( -6f, 4f, 0f );
			// The arena's parts: a platform moving 6 to the right, and at its end a bonus portal whose weights pick
			// the rage bonus, an asset holding its impact and its pick-up action.
			GameObject goPlatform = new GameObject( "platform" );
			goPlatform.layer = LayerMask.NameToLayer( TalmeTro.ZConst.layerNamePlatform );
			goPlatform.transform.position = new Vector3( -6f, 3f, 0f );
			goPlatform.AddComponent<BoxCollider>().size = new Vector3( 4f, 1f, 4f );
			ZGDfiPlatform platform = goPlatform.AddComponent<ZGDfiPlatform>();
			platform.offset = new Vector3( 6f, 0f, 0f );
			platform.waitTime = 30f;
			GameObject prefabBonus = GpScene.Prefab( "bonus_rage" );
			ZGDfiBonusUnit unit = prefabBonus.AddComponent<ZGDfiBonusUnit>();
			prefabBonus.GetComponent<SphereCollider>().isTrigger = true;
			unit.applyType = ZGDfiImpact.ApplyType.Everybody;
			unit.innerImpact = GpScene.Child( prefabBonus, "rage" ).AddComponent<ZGDfiImpactRage>();
			unit.innerImpact.GetStat( "DeltaRage" ).baseValue = 30f;
			GpScene.Child( prefabBonus, "pick_up" ).AddComponent<ZGDfiAction>();
			EngineHost.AddAsset( "bonus_rage", prefabBonus );
			GameObject goPortal = new GameObject( "bonus_portal" );
			goPortal.transform.position = new Vector3( 0f, 4f, 0f );
			goPortal.AddComponent<ZGDfiDriver>();
			ZGDfiBonusPortal portal = goPortal.AddComponent<ZGDfiBonusPortal>();
			GpScene.Child( goPortal, portal.actionNameCreate ).AddComponent<ZGDfiAction>();
			GpScene.Child( goPortal, portal.actionNameHighlight ).AddComponent<ZGDfiAction>();
			portal.weightBlock.RecreateEntries( new[] { "xp", "chest", "bonus_rage" } );
			portal.weightBlock.GetEntry( "bonus_rage" ).factor.baseValue = 1f;
			portal.bonusInitialInterval = 0.2f;
			portal.bonusCreateDelay = 0.2f;
			GpScene.Layers();
			GpScene.builder.ResetupPlatformsLocal();
			GpScene.builder.ResetupBonusPortalsLocal( true );
			TestWorld.Step( 2 );
			GpScene.gp.Begin();

			Assert.True( TestWorld.StepUntil( () => actor.player.bonuses == 1, 200 ) );
			Assert.Equal( 30f, actor.aspectRage.rageCount );
			Assert.Null( portal.curBonusUnit );
			// Carried to the platform's end, still standing on it.
			TestWorld.Step( 30 );
			Assert.Equal( platform, actor.aspectEnviron.curPlatform );
			Assert.InRange( actor.transform.position.x, -0.2f, 0.2f );
		}
	}

	[Fact]
	public void AHeldAttackChargesASmashWhoseHitIsStronger() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			GpScene.Arena();
			GameObject prefab = GpScene.ActorPrefab();
			prefab.GetComponentsInChildren<ZGDfiImpactHit>( true )[0].GetStat( "Damage" ).baseValue = 10f;
			ZGDfiActor actor = GpScene.Spawn( prefab, 0, 0f, 0, false );
			GpScene.Layers();
			TestWorld.Step( 2 );
			GpScene.gp.Begin();
			Assert.True( TestWorld.StepUntil( () => actor.isLanded, 60 ) );
			ZSmartFloat damage = actor.GetComponentInChildren<ZGDfiImpactHit>().GetStat( "Damage" );
			float before = damage.value;
			int smashes = 0;
			ZGDfiEventDispatcher.sharedInstance.eventActorAttackSmash += a => smashes++;

			Input.SetKey( KeyCode.LeftShift, true );
			TestWorld.Step( 30 );
			Input.SetKey( KeyCode.LeftShift, false );
			Assert.True( TestWorld.StepUntil( () => smashes == 1, 30 ) );
			// Stronger by the part of a full charge held: a full one (1.6 s) adds 50 strength, +50% of the base damage.
			Assert.InRange( damage.value - before, 0.5f, 4.9f );
		}
	}
}
