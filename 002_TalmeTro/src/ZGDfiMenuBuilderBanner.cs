/*
 * Instantiates a banner from prefabs assigned in the inspector, chosen by banner type, and returns
 * its ZGDfiMenuBanner component.
 */
using UnityEngine;

internal class ZGDfiMenuBuilderBanner : MonoBehaviour
{
    public GameObject prefabBannerEmpty;
    public GameObject prefabBannerWolf;
    public GameObject prefabBannerGrim;
    public GameObject prefabBannerVampire;
    public GameObject prefabBannerBigfoot;

    public ZGDfiMenuBuilderBanner()
        : base()
    {
    }

    public void Start()
    {
    }

    public ZGDfiMenuBanner GetEmptyBanner(ZGDfiMenuBannerType bannerType)
    {
        // Holds the new instance. Only Empty and the four character types have a case below.
        GameObject prefab = null;

        switch (bannerType)
        {
            case ZGDfiMenuBannerType.Empty:
                prefab = (GameObject)Object.Instantiate(prefabBannerEmpty);
                break;
            case ZGDfiMenuBannerType.Wolf:
                prefab = (GameObject)Object.Instantiate(prefabBannerWolf);
                break;
            case ZGDfiMenuBannerType.Grim:
                prefab = (GameObject)Object.Instantiate(prefabBannerGrim);
                break;
            case ZGDfiMenuBannerType.Vampire:
                prefab = (GameObject)Object.Instantiate(prefabBannerVampire);
                break;
            case ZGDfiMenuBannerType.Bigfoot:
                prefab = (GameObject)Object.Instantiate(prefabBannerBigfoot);
                break;
        }

        // The returned banner's bannerType is left for the caller to set.
        ZGDfiMenuBanner banner = prefab.GetComponent<ZGDfiMenuBanner>();
        return banner;
    }
}
