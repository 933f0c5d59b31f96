/// <summary>
/// Platforms with fixed numbers; None = 0 means no platform.
/// </summary>
public enum ZGDfiMenuPlatformType
{
 None = 0,
 IOS = 1,
 Android = 2,
 Shield = 3,
 Ouya = 4,
 AndroidTv = 5,
 Amazon = 6
}
