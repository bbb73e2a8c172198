/*
 * Shows and hides a medium-rectangle banner on the stage-loading and pause screens, picking AdMob
 * or iMobile at random on each show. The four banner references are set in the inspector and
 * reached through the static switcher set in Start. The static activeBanner remembers which
 * network was picked last, and the hide methods use it to hide that network's banner for their
 * screen, so each Show should be paired with the Hide of the same screen.
 */
using UnityEngine;

public class RectangleBannerSwitcher : MonoBehaviour
{
    enum RectangleBanner
    {
        None,
        AdMob,
        IMobile,
    }

    [SerializeField]
    private AdMobRectangleBanner adMobOnStageLoading;

    [SerializeField]
    private AdMobRectangleBanner adMobOnPause;

    [SerializeField]
    private IMobileRectangleBanner iMobileOnStageLoading;

    [SerializeField]
    private IMobileRectangleBanner iMobileOnPause;

    /// <summary>
    /// Starts as None, so a hide before any show does nothing.
    /// </summary>
    private static RectangleBanner activeBanner;

    private static RectangleBannerSwitcher switcher = null;

    void Start()
    {
        switcher = this.gameObject.GetComponent<RectangleBannerSwitcher>();
    }

    public static void ShowOnLoadingStage()
    {
        // Only proportion[0] is used here: with 60, rolls 0–59 pick AdMob and 60–99 iMobile.
        int[] proportion = PlayerPrefsAdControl.GetRectangleProportion();
        int rand = UnityEngine.Random.Range(0, 100);

        // 表示するものをランダムに決める
        if (rand < proportion[0])
        {
            // AdMobを表示する
            switcher.adMobOnStageLoading.Show();
            activeBanner = RectangleBanner.AdMob;
        }
        else
        {
            // iMobileを表示する
            switcher.iMobileOnStageLoading.Show();
            activeBanner = RectangleBanner.IMobile;
        }
    }

    public static void ShowOnPause()
    {
        int[] proportion = PlayerPrefsAdControl.GetRectangleProportion();
        int rand = UnityEngine.Random.Range(0, 100);

        // 表示するものをランダムに決める
        if (rand < proportion[0])
        {
            // AdMobを表示する
            switcher.adMobOnPause.Show();
            activeBanner = RectangleBanner.AdMob;
        }
        else
        {
            // iMobileを表示する
            switcher.iMobileOnPause.Show();
            activeBanner = RectangleBanner.IMobile;
        }
    }

    public static void HideOnLoadingStage()
    {
        if (activeBanner == RectangleBanner.AdMob)
        {
            switcher.adMobOnStageLoading.Hide();
        }
        else if (activeBanner == RectangleBanner.IMobile)
        {
            switcher.iMobileOnStageLoading.Hide();
        }
    }

    public static void HideOnPause()
    {
        if (activeBanner == RectangleBanner.AdMob)
        {
            switcher.adMobOnPause.Hide();
        }
        else if (activeBanner == RectangleBanner.IMobile)
        {
            switcher.iMobileOnPause.Hide();
        }
    }
}
