using System.Linq;
using JalriNor;
using JalriNor.Global;
using JalriNor.Skeleton;
using NorroRel;
using TalmeTro;
using UnityEngine;
using Xunit;

// Energy, the daily reward and purchases, on the guest profile the start makes. The menu scene's
// part (the "!context" object with the purchase factory and the data storages, the popup camera) is made here.
public class EconomyTests {
	static ZProfile profile { get { return ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile; } }

	static ZGDfiMenuJobPurchaseFactory CreateContext() {
		GameObject context = new GameObject( "!context" );
		context.AddComponent<ZGDfiMenuDataStoragePurchase>();
		context.AddComponent<ZGDfiMenuDataStorageDoubleXp>();
		context.AddComponent<ZGDfiMenuDataStorageCoinPack>();
		context.AddComponent<ZGDfiMenuDataStoragePremiumPack>();
		context.AddComponent<ZGDfiMenuDataStorageCharacter>();
		ZGDfiMenuJobPurchaseFactory factory = context.AddComponent<ZGDfiMenuJobPurchaseFactory>();
		factory.soundPurchaseComplete = context.AddComponent<AudioSource>();
		TestWorld.Step( 1 );
		return factory;
	}

	static T Run<T>( T job ) where T : ZIJob {
		job.Begin();
		Assert.True( TestWorld.StepUntil( () => job.isFetched ) );
		return job;
	}

	// Runs the engine clock (and so the synced game clock) forward a second a frame.
	static void Wait( int seconds ) {
		float step = EngineHost.stepSeconds;
		EngineHost.stepSeconds = 1;
		try {
			TestWorld.Step( seconds );
		}
		finally {
			EngineHost.stepSeconds = step;
		}
	}

	// Answers the alert on show with its button of that index.
	internal static void Answer( int btnIndex ) {
		ZGDfiAlertView alert = null;
		Assert.True( TestWorld.StepUntil( () => ( alert = Object.FindObjectsOfType( typeof( ZGDfiAlertView ) ).Cast<ZGDfiAlertView>().FirstOrDefault( a => a.isShown ) ) != null ) );
		alert.OnClick( ZGDfiPopupViewBtn.BtnType.Submit, btnIndex );
	}

	[Fact]
	public void EnergyAccruesAStepAtATimeAlsoAcrossARestartARefillFillsItAndTheDailyRewardPaysOnce() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			profile.RemoveEnergy( 3 );
			Assert.Equal( 1200, profile.TryGetProcess( "processs_energy_accum" ).duration.TotalSeconds );

			// The game is closed for 25 minutes: one step is earned and 5 minutes of the next.
			System.DateTime now = ZScriptEgoist<ZTimeManager>.sharedInstance.nowUtc;
			profile.coreSection.SetupValue( now.AddSeconds( -1500 ).ToString(), "energy_accum_start_time" );
			profile.coreSection.SetupValue( now.AddSeconds( -300 ).ToString(), "processs_energy_accum", "end_time" );
			ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
			world.BootToMenu();
			Assert.Equal( 4, profile.energyCount );
			Assert.InRange( profile.TryGetProcess( "processs_energy_accum" ).duration.TotalSeconds, 890, 900 );
			Wait( 900 );
			Assert.Equal( 5, profile.energyCount );
			Assert.Equal( 1200, profile.TryGetProcess( "processs_energy_accum" ).duration.TotalSeconds );

			ZGDfiMenuJobPurchaseFactory factory = CreateContext();
			int premium = profile.premiumCount;
			Run( factory.CreateJobPurchaseEnergy( 1, "" ) );
			Assert.Equal( 6, profile.energyCount );
			Assert.Equal( premium - ZConst.energyPricePremium, profile.premiumCount );
			Assert.Null( profile.TryGetProcess( "processs_energy_accum" ) );

