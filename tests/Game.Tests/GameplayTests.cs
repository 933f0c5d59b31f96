using JalriNor.Model;
using JalriNor.Skeleton;
using UnityEngine;
using Xunit;

// The scene's part of a match, done in code: the arena's gameplay controller (its module container holding the
// control module with a keyboard control prefab), a ground and a respawn point, and an actor prefab holding what
// the actor's classes look up. Players and actors are then built through ZGDfiBuilderLevel as a match build does.
static class GpScene {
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

	public static T Trigger<T>( GameObject go, float size ) where T : Component {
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
		go.AddComponent<CharacterController>().height = 1f;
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
		Trigger<ZGDfiActorLandTrigger>( Child( go, "land_trigger" ), 0.2f ).transform.localPosition = new Vector3( 0f, -0.5f, 0f );
		Trigger<ZGDfiDefenceTrigger>( Child( go, "defence_trigger" ), 1f );
		Trigger<ZGDfiActorDeathTrigger>( Child( go, "death_trigger" ), 0.2f );
		// the hit of the attacks, delivered by the offence trigger in the hit actions' windows
		GameObject goHit = Child( actions, "offence_trigger" );
		ZGDfiOffenceTrigger offence = Trigger<ZGDfiOffenceTrigger>( goHit, 1f );
		ZGDfiImpactHit hit = goHit.AddComponent<ZGDfiImpactHit>();
		hit.applyType = ZGDfiImpact.ApplyType.Enemies;
		// The clips: 0.2 s each, but for the stands, rises, falls, charges, shields and deaths, which last until their mode
		// ends them. Shields and deaths hold their state masks, a dash its own and its velocity; a hit hits in its clip's
		// second half.
		foreach ( string n in actionNames ) {
			ZGDfiActionActor action = Child( go, n ).AddComponent<ZGDfiActionActor>();
			bool isLoop = n.StartsWith( "land_" ) || n == "air_crouch" || n.StartsWith( "air_jump_" ) && n != "air_jump_down"
				|| n == "air_falling" || n.StartsWith( "shield_" ) || n.StartsWith( "death_" ) || n.EndsWith( "_charge" );
			action.duration = isLoop ? 0f : 0.2f;
			action.hasStateMask = n.StartsWith( "shield_" ) || n.StartsWith( "death_" ) || n == "dash_move";
			action.stateMask.isShielded = n.StartsWith( "shield_" );
			action.stateMask.isAlive = !n.StartsWith( "death_" );
			action.stateMask.isGravityEnabled = n != "dash_move";
			action.shouldSetVelocity = n == "dash_move";
			action.velocity = new Vector2( 12f, 0f );
			if ( n.StartsWith( "attack_" ) && n.EndsWith( "_hit" ) ) {
				action.offenceTrigger = offence;
				action.impactHit = hit;
				action.hitTimeBegin = 0.1f;
				action.hitTimeEnd = 0.2f;
			}
		}
		if ( addCursor != null ) {
			addCursor( go );
		}
		return go;
	}

	// The arena's layer matrix: a defence trigger meets offence triggers only, a death trigger the death zone only, and
	// actors pass through each other.
	public static void Layers() {
		Collider[] colliders = (Collider[])Object.FindObjectsOfType( typeof( Collider ) );
		foreach ( Collider a in colliders ) {
			foreach ( Collider b in colliders ) {
				bool meets = a.GetComponent<ZGDfiDefenceTrigger>() != null ? b.GetComponent<ZGDfiOffenceTrigger>() != null
					: a.GetComponent<ZGDfiActorDeathTrigger>() != null ? b.name == "death_zone" : !( a is CharacterController && b is CharacterController );
				if ( !meets ) {
					Physics.IgnoreCollision( a, b );
				}
			}
		}
	}

	// As the FFA (or the challenge) build does for slot i: player, actor from the prefab at the given place, local setup.
	public static ZGDfiActor Spawn( GameObject prefab, int slot, float x, int? motionBlock, bool isAi,
		NorroRel.ZCharacterType characterType = NorroRel.ZCharacterType.Wolf, NorroRel.ZGpModeType modeType = NorroRel.ZGpModeType.Ffa ) {
		ZGDfiPlayer player = builder.BuildPlayerBase( slot, characterType, 1000, 0, null, "p" + slot, false, 0 );
		ZGDfiActor actor = builder.BuildActorBase( prefab, characterType, player );
		actor.transform.position = new Vector3( x, 0.5f, 0f );
		gp.GetModule<ZGDfiGpModuleStaff>().ConnectPlayer( player );
		builder.SetupPlayerLocal( player, modeType );
		builder.SetupActorLocal( actor, motionBlock, isAi );
		return actor;
	}
}

