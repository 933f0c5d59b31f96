using UnityEngine;
using JalriNor.Skeleton;
using System.Runtime.InteropServices;

/// <summary>
/// Reports sign-ups, app opens and purchases to the attribution tracker through its native plugin.
/// </summary>
public class ZGDfiMatManager : JalriNor.Skeleton.ZScriptGlob<ZGDfiMatManager> {

	//advertiser id와 conversion key값은 개발팀에서 받은 값입니다.
	[DllImport ("mobileapptracker")]
	static extern void initNativeCode(string advertiserId, string conversionKey);
	
	//전환 중복을 허여할 젼우 disable = false를 파라미터를 입력하면 되고, 허용하지 않을 경우 true값 입력
	[DllImport ("mobileapptracker")]
	static extern void setAllowDuplicates(bool allowDups);
	
	//debug모드를 활성화하면 사용자로그가 저장되고 2~3일 안정적으로 검증을 하실수있다. 운영시에는 false로 설정한다.
	[DllImport ("mobileapptracker")]
	static extern void setDebugMode(bool enable);
	
	//파트너로 서버to서버 리턴을 제공하고 있을 경우에 사용.
	[DllImport ("mobileapptracker")]
	static extern void setMATResponse();

	//사용자의 나이 정보를 입력하는 설정값.
	[DllImport ("mobileapptracker")]
	static extern void setAge(int age);

	//사용자 단말기의 Android ID를 인식하면 Android ID를 입력
	[DllImport ("mobileapptracker")]
	static extern void setAndroidId(string androidId);

	//enable = false 값 입력시 기기의 Advertising Identifier를 저장하지 않음, enable = true 때 Advertising Identifier를 저장.
	[DllImport ("mobileapptracker")]
	static extern void setAppAdTracking(bool enable);

	//값이 없는 경우에는 USD 값으로 고정됩니다. 값이 있는 경우에는 맨 앞 3글자를 인식합니다.
	[DllImport ("mobileapptracker")]
	static extern void setCurrencyCode(string currencyCode);

	//단말기 ID 값을 입력한다. (기본값은 setAppleVendorIdentifier을 사용)
	[DllImport ("mobileapptracker")]
	static extern void setDeviceId(string deviceId);

	//최대 길이가 100자가 되는 문자열 값을 입력한다.
	[DllImport ("mobileapptracker")]
	static extern void setEventAttribute1(string value);

	//최대 길이가 100자가 되는 문자열 값을 입력한다.
	[DllImport ("mobileapptracker")]
	static extern void setEventAttribute2(string value);

	//최대 길이가 100자가 되는 문자열 값을 입력한다.
	[DllImport ("mobileapptracker")]
	static extern void setEventAttribute3(string value);

	//최대 길이가 100자가 되는 문자열 값을 입력한다.
	[DllImport ("mobileapptracker")]
	static extern void setEventAttribute4(string value);

	//최대 길이가 100자가 되는 문자열 값을 입력한다.
	[DllImport ("mobileapptracker")]
	static extern void setEventAttribute5(string value);

	//product, product_group, hotel, flight, travel_occasion, vertical, destination 중 하나. MAT CONTENT ID 설명 참조. 
	[DllImport ("mobileapptracker")]
	static extern void setEventContentType(string contentType);

	//contentType이 입력되어있어야 하며, contentType에 해당되는 ID값을 입력 
	[DllImport ("mobileapptracker")]
	static extern void setEventContentId(string contentId);

	//최대 길이가 100자가 되는 값을 입력, YYYY-MM-DD hh:mm:ss 포맷으로 입력해야 됨.
	[DllImport ("mobileapptracker")]
	static extern void setEventDate1(string dateString);

	//최대 길이가 100자가 되는 값을 입력, YYYY-MM-DD hh:mm:ss 포맷으로 입력해야 됨.
	[DllImport ("mobileapptracker")]
	static extern void setEventDate2(string dateString);

