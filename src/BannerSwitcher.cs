/*
 * Picks one banner network at random the first time ActivateOneBanner runs and enables that
 * network's GameObject. It then forwards Show and Hide to the matching component; until a pick is
 * made, Show and Hide do nothing.
 */
using UnityEngine;

public class BannerSwitcher : SingletonMonoBehaviourFast<BannerSwitcher>
{
    public GameObject adMobObject;
    public GameObject iMobileObject;
    public GameObject nendObject;

    private enum Banner
    {
        None,
        AdMob,
        IMobile,
        Nend
    }

    private Banner activeBanner;

    public void ActivateOneBanner()
    {
        // The pick happens only once; later calls keep the first network.
        if (activeBanner != Banner.None)
        {
            return;
        }

        // The first two entries act as cumulative percentage cut-offs for a roll from 0 to 99. For
        // example, {30, 70} gives AdMob on 0–29, IMobile on 30–69 and Nend on 70–99. The array
        // needs at least two entries.
        int[] bannerProportion = PlayerPrefsAdControl.GetBannerProportion();
        int roll = Random.Range(0, 100);
        if (roll < bannerProportion[0])
        {
            activeBanner = Banner.AdMob;
            adMobObject.SetActive(true);
        }
        else if (roll < bannerProportion[1])
        {
            activeBanner = Banner.IMobile;
            iMobileObject.SetActive(true);
        }
        else
        {
            activeBanner = Banner.Nend;
            nendObject.SetActive(true);
        }
    }

    public void Show()
    {
        if (activeBanner == Banner.AdMob)
        {
            adMobObject.GetComponent<AdMobBannerUser>().Show();
        }
        else if (activeBanner == Banner.IMobile)
        {
            iMobileObject.GetComponent<IMobileBannerUser>().Show();
        }
        else if (activeBanner == Banner.Nend)
        {
            nendObject.GetComponent<NendUnityPlugin.AD.NendAdBanner>().Show();
        }
    }

    public void Hide()
    {
        if (activeBanner == Banner.AdMob)
        {
            adMobObject.GetComponent<AdMobBannerUser>().Hide();
        }

        if (activeBanner == Banner.IMobile)
        {
            iMobileObject.GetComponent<IMobileBannerUser>().Hide();
        }
        else if (activeBanner == Banner.Nend)
        {
            nendObject.GetComponent<NendUnityPlugin.AD.NendAdBanner>().Hide();
        }
    }
}