// The gameplay rules on actors built as a local match builds them.
public class GameplayTests {
	// Keys move, jump and dash the actor; where it lands, it stays.
	[Fact]
	public void KeysBecomeOrdersThatMoveJumpAndDashTheActorWhichStaysWhereItLands() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			GpScene.Arena();
			ZGDfiActor actor = GpScene.Spawn( GpScene.ActorPrefab(), 0, 0f, 0, false );
			actor.transform.position = new Vector3( 0f, 3f, 0f );
			GpScene.Layers();
			TestWorld.Step( 2 );
			GpScene.gp.Begin();
			Assert.True( TestWorld.StepUntil( () => actor.isLanded, 60 ) );
			TestWorld.Step( 10 );
			Assert.Equal( 0.5f, actor.transform.position.y, 3 );

			Input.SetKey( KeyCode.A, true );
			TestWorld.Step( 20 );
			Assert.Equal( ZGDfiOrder.Type.Move, actor.orderPool.orderMove.type );
			Assert.Equal( ZDirHoriz.Left, actor.orderPool.orderMove.contextAsMove.dirHoriz );
			Assert.True( actor.transform.position.x < -0.5f, "x " + actor.transform.position.x );
			Input.SetKey( KeyCode.A, false );
			TestWorld.Step( 2 );
			Assert.Null( actor.orderPool.orderMove );

			float y = actor.transform.position.y;
			Tap( KeyCode.W );
			Assert.True( TestWorld.StepUntil( () => !actor.isLanded, 30 ) );
			Assert.True( actor.transform.position.y > y );
			// Gravity brings it down again.
			Assert.True( TestWorld.StepUntil( () => actor.curVelocityY < 0f, 120 ) );
			Assert.True( TestWorld.StepUntil( () => actor.isLanded, 120 ) );

