/*
 * Runs when a stage is cleared and builds the whole result screen in Start. It shows the stage
 * title, dims the coin icons past the number of cards won, and shows or hides the completion
 * badge. It then wires the retry, exit and next buttons, and may show the rate-us dialog. Last, it
 * either unlocks the next pack or shows an interstitial. StageId and PackId must be set before
 * Start runs, because every step looks data up by them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using UniRx;

public class ClearScreen : MonoBehaviour
{
    [SerializeField] private Text stageTitle;
    [SerializeField] private Button retryButton;
    [SerializeField] private Button exitButton;
    [SerializeField] private Button nextButton;
    /// <summary>
    /// Coin icons in display order. The first N icons, where N is the number of cards won, are
    /// drawn opaque.
    /// </summary>
    [SerializeField] private List<Image> coinImages;
    [SerializeField] private Image completionImage;

    /// <summary>
    /// StageId, PackId, AssetName and Description are passed back unchanged to ScreenManager when
    /// the stage is retried.
    /// </summary>
    public string StageId { get; set; }
    public string PackId { get; set; }
    public string AssetName { get; set; }
    public string Description { get; set; }
    public int RewardCarrot { get; set; }

    void Start()
    {
        AudioManager.Instance.PlayClearSound();
        stageTitle.text = StageString.StageName(PackId, StageId);
        var cardData = StageCardData.Instance.CardDatas[StageId];
        int numberOfGottenCard = cardData.NumberOfGottenCard();

        // Example: with 3 icons and 2 cards won, icons 0 and 1 stay opaque white and icon 2 is
        // drawn at half alpha.
        for (int i = 0; i < coinImages.Count; i++)
        {
            coinImages[i].color = (i < numberOfGottenCard) ? Color.white : new Color(1.0f, 1.0f, 1.0f, 0.5f);
        }

        this.completionImage.gameObject.SetActive(cardData.IsCompleted);

        retryButton.DelayOnClickAsObservable()
            .Subscribe(_ =>
            {
                if (LifeData.Instance.HaveMoreThanZeroLife())
                {
                    // A retry costs one life, so the life is only spent once the player presses
                    // OK, not when the button is clicked.
                    var popup = ConfirmPopup.Create("リトライには\nライフを1消費します。\nよろしいですか？");
                    popup.ObserveOKClick()
                        .Subscribe(__ =>
                        {
                            LifeData.Instance.ConsumeOneLife();
                            ScreenManager.GotoStageScreen(StageId, PackId, AssetName, Description, false);
                            // The popup is destroyed after the screen change is requested. If the
                            // player never presses OK, this handler does not remove the popup.
                            Destroy(popup.gameObject);
                        });
                }
                else
                {
                    LifeShortagePopup.Create();
                }
            });
        exitButton.DelayOnClickAsObservable()
            .Subscribe(_ =>
            {
                ScreenManager.GotoSelectStageScreen(PackId, null);
            });

        // NextStage returns null on the last stage of the pack, and in that case the next button
        // is hidden instead of wired.
        var nextStage = this.NextStage();
        if (nextStage == null)
        {
            this.nextButton.gameObject.SetActive(false);
        }
        else
        {
            this.nextButton.DelayOnClickAsObservable()
                .Subscribe(_ =>
                {
                    var cd = StageCardData.Instance.CardDatas[nextStage.Id];
                    ConfirmStartDialog.Create(nextStage.Id, nextStage.Pack, nextStage.Asset, cd, nextStage.Description_ja);
                });
        }

        // The rate-us dialog needs all three conditions. The timer is reset before the dialog
        // opens, so the wait starts again whatever the player answers.
        var rateUsTimer = GameObject.FindGameObjectWithTag("rate_us_popup_timer").GetComponent<GameTimer>();
        if (!UserCoinData.Instance.IsRateUsCompleted && StageCardData.Instance.CanShowRateUsPopup(PackId) && rateUsTimer.IsTimerExpired)
        {
            rateUsTimer.ResetTimer();
            NativeMessage.ShowRateUsPopUp(result =>
            {
                // Only a positive or neutral answer stops the dialog for good. Any other result
                // leaves the flag false, so the dialog can come back once the timer runs out
                // again.
                if (result == AndroidDialogResult.POSITIVE || result == AndroidDialogResult.NEUTRAL)
                {
                    UserCoinData.Instance.IsRateUsCompleted = true;
                }
            });
        }

        //　インタースティシャル出すかどーか。
        if (StageCardData.Instance.CanUnlockNextPack(PackId))
        {
            
            // 拡張
            var packIndex = System.Array.FindIndex(PackMetadataContainer.Load().packs, pk => pk.Id == PackId);
            // ElementAtOrDefault gives null past the end of the array, so clearing a stage in the
            // final pack falls through to the interstitial. If FindIndex fails it returns -1, and
            // -1 + 1 picks the first pack.
            var nextPack = PackMetadataContainer.Load().packs.ElementAtOrDefault(packIndex + 1);
            // The unlock popup and the interstitial are never shown together. The popup appears
            // only when a next pack exists, is not special and is still locked.
            if (nextPack != null && !nextPack.isSpecial && !PackDataCollection.Instance.IsUnlocked(nextPack.Id))
            {
                // 拡張
                PackDataCollection.Instance.UnlockPack(nextPack.Id);
                UnlockedPackPopup.Create(nextPack.Id);
            }
            else
            {
                InterstitialSwitcher.Show("result");
            }
        }
        else
        {
            InterstitialSwitcher.Show("result");
        }
    }

    /// <summary>
    /// Finds the stage after the current one in the pack's stage array. The last stage gives null.
    /// A StageId that is not found gives index -1, so the first stage is returned.
    /// </summary>
    private StageMetadata NextStage()
    {
        var pack = PackMetadataContainer.Load().FindPack(PackId);
        var stageIndex = System.Array.FindIndex(pack.stages, st => st.Id == this.StageId);
        return pack.stages.ElementAtOrDefault(stageIndex + 1);
    }
}