	//게임에서 레벨을 추적할 시 단계 값 입력
	[DllImport ("mobileapptracker")]
	static extern void setEventLevel(int level);

	//수량 값을 입력 (설정이 되지 않을 경우는 Default 값은 'quantity = 1'
	[DllImport ("mobileapptracker")]
	static extern void setEventQuantity(int quantity);

	//평점 값을 입력
	[DllImport ("mobileapptracker")]
	static extern void setEventRating(float rating);

	//최대 길이가 100자가 되는 값을 입력
	[DllImport ("mobileapptracker")]
	static extern void setEventSearchString(string searchString);

	//true or false 값을 입력: 사용자가 기존 유저이면 true, 아닐경우 false
	[DllImport ("mobileapptracker")]
	static extern void setExistingUser(bool isExisting);

	//사용자의 페이스북 ID 값을 입력
	[DllImport ("mobileapptracker")]
	static extern void setFacebookUserId(string facebookUserId);

	//사용자의 성별 값을 입력
	[DllImport ("mobileapptracker")]
	static extern void setGender(int gender);

	//단말기 Google Ad Id 값을 입력
	[DllImport ("mobileapptracker")]
	static extern void setGoogleAdvertisingId(string advertisingId, bool limitAdTracking);

	//사용자의 Google 플러스 ID 값을 입력
	[DllImport ("mobileapptracker")]
	static extern void setGoogleUserId(string googleUserId);

	//단말기의 위치 정보들을 double로 된 위도, 경도, 고도의 값.
	[DllImport ("mobileapptracker")]
	static extern void setLocation(double latitude, double longitude, double altitude);

	//Android MAC Address 값을 입력, 길이에 제한 없이 입력 가능, 길이가 긴 경우 서버에서 쿼터로 잘릴 수 있음
	[DllImport ("mobileapptracker")]
	static extern void setMacAddress(string macAddress);

	//setPackageName 값을 입력 (값이 없을 경우는 nil 로 사용)
	[DllImport ("mobileapptracker")]
	static extern void setPackageName(string packageName);

	//사용자가 게임 아이템 구매 시 결제 여부 정보를 입력.
	[DllImport ("mobileapptracker")]
	static extern void setPayingUser(bool isPaying);

	//MAT SITE Id 값을 입력 (Site Id 값이 없을 경우는 nil)
	[DllImport ("mobileapptracker")]
	static extern void setSiteId(string siteId);

	//단말기 TRUSTeId 값을 입력(필요시 사용)
	[DllImport ("mobileapptracker")]
	static extern void setTRUSTeId(string trusteId);

	//사용자의 트위터 ID 값을 입력
	[DllImport ("mobileapptracker")]
	static extern void setTwitterUserId(string twitterUserId);

	//사용자의 이메일 값을 입력
	[DllImport ("mobileapptracker")]
	static extern void setUserEmail(string userEmail);

	//사용자 ID(사용자 이메일x, 사용자 ID 중 하나)또는 트래킹할 사용자 ID(최대 256자까지 저장 가능)값을 입력
	[DllImport ("mobileapptracker")]
	static extern void setUserId(string userId);

	//사용자의 이름을 입력
	[DllImport ("mobileapptracker")]
	static extern void setUserName(string userName);

	/// <summary>
	/// Publisher sub-fields. Each one passes a single string straight to the native library.
	/// </summary>
	[DllImport ("mobileapptracker")]
	static extern void setPublisherId(string publisherId);

	[DllImport ("mobileapptracker")]
	static extern void setOfferId(string offerId);

	[DllImport ("mobileapptracker")]
	static extern void setPublisherReferenceId(string publisherRefId);

	[DllImport ("mobileapptracker")]
	static extern void setPublisherSub1(string sub1);

	[DllImport ("mobileapptracker")]
	static extern void setPublisherSub2(string sub2);

	[DllImport ("mobileapptracker")]
	static extern void setPublisherSub3(string sub3);

	[DllImport ("mobileapptracker")]
	static extern void setPublisherSub4(string sub4);

