/*
 * Chooses and shows one interstitial among the AdMob, iMobile and nend components on the
 * GameObject whose Start ran last. Show does nothing until ten Pack1 stages are solved, then
 * counts calls per screen name and acts on every third one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InterstitialSwitcher : MonoBehaviour
{
    private static GameObject interstitialsObject;

    // 各画面に初めて入ったときは表示しないため、各画面に入った回数 −1回で
    // スイッチが入るようにしておく
    private static Dictionary<string, int> counter = new Dictionary<string, int>()
    {
        { "select_stage", 0 },
        { "result", 0 },
        { "pause", 0 }
    };
    
    // Use this for initialization
    void Start ()
    {
        interstitialsObject = this.gameObject;
    }
    
    public static void Show(string screenName)
    {
        StageCardData cardData = StageCardData.Instance;

        if (cardData.GetNumberOfSolvedForPack("Pack1") < 10) return;

        // Counting starts only after the solved-stage gate; a name other than the three keys
        // throws KeyNotFoundException.
        counter[screenName]++;

        // 指定回数表示したいので、3回に1回スイッチが入るようになっている
        if (counter[screenName] % 3 != 0) return;

        // The two proportions are cumulative bounds on a roll of 0 to 99: with 40 and 70, rolls
        // 0–39 pick AdMob, 40–69 iMobile and 70–99 nend.
        int[] proportion = PlayerPrefsAdControl.GetInterstitialProportion();
        IInterstitial interstitial;
        int rand = UnityEngine.Random.Range(0, 100);

        // 表示するものをランダムに決める
        if (rand < proportion[0])
        {
            // AdMobを表示する
            interstitial = interstitialsObject.GetComponent<AdMobInterstitial>();
        }
        else if (rand < proportion[1])
        {
            // iMobileを表示する
            interstitial = interstitialsObject.GetComponent<IMobileInterstitial>();
        }
        else
        {
            // nendを表示する
            interstitial = interstitialsObject.GetComponent<NendInterstitial>();
        }

        interstitial.Show();
    }
}
