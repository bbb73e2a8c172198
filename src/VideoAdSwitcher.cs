/*
 * Picks a rewarded-video network at random and shows it, falling back to the other one if the
 * first is not ready; GiveReward then grants one ball and counts the view.
 */
using UnityEngine;
using UniRx;

public class VideoAdSwitcher
{
    // 動画を見た回数
    public static IntReactiveProperty watchCounter = new IntReactiveProperty(0);

    public static void Show(System.Action OnVideoCompleted, System.Action OnVideoClosed = null)
    {
        // Cumulative bounds on a 0–99 roll: with 50 and 80, rolls below 50 prefer maio, 50–79
        // prefer AppLovin, and 80–99 show nothing and run no callback.
        int[] proportion = PlayerPrefsAdControl.GetVideoProportion();
        int rand = UnityEngine.Random.Range(0, 100);

        // 表示するものをランダムに決める
        if (rand < proportion[0])
        {
            // If neither network is ready, nothing is shown.
            if (MaioUser.CanShow())
            {
                // MaioUserを表示
                MaioUser.Show(OnVideoCompleted, OnVideoClosed);
            }
            else if (AppLovinUser.IsReady())
            {
                // AppLovinUserを表示
                AppLovinUser.Show(OnVideoCompleted, OnVideoClosed);
            }
        }
        else if (rand < proportion[1])
        {
            if (AppLovinUser.IsReady())
            {
                // AppLovinUserを表示
                AppLovinUser.Show(OnVideoCompleted, OnVideoClosed);
            }
            else if (MaioUser.CanShow())
            {
                // MaioUserを表示
                MaioUser.Show(OnVideoCompleted, OnVideoClosed);
            }
        }
    }

    public static void GiveReward()
    {
        // 報酬として、玉を1個あげる
        watchCounter.Value++;
        BallManager.Instance.GainOneBall();

        GUIController.Instance.HideFailurePanel();
    }
}