	[DllImport ("mobileapptracker")]
	static extern void setPublisherSub5(string sub5);

	[DllImport ("mobileapptracker")]
	static extern void setPublisherSubAd(string subAd);

	[DllImport ("mobileapptracker")]
	static extern void setPublisherSubAdgroup(string subAdgroup);

	[DllImport ("mobileapptracker")]
	static extern void setPublisherSubCampaign(string subCampaign);

	[DllImport ("mobileapptracker")]
	static extern void setPublisherSubKeyword(string subKeyword);

	[DllImport ("mobileapptracker")]
	static extern void setPublisherSubPublisher(string subPublisher);

	[DllImport ("mobileapptracker")]
	static extern void setPublisherSubSite(string subSite);

	/// <summary>
	/// Advertiser sub-fields. Each one passes a single string straight to the native library.
	/// </summary>
	[DllImport ("mobileapptracker")]
	static extern void setAdvertiserSubAd(string subAd);

	[DllImport ("mobileapptracker")]
	static extern void setAdvertiserSubAdgroup(string subAdgroup);

	[DllImport ("mobileapptracker")]
	static extern void setAdvertiserSubCampaign(string subCampaign);

	[DllImport ("mobileapptracker")]
	static extern void setAdvertiserSubKeyword(string subKeyword);

	[DllImport ("mobileapptracker")]
	static extern void setAdvertiserSubPublisher(string subPublisher);

	[DllImport ("mobileapptracker")]
	static extern void setAdvertiserSubSite(string subSite);

	//name에는 측정될 action의 이름값, revenue는 수익 금액, currencyCode는 화폐단위(값이 없을 경우 USD), refId는 Publisher의 공급자 ID 값.
	[DllImport ("mobileapptracker")]
	static extern void measureAction(string action);

	//name에는 측정될 action의 이름값, revenue는 수익 금액, currencyCode는 화폐단위(값이 없을 경우 USD), refId는 Publisher의 공급자 ID 값.
	[DllImport ("mobileapptracker")]
	static extern void measureActionWithRefId(string action, string refId);

	//name에는 측정될 action의 이름값, revenue는 수익 금액, currencyCode는 화폐단위(값이 없을 경우 USD), refId는 Publisher의 공급자 ID 값.
	[DllImport ("mobileapptracker")] 
	static extern void measureActionWithRevenue(string action, double revenue, string currencyCode, string refId);

	//name에는 측정될 action의 이름값, eventItems는 MATEventItem 배열, revenue는 수익 금액, currencyCode는 화폐단위(값이 없을 경우 USD), refId는 Publisher의 공급자 ID 값.
	[DllImport ("mobileapptracker")]
	static extern void measureActionWithEventItems(string action, MATItem[] items, int eventItemCount, string refId, double revenue, string currency, int transactionState, string receipt, string receiptSignature);
	
	//새로운 세션 측정은 0(true)를 반환, 최근의 session으로 측정되었다고 판단해서 session을 측정하지 못하였으면 1(false)를 반환
	[DllImport ("mobileapptracker")]
	static extern int measureSession();

	//Apple 단말기의 Advertising Identifier 값 말고 iOS 6에서 이용 가능한 Advertising Identifier 값(type : NSUUID)
	[DllImport ("mobileapptracker")]
	static extern void setAppleAdvertisingIdentifier(string advertiserIdentifier, bool trackingEnabled);

	//Apple 단말기의 vendorIdentifier, vendorIdentifier를 가져올 수 없은 경우는 nil 사용
	[DllImport ("mobileapptracker")]
	static extern void setAppleVendorIdentifier(string vendorIdentifier);

	//enable값을 파라미터로 주면 delegate를 이용한 기본 형식의 요청을 보낼지 말지를 설정. enable값으로 YES값을 주거나, 값을 주지 않는 경우 delegate를 이용한 기본 형식의 요청을 보내고, enable값으로 NO값을 줄 경우 delegate를 이용한 기본 형식의 요청을 보내지 않음
	[DllImport ("mobileapptracker")]
	static extern void setDelegate(bool enable);

