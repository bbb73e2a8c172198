/*
 * On entering a stage, builds the screen, initializes it with the three ids from GotoStageScreen,
 * resets the video watch count and hides the banner; leaving shows the banner again if one exists.
 */
using System.Collections;
using UnityEngine;

public class StageScreenState : ScreenState
{
    public override void OnEnter(Hashtable parameters)
    {
        base.OnEnter(parameters);

        StageScreen stageScreen = screen.GetComponent<StageScreen>();
        
        string stageId = (string)parameters["stageId"];
        string packId = (string)parameters["packId"];
        string assetName = (string)parameters["assetName"];
        
        stageScreen.Initialize(stageId, packId, assetName);
        
        // リロードでジャンプするとリセットが必要
        VideoAdSwitcher.watchCounter.Value = 0;

        BannerSwitcher.Instance.Hide();
    }

    public override void OnExit()
    {
        base.OnExit();

        if (BannerSwitcher.Instance)
        {
            BannerSwitcher.Instance.Show();
        }
    }
}
