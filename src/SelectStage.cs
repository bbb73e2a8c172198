/*
 * Stage list for one pack; PackId must be set before Start runs. Start sets the title, sets up one
 * button per stage from the pack metadata, shows an interstitial, and plays the default music. It
 * then grants either the one-time first bonus or the daily login bonus, never both in one visit.
 * Each stage button plays a sound and opens a start confirmation dialog for that stage.
 * BackButtonClickAsObservable merges the back button with Android back, using the escape stream
 * assigned in Awake.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class SelectStage : MonoBehaviour
{
    public Text packName;

    public Button backButton;

    public List<StageButton> stageButtons;

    public string PackId { get; set; }

    private IObservable<Unit> escape;
    private IDisposable escapeDisposable;

    public IObservable<Unit> BackButtonClickAsObservable()
    {
        return Observable.Merge(
            backButton.DelayOnClickAsObservable(),
            escape);
    }

    private void Awake()
    {
        escapeDisposable = AndroidBackButtonUtil.BeginObserve(this, out escape);
    }

    private void OnDestroy()
    {
        DisposableHelper.Dispose(ref escapeDisposable);
    }

    private void Start()
    {
        // Pack ids containing any digit get a generated pack name; all others get a fixed special
        // label.
        packName.text = PackId.Any(char.IsDigit) ? StageString.PackName(PackId) : "スペシャル";

        var packContainer = PackMetadataContainer.Load();
        var pack = packContainer.FindPack(PackId);

        var stages = pack.stages;
        // Button i is paired with stage i, so stageButtons needs at least as many entries as the
        // pack has stages.
        for (int i = 0; i < stages.Length; i++)
        {
            var stage = stages[i];
            InitStageButton(i, stage.Id, stage.Asset, stage.Description_ja);
        }

        InterstitialSwitcher.Show("select_stage");
        AudioManager.Instance.PlayDefault();

        if (FirstSoysauceBonus.State == FirstSoysauceBonusState.Receivable)
        {
            // The 100 coins are saved before the state changes to Received, which stops later
            // visits from granting them again.
            UserCoinData.Instance.NumberOfCoin.Value += 100;
            UserCoinData.Instance.Save();

            FirstSoysauceBonus.State = FirstSoysauceBonusState.Received;

            MessagePopup.Create("初回ボーナス！\nしょうゆを100個プレゼント！\n\n右上のプラスボタンから\nショップでライフに交換して\nいっぱい遊んでね！");
        }
        else if (BonusManager.Instance.CheckLoginBonus())
        {
            DailyBonusPopup.Create();
        }
    }

    private void InitStageButton(int index, string stageId, string assetName, string description)
    {
        var cardData = StageCardData.Instance.CardDatas[stageId];

        stageButtons[index].SetupAppearance(index, cardData);

        stageButtons[index].ButtonClickAsObservable()
            .Subscribe(_ =>
            {
                AudioManager.Instance.PlayStageButtonSound();
                ConfirmStartDialog.Create(stageId, PackId, assetName, cardData, description);
            })
            .AddTo(this);
    }
}
