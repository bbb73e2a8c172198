/*
 * Extra world selection screen: shows the daily login bonus popup when due, returns to world
 * selection on back, and sets a fixed product id on the first pack button.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UniRx;

public class SelectExtraWorld : MonoBehaviour
{
    [SerializeField]
    List<StageExtraPackButton> packs;

    [SerializeField]
    Button backButton;

    void Start()
    {
        if (BonusManager.Instance.CheckLoginBonus())
        {
            DailyBonusPopup.Create();
        }

        backButton.DelayOnClickAsObservable()
            .Subscribe(_ =>
            {
                ScreenManager.GotoSelectWorldScreen();
            })
            .AddTo(this);

        // This needs at least one pack in the serialized list.
        packs[0].ProductId = "com.torlenor.miveno.korokorogudetama.extra_pack1";
    }
}