			// The daily reward, due to a profile that never had one, once the menu allows it.
			MenuTests.SupplyAssets();
			GameObject prefab = new GameObject( "alert_view_daily_reward" );
			prefab.AddComponent<ZGDfiUiGridCellController>();
			prefab.AddComponent<AudioSource>();
			prefab.AddComponent<ZGDfiAlertViewDailyReward>();
			new GameObject( "spt_fading" ).AddComponent<UISlicedSprite>().transform.parent = prefab.transform;
			GameObject ok = new GameObject( "btn_ok" );
			ok.AddComponent<ZGDfiPopupViewBtn>();
			ok.AddComponent<ZGDfiPopupViewControl>().controlType = ZGDfiPopupViewControlType.Btn;
			ok.transform.parent = prefab.transform;
			EngineHost.AddAsset( "alert_view_daily_reward", prefab );
			int coins = profile.coinCount;
			ZScriptEgoist<ZGDfiDailyRewardManager>.sharedInstance.canGiveReward = true;
			Answer( 0 );
			Assert.Equal( coins + ZConst.GetDailyReward( 1 ), profile.coinCount );
			Wait( 5 );
			Assert.DoesNotContain( Object.FindObjectsOfType( typeof( ZGDfiAlertView ) ).Cast<ZGDfiAlertView>(), a => a.isShown );
		}
	}

	// Begins the job and answers its alert with the first button; the job fails.
	static void Refused( ZIJob job ) {
		job.Begin();
		Answer( 0 );
		Assert.True( TestWorld.StepUntil( () => job.isFetched ) );
		Assert.False( job.isSuccessful );
	}

	[Fact]
	public void CurrencyPurchasesPayTheBalanceAndGrantOrRefuseWhenShortAndLevelUpsPayTheirReward() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			MenuTests.SupplyAssets();
			ZGDfiMenuJobPurchaseFactory factory = CreateContext();
			Assert.True( Run( factory.CreateJobPurchaseCoinPackPremium( ZGDfiMenuCoinPackType.CoinPack0, "Bank", false ) ).isSuccessful );
			Assert.Equal( 1500, profile.coinCount );
			Assert.Equal( 20, profile.premiumCount );

			// Too dear: the not-enough alert, nothing charged or granted.
			Refused( factory.CreateJobPurchaseDoubleXpPremium( ZGDfiDoubleXpType.DoubleXp1, "", false ) );
			Assert.False( profile.isBoostingXp );
			Refused( factory.CreateJobPurchaseCharacter( ZCharacterType.Grim, ZGDfiMenuCurrencyType.Coin, "" ) );
			Assert.False( profile.GetIsCharacterUnlocked( ZCharacterType.Grim ) );
			Assert.Equal( 1500, profile.coinCount );
			profile.AddCoins( 3500 );
			Assert.True( Run( factory.CreateJobPurchaseCharacter( ZCharacterType.Grim, ZGDfiMenuCurrencyType.Coin, "" ) ).isSuccessful );
			Assert.True( profile.GetIsCharacterUnlocked( ZCharacterType.Grim ) );
			Assert.Equal( 0, profile.coinCount );

			// Two levels up (100 + 150 xp) pay const.json's 10 premium and a trait point each; low on energy, the
			// starter bundle is offered.
			profile.RemoveEnergy( 4 );
			profile.AddXp( ZCharacterType.Wolf, 260 );
			Assert.Equal( 3, profile.GetLevel( ZCharacterType.Wolf ) );
			Assert.Equal( 10, profile.GetXp( ZCharacterType.Wolf ) );
			Assert.Equal( 40, profile.premiumCount );
			Assert.Equal( 3, profile.GetTraitPoints( ZCharacterType.Wolf ) );
			profile.UpgradeTrait( ZCharacterType.Wolf, ZTraitType.Hp );
			profile.UpgradeTrait( ZCharacterType.Wolf, ZTraitType.Hp );
			profile.AddPremium( 140 );
			Assert.True( Run( factory.CreateJobPurchaseTraitResetPremium( ZCharacterType.Wolf, "" ) ).isSuccessful );
			Assert.Equal( 0, profile.GetTrait( ZCharacterType.Wolf, ZTraitType.Hp ) );
			Assert.Equal( 3, profile.GetTraitPoints( ZCharacterType.Wolf ) );
			ZGDfiBundle bundle = ZScriptEgoist<ZGDfiBundleManager>.sharedInstance.GetBundle();
			Assert.Equal( ZGDfiBundleNum.BundleStarter1, bundle.bundleNum );
			Assert.True( Run( factory.CreateJobPurchaseBundle( bundle, "Bundle" ) ).isSuccessful );
			Assert.Equal( 0, profile.premiumCount );
			Assert.Equal( 2000, profile.coinCount );
			Assert.Equal( 8, profile.energyCount );
		}
	}

	[Fact]
	public void RealMoneyPurchaseAnswersUnpaidAndGrantsNothingRestoreRestoresNothingAndAPaidPackEndsItsPromotion() {
		using ( TestWorld world = new TestWorld() ) {
			world.BootToMenu();
			MenuTests.SupplyAssets();
			ZGDfiMenuJobPurchaseFactory factory = CreateContext();
			Refused( factory.CreateJobPurchasePremiumPack( ZGDfiMenuPremiumPackType.PremiumPack0, ZGDfiPromotionNum.None, "Bank" ) );
			Assert.Equal( 50, profile.premiumCount );
			Assert.False( profile.hasPuschase );
			Assert.True( Run( new ZJobPurchaseRestore( ZLocUtility.DevString( "restoring" ) ) ).isSuccessful );
			Assert.False( profile.isDoubleCoin || profile.isFullGamePrivilege );

			// Paid (only a test can say so) under the premium x2 promotion: the pack and its extra, and the
			// promotion is over.
			ZGDfiPromotionManager promotions = ZScriptEgoist<ZGDfiPromotionManager>.sharedInstance;
			promotions.TryActivatePromotionDHud();
			Assert.Equal( ZGDfiPromotionNum.PremiumX2, promotions.promotion.promotionNum );
			Billing.BillingService.SetPaidForTest( "premium_pack_0" );
			Assert.True( Run( factory.CreateJobPurchasePremiumPack( ZGDfiMenuPremiumPackType.PremiumPack0, ZGDfiPromotionNum.PremiumX2, "Bank" ) ).isSuccessful );
			Assert.Equal( 250, profile.premiumCount );
			Assert.True( profile.hasPuschase );
			Assert.Null( promotions.promotion );
			Assert.Equal( ZGDfiPromotionNum.PremiumX2, profile.prevPromotionNum );
			Assert.Null( profile.TryGetProcess( "processs_promotion_activated" ) );
		}
	}
}