			// A dash spends rage and runs the actor forward, and braking stops it after.
			actor.aspectRage.SetRage( 50f );
			float x = actor.transform.position.x;
			Tap( KeyCode.E );
			Assert.Equal( 40f, actor.aspectRage.rageCount );
			Assert.True( TestWorld.StepUntil( () => actor.curVelocityX == 0f, 60 ) );
			Assert.True( actor.transform.position.x > x + 2f, "x " + actor.transform.position.x );
			Assert.Equal( 0.5f, actor.transform.position.y, 3 );
		}
	}

	// An attack tap while the dash still moves is the dash attack, not the land combo.
	[Fact]
	public void AnAttackTapDuringADashsMoveIsADashAttack() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			GpScene.Arena();
			ZGDfiActor actor = GpScene.Spawn( GpScene.ActorPrefab(), 0, 0f, 0, false );
			GpScene.Layers();
			TestWorld.Step( 2 );
			GpScene.gp.Begin();
			Assert.True( TestWorld.StepUntil( () => actor.isLanded, 60 ) );
			int dashAttacks = 0;
			string attack = null;
			ZGDfiEventDispatcher.sharedInstance.eventActorDashAttack += a => dashAttacks++;
			ZGDfiEventDispatcher.sharedInstance.eventActorUseAttack += ( a, name ) => attack = name;

			actor.aspectRage.SetRage( 50f );
			Tap( KeyCode.E );
			Tap( KeyCode.LeftShift );
			TestWorld.Step( 30 );
			Assert.Equal( 1, dashAttacks );
			Assert.Equal( "DashAttack", attack );
		}
	}

	internal static void Tap( KeyCode key ) {
		Input.SetKey( key, true );
		TestWorld.Step( 2 );
		Input.SetKey( key, false );
		TestWorld.Step( 4 );
	}

	// Actors start with their character's MaxHp. Three quick attack taps chain the combo's three hits, each through the
	// defence; a shield blocks the next; a strong enough hit kills, and the dead actor comes back at a respawn point.
	[Fact]
	public void ComboHitsDamageThroughDefenceNotThroughAShieldAndAKillRespawnsAndCountsFrags() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			GpScene.Arena();
			GameObject prefab = GpScene.ActorPrefab();
			prefab.GetComponentsInChildren<ZGDfiImpactHit>( true )[0].GetStat( "Damage" ).baseValue = 10f;
			ZGDfiActor attacker = GpScene.Spawn( prefab, 0, -0.3f, 0, false, NorroRel.ZCharacterType.Bigfoot );
			ZGDfiActor defender = GpScene.Spawn( prefab, 1, 0.3f, 1, false, NorroRel.ZCharacterType.Grim );
			GpScene.Layers();
			TestWorld.Step( 2 );
			GpScene.gp.Begin();
			TestWorld.Step( 10 );
			Assert.Equal( 130f, attacker.aspectHealth.curHpCount );
			Assert.Equal( 90f, defender.aspectHealth.curHpCount );
			defender.GetStat( "Defence" ).baseValue = 40f;
			ZGDfiEventDispatcher events = ZGDfiEventDispatcher.sharedInstance;
			int hits = 0, combos = 0;
			events.eventActorBeginHit += ( actor, hit ) => hits += actor == attacker ? 1 : 0;
			events.eventActorAttackCombo += actor => combos++;

			float damage = attacker.GetComponentInChildren<ZGDfiImpactHit>().damage;
			Tap( KeyCode.LeftShift );
			Tap( KeyCode.LeftShift );
			Tap( KeyCode.LeftShift );
			TestWorld.Step( 20 );
			Assert.Equal( new[] { 3, 2 }, new[] { hits, combos } );
			Assert.Equal( 90f - 3 * damage * 0.6f, defender.aspectHealth.curHpCount, 3 );

			float hp = defender.aspectHealth.curHpCount;
			defender.aspectRage.SetRage( 50f );
			Input.SetKey( KeyCode.Keypad2, true );
			Assert.True( TestWorld.StepUntil( () => defender.headStateMask.isShielded, 120 ) );
			Tap( KeyCode.LeftShift );
			TestWorld.Step( 20 );
			Assert.Equal( 4, hits );
			Assert.Equal( hp, defender.aspectHealth.curHpCount );
			Input.SetKey( KeyCode.Keypad2, false );
			Assert.True( TestWorld.StepUntil( () => !defender.headStateMask.isShielded, 60 ) );

			attacker.GetComponentInChildren<ZGDfiImpactHit>().GetStat( "Damage" ).baseValue = 500f;
			Tap( KeyCode.LeftShift );
			Assert.True( TestWorld.StepUntil( () => !defender.isAlive, 30 ) );
			TestWorld.Step( 2 );
			Assert.Equal( new[] { 1, 1, 0 }, new[] { attacker.player.frags, attacker.player.kills, attacker.player.deaths } );
			Assert.Equal( new[] { 0, 0, 1 }, new[] { defender.player.frags, defender.player.kills, defender.player.deaths } );
			Assert.True( defender.transform.position.y < -50f );
			Assert.True( TestWorld.StepUntil( () => defender.isAlive, 400 ) );
			Assert.Equal( 90f, defender.aspectHealth.curHpCount );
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

			// An impact that attaches a clone of its state impact to each object it visits clones nothing for one with
			// no impact aspect.
			ZGDfiImpactAttachClone attach = GpScene.Child( prefabBonus, "attach" ).AddComponent<ZGDfiImpactAttachClone>();
			attach.innerImpact = GpScene.Child( attach.gameObject, "state" ).AddComponent<ZGDfiImpactStateGroup>();
			System.Func<int> states = () => Object.FindObjectsOfType( typeof( ZGDfiImpactStateGroup ) ).Length;
			int before = states();
			attach.Visit( goPlatform );
			Assert.Equal( before, states() );
			attach.Visit( actor.gameObject );
			Assert.Equal( before + 1, states() );
		}
	}

	// Falling into a death zone is a death by death zone: with no hitter, the victim's own frag is taken.
	[Fact]
	public void ADeathZoneKillsTakesTheVictimsFragAndTheActorRespawns() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			GpScene.Arena();
			ZGDfiActor actor = GpScene.Spawn( GpScene.ActorPrefab(), 0, -15f, 0, false );
			GameObject zone = new GameObject( "death_zone" );
			zone.transform.position = new Vector3( -22f, -2f, 0f );
			zone.AddComponent<BoxCollider>().isTrigger = true;
			zone.GetComponent<BoxCollider>().size = new Vector3( 4f, 2f, 4f );
			GpScene.Layers();
			bool? byDeathZone = null;
			ZGDfiEventDispatcher.sharedInstance.eventActorDie += ( victim, killer, isByDeathZone ) => byDeathZone = isByDeathZone;
			TestWorld.Step( 2 );
			GpScene.gp.Begin();
			TestWorld.Step( 2 );

			// Off the ground's left end, into the zone.
			Input.SetKey( KeyCode.A, true );
			Assert.True( TestWorld.StepUntil( () => !actor.isAlive, 120 ) );
			Input.SetKey( KeyCode.A, false );
			Assert.True( byDeathZone );
			Assert.Equal( new[] { -1, 1 }, new[] { actor.player.frags, actor.player.deaths } );
			Assert.True( TestWorld.StepUntil( () => actor.isAlive, 400 ) );
			Assert.Equal( 0f, actor.transform.position.x );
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

	// A gamepad control stops hearing the gamepad manager, which outlives scenes, once its object goes.
	[Fact]
	public void ADestroyedGamepadControlLeavesTheGamepadManager() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			GameObject go = new GameObject( "control_gamepad" );
			go.AddComponent<SyviLiaControlGamepad>();
			TestWorld.Step( 1 );
			ZGDfiGamepadManager pads = ZGDfiGamepadManager.sharedInstance;
			System.Func<bool> listens = () => System.Array.Exists( System.Delegate.Combine( pads.eventGamepadAdd, pads.eventGamepadRemove ).GetInvocationList(),
				d => d.Target is SyviLiaControlGamepad );
			Assert.True( listens() );
			Object.Destroy( go );
			TestWorld.Step( 1 );
			Assert.False( listens() );
		}
	}
}