	//단말기의 jailbroken 값 입력, default는 NO
	[DllImport ("mobileapptracker")]
	static extern void setJailbroken(bool isJailbroken);

	[DllImport ("mobileapptracker")]
	static extern void setShouldAutoDetectJailbroken(bool shouldAutoDetect);

	//NO값으로 설정하는 경우에는 vendor identifier를 사용하지 않도록 설정. YES값으로 설정하는 경우 load event를 기점으로 vendor identifier를 자동으로 수집
	[DllImport ("mobileapptracker")]
	static extern void setShouldAutoGenerateAppleVendorIdentifier(bool shouldAutoGenerate);

	//만약 app이 store로부터 다운로드를 받지 않았고, 다운로드된 app에 SDK 라이브러리가 추가된 빌드인 경우는 NO로 설정. YES 혹은 default값으로 설정하는 경우 cookie
	//값을 get parameter로 전송하는 tracking을 하지 않음. NO 혹은 setUse3rdPartySharing: 을 호출하지 않는 경우에는 cookie값을 get parameter로 전송하는
	//tracking을 수행. cookie값을 get parameter로 전송하지 않는 경우 ad network에서 이용할 device id를 전송하지 않음.
	[DllImport ("mobileapptracker")]
	static extern void setUseCookieTracking(bool useCookieTracking);

	//purchase를 입력해 주지 않으면 등록 만의 사용자로 지정
	[DllImport ("mobileapptracker")]
	static extern bool getIsPayingUser();

	//every time an event is recorded, there will be an ID generated for that event and saved on the device.
	[DllImport ("mobileapptracker")]
	static extern string getMatId();
	
	//every time measureSession() is called, there will be another ID saved in the SDK
	[DllImport ("mobileapptracker")]
	static extern string getOpenLogId();

	/// <summary>
	/// Element of Array
	/// </summary>
	public struct MATItem {
		/// <summary>
		/// Field order is the memory layout the native side reads for measureActionWithEventItems.
		/// C# structs are laid out sequentially by default, so reordering or inserting a field
		/// shifts every field after it.
		/// </summary>
		public string name;
		public double unitPrice;
		public int quantity;
		public double revenue;
		public string attribute1; 
		public string attribute2; 
		public string attribute3; 
		public string attribute4; 
		public string attribute5;
	};

	/// <summary>
	/// Initialisation runs in DoLoad so the tracker is set up before DoPostLoad hooks the events
	/// that call measureAction.
	/// </summary>
	protected override void DoLoad () {
		initNativeCode ("YOUR_ADVERTISER_ID", "YOUR_CONVERSION_KEY");
		setDelegate(true);
		setAppAdTracking(true);
	}

	protected override void DoPostLoad () {
		// Each handler sends one fixed action name. Renaming "purchase", "registration" or "open"
		// changes what the tracker records.
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventPurchaseComplete += OnPurchaseComplete;
		ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.eventSignupSuccess += OnSignupSuccess;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventApplicationForeground += OnApplicationForeground;
	}

	private void OnPurchaseComplete(string productId, string sourceId)
	{
		TalmeTro.Purchase.ZPurchaseProductInfo product = ZScriptEgoist<ZGDfiPurchaseManager>.sharedInstance.GetProductInfo(productId);
		// If parsing fails, priceNum stays 0 and the purchase is still reported, with revenue 0.
		// Parsing follows the device's current culture, so the same price text can give different
		// numbers on different locales.
		double priceNum = 0;
		double.TryParse(product.price, out priceNum);
		measureActionWithRevenue("purchase", priceNum, product.currencySymbol, null);
	}

	private void OnSignupSuccess()
	{
		measureAction("registration");
	}

	private void OnApplicationForeground()
	{
		// This is sent every time the dispatcher raises the foreground event, so one run of the
		// app can report several opens.
		measureAction("open");
	}
}
