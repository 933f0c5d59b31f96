using UnityEngine;

using JalriNor;
using JalriNor.Skeleton;

using FF.Utility;

class ZGDfiDeviceManager : ZScriptGlob<ZGDfiDeviceManager>
{
    AndroidJavaClass _javaClass;
    AndroidJavaObject _javaObject;

    void OnApplicationPause(bool isPaused)
    {
        if (isPaused)
        {
            ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventApplicationBackground();
        }
        else
        {
            ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventApplicationForeground();
        }
    }

    protected override void DoLoad()
    {
        _javaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        _javaObject = _javaClass.GetStatic<AndroidJavaObject>("currentActivity");

        if (IsShield() == false)
        {
            Application.targetFrameRate = TalmeTro.ZConst.frameRateLow;
        }
        else
        {
          Application.targetFrameRate = TalmeTro.ZConst.frameRateHigh;
        }

        if (IsAmazon())
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }

    }

    protected override void DoPostLoad()
    {
        if (IsShield())
            ZScriptEgoist<ZGDfiLocalizationManager>.sharedInstance.core.AddVariant(TalmeTro.ZLocVariantKey.shield);
        else if (IsOuya())
            ZScriptEgoist<ZGDfiLocalizationManager>.sharedInstance.core.AddVariant(TalmeTro.ZLocVariantKey.ouya);
        else if (IsMobile() && ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.isButtonsControls)
            ZScriptEgoist<ZGDfiLocalizationManager>.sharedInstance.core.AddVariant(TalmeTro.ZLocVariantKey.controlButtons);

        return;
    }

    public bool IsIos()
    {
        bool isMobileIos = false;

#if UNITY_IPHONE && !UNITY_EDITOR && !UNITY_STANDALONE_OSX
    isMobileIos = true;
#endif

        return isMobileIos;
    }

    public bool IsAndroid()
    {
        bool isMobile = false;

#if UNITY_ANDROID && !UNITY_EDITOR
    isMobile = true;
#endif
        return isMobile;
    }

    public bool IsMobile()
    {
        bool isMobile = (IsIos() || IsAndroid()) && (!IsOuya() && !IsShield()) && !IsAndroidTv();

        return isMobile;
    }

    public bool IsShield()
    {
        bool isShield = false;

#if UNITY_ANDROID && !UNITY_EDITOR
        isShield = _javaObject.Call<bool>("IsShield");
#endif
        return isShield;
    }

    public bool IsAmazon()
    {
        bool isAmazon = false;

#if UNITY_ANDROID && !UNITY_EDITOR && UNITY_AMAZON
        isAmazon = true;
#endif

        return isAmazon;
    }

    public bool IsHdmiConnected()
    {
        bool isHdmiConnected = false;

#if SAMSUNG_SMART_TV
        isHdmiConnected = true;
#elif UNITY_ANDROID && !UNITY_EDITOR
        isHdmiConnected = _javaObject.Call<bool>("IsConsoleMode");
#endif
        
        return isHdmiConnected;
    }

    public bool IsOuya()
    {
      return false;
    }

    public bool IsAndroidTv()
    {
      return false;
    }

    public bool IsJailbrokenDevice()
    {
        bool isJailbroken = false;

#if UNITY_IPHONE && UNITY_EDITOR
        isJailbroken = ZGBJailbreakDetection.IsJailbroken();
#endif

        return isJailbroken;
    }

    public ZGDfiMenuPlatformType GetPlatformType()
    {
        ZGDfiMenuPlatformType platformType = ZGDfiMenuPlatformType.None;

        if (ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.IsAndroidTv())
        {
            platformType = ZGDfiMenuPlatformType.AndroidTv;
        }
        else if (ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.IsShield())
        {
            platformType = ZGDfiMenuPlatformType.Shield;
        }
        else if (ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.IsOuya())
        {
            platformType = ZGDfiMenuPlatformType.Ouya;
        }
        else if (ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.IsAndroid())
        {
            platformType = ZGDfiMenuPlatformType.Android;
        }
        else if (ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.IsIos())
        {
            platformType = ZGDfiMenuPlatformType.IOS;
        }

        return platformType;
    }
}
