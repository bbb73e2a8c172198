/*
 * Runs a gacha popup in which a coin-paid or soy-sauce-paid button unlocks a random locked
 * collection item, plays an egg-shake animation, shows the item's sprite in an effect, then plays
 * its voice. Awake wires both play buttons into one stream that runs a PlayGacha coroutine per
 * click, and wires the close button and Android back key to destroy the popup. During a play,
 * PlayGacha hides every button. CreateEffect's close handler brings the egg back and schedules
 * RestoreButtons. Balances and unlock state live in the shared UserCoinData singleton, which
 * CanGacha reads and ConsumeResources writes and saves.
 */
using System;
using System.Collections;
using System.Linq;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class Gacha : MonoBehaviour
{
    public static readonly DayBonus coinConsumption = new DayBonus(0, 0, 10);
    public static readonly DayBonus soysauceConsumption = new DayBonus(100, 0, 0);

    public CollectionMetadata collectionMetadata;
    public AudioClip gachaClip;

    public AudioSource audio;

    public Button handleCoinButton;
    public Button handleSoysauceButton;

    public Button closeButton;

    public Transform egg;
    public GameObject serifu;

    public GameObject successEffect;

    private IDisposable backButtonDisposable;

    public static GameObject Create()
    {
        return Instantiate(Resources.Load<GameObject>("Popups/Gacha"));
    }

    /// <summary>
    /// True only when the card count covers the cost's Coins, the coin count covers its Soysauces,
    /// and at least one gacha item is still locked; ConsumeResources subtracts using this same
    /// pairing of counts and costs.
    /// </summary>
    private bool CanGacha(DayBonus consumedResources)
    {
        return UserCoinData.Instance.NumberOfCard.Value >= consumedResources.Coins &&
               UserCoinData.Instance.NumberOfCoin.Value >= consumedResources.Soysauces &&
               !UserCoinData.Instance.AllGachaCollectionItemsUnlocked(collectionMetadata);
    }

    void Awake()
    {
        // Refreshing first greys out any button whose cost cannot be met before the user can click
        // it.
        RefreshGachaButton(handleCoinButton, coinConsumption);
        RefreshGachaButton(handleSoysauceButton, soysauceConsumption);

        IObservable<Unit> onAndroidBack;
        backButtonDisposable = AndroidBackButtonUtil.BeginObserve(this, out onAndroidBack);

        // Take(1) makes close run once, even if the back key and the close button both fire. The
        // back key, like the close button, does nothing while a play hides that button.
        Observable.Merge(
            closeButton.DelayOnClickAsObservable(),
            onAndroidBack.Where(_ => closeButton.gameObject.activeSelf)
        ).Take(1).SubscribeWithState(this, (_, self) => self.Close()).AddTo(gameObject);

        var coinPlayGacha = handleCoinButton
            .DelayOnClickAsObservable()
            .Select(_ => PlayGacha(handleCoinButton, coinConsumption).ToObservable());

        var soysaucePlayGacha = handleSoysauceButton
            .DelayOnClickAsObservable()
            .Select(_ => PlayGacha(handleSoysauceButton, soysauceConsumption).ToObservable());

        // SwitchFirst ignores clicks while a play is still running, so two plays never overlap and
        // a second click mid-play is dropped rather than queued.
        Observable.Merge(
            coinPlayGacha,
            soysaucePlayGacha
        ).SwitchFirst().Subscribe().AddTo(gameObject);
    }

    void OnDestroy()
    {
        DisposableHelper.Dispose(ref backButtonDisposable);
    }

    private IEnumerator PlayGacha(Button handleButton, DayBonus consumedResources)
    {
        // Returning here happens before anything is hidden, unlocked or charged, so a failed check
        // leaves the popup untouched.
        if (!CanGacha(consumedResources))
        {
            yield break;
        }

        closeButton.gameObject.SetActive(false);
        handleCoinButton.gameObject.SetActive(false);
        handleSoysauceButton.gameObject.SetActive(false);
        serifu.SetActive(false);
        // The item is unlocked here, but payment happens only when the shake finishes; the popup
        // cannot be closed in between.
        var unlockedItem = UnlockRandomItem();

        Sprite sprite = null;
        yield return unlockedItem.LoadSpriteAsync().StartAsCoroutine(x => { sprite = x; });

        AudioClip voice = null;
        yield return unlockedItem.LoadVoiceAsync().StartAsCoroutine(x => { voice = x; });

        RefreshGachaButton(handleButton, consumedResources);

        var done = false;

        // Each loop pass lasts 0.2 + 0.2 + 0.4 = 0.8 s, so three passes plus the final 0.6 s make
        // a 3.0 s shake before OnComplete runs.
        var sequence = DOTween.Sequence().OnStart(() => { audio.PlayOneShot(gachaClip); });
        for (int i = 0; i < 3; i++)
        {
            sequence.Append(egg.transform.DORotate(Vector3.forward * 10, 0.2f));
            sequence.Append(egg.transform.DORotate(Vector3.forward * -20, 0.2f));
            sequence.AppendInterval(0.4f);
        }
        sequence.AppendInterval(0.6f);
        sequence.OnComplete(() =>
        {
            egg.gameObject.SetActive(false);
            CreateEffect(sprite);

            ConsumeResources(consumedResources);
            AudioManager.Instance.PlayClearSound();
            done = true;
        });

        // The coroutine blocks until OnComplete flips done; the voice therefore plays 2 s after
        // the charge and effect.
        yield return new WaitWhile(() => !done);

        yield return new WaitForSeconds(2f);
        audio.PlayOneShot(voice);
    }

    private void Close()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// The effect is parented to the popup and centred at its origin. When it closes, the egg pops
    /// back with an elastic scale, the serifu image fades in after a 1 s delay, and the buttons
    /// come back after 1 s.
    /// </summary>
    private GameObject CreateEffect(Sprite sprite)
    {
        var effect = Instantiate(successEffect);

        effect.transform.SetParent(transform);

        effect.transform.localScale = Vector3.one;
        effect.transform.localPosition = Vector3.zero;

        var effectController = effect.GetComponent<GachaEffectController>();
        effectController.init(sprite, 0.8f);
        effectController.ObserveClose().Subscribe(_ =>
        {
            egg.gameObject.SetActive(true);
            egg.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
            TweenHelper.ElasticScale(egg.transform, 1f, 1f);

            serifu.SetActive(true);
            serifu.GetComponent<Image>().color = new Color(1, 1, 1, 0);
            serifu.GetComponent<Image>().DOFade(1, 0.2f).SetDelay(1f);

            // Invoke finds the method by its string name, so renaming RestoreButtons breaks this
            // call silently.
            Invoke("RestoreButtons", 1f);

            if (UserCoinData.Instance.AllGachaCollectionItemsUnlocked(collectionMetadata))
            {
                MessagePopup.Create("おめでとう！\nガチャで取得可能なぐでたまを全て解放しました！");
            }
        });

        return effect;
    }

    private void RestoreButtons()
    {
        // RefreshGachaButton can only disable, so a button greyed earlier stays greyed after being
        // shown again.
        closeButton.gameObject.SetActive(true);
        handleCoinButton.gameObject.SetActive(true);
        handleSoysauceButton.gameObject.SetActive(true);
        RefreshGachaButton(handleCoinButton, coinConsumption);
        RefreshGachaButton(handleSoysauceButton, soysauceConsumption);
    }

    private CollectionMetadata.Item UnlockRandomItem()
    {
        // Only items flagged gacha and not yet unlocked are candidates, so repeat draws never
        // return an owned item.
        CollectionMetadata.Item[] lockedGachaItems =
            collectionMetadata.items.Where(item =>
                item.gacha && !UserCoinData.Instance.IsCollectionItemUnlocked(item.index)).
                ToArray();

        // Null is returned when nothing is locked; PlayGacha only gets here after CanGacha has
        // confirmed at least one locked item.
        if (lockedGachaItems.Length <= 0)
        {
            return null;
        }

        // The integer Range excludes its upper bound: with 5 candidates the index is 0 to 4, each
        // equally likely.
        var item = lockedGachaItems[UnityEngine.Random.Range(0, lockedGachaItems.Length)];
        if (!UserCoinData.Instance.IsCollectionItemUnlocked(item.index))
        {
            UserCoinData.Instance.UnlockCollectionItem(item.index);
        }

        return item;
    }

    private void ConsumeResources(DayBonus consumedResources)
    {
        UserCoinData.Instance.NumberOfCoin.Value -= consumedResources.Soysauces;
        UserCoinData.Instance.NumberOfCard.Value -= consumedResources.Coins;
        // Saving immediately persists the charge together with the unlock made earlier in the
        // play.
        UserCoinData.Instance.Save();
    }

    private void RefreshGachaButton(Button handleButton, DayBonus consumedResources)
    {
        if (!CanGacha(consumedResources))
        {
            handleButton.enabled = false;
            handleButton.GetComponent<Image>().color = Color.grey;
        }
    }
}
