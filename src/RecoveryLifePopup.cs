/*
 * Lets the player trade coins for lives. Create sets the life amount and coin price after Awake
 * has run. Only the exec click reads them, so that order is harmless. If the player has enough
 * coins, they are spent and the lives are added. Otherwise the popup closes and a coin-shortage
 * popup opens. Closing, or the back key, destroys the popup.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class RecoveryLifePopup : MonoBehaviour
{
    public Button execButton;
    public Button closeButton;

    public PopupTween tween;

    /// <summary>
    /// The number of lives added on purchase.
    /// </summary>
    private int recoveryAmount;
    /// <summary>
    /// The coin price checked against the balance.
    /// </summary>
    private int coinConsumption;

    private IDisposable backButtonDisposable;

    public static GameObject Create(int recoveryAmount, int coinConsumption)
    {
        var obj = Instantiate(Resources.Load<GameObject>("Popups/RecoveryLifePopup"));
        var popup = obj.GetComponent<RecoveryLifePopup>();
        popup.recoveryAmount = recoveryAmount;
        popup.coinConsumption = coinConsumption;
        return obj;
    }

    void Awake()
    {
        IObservable<Unit> onBackKeyDown;
        this.backButtonDisposable = AndroidBackButtonUtil.BeginObserve(this, out onBackKeyDown);

        this.closeButton.DelayOnClickAsObservable()
            .Merge(onBackKeyDown)
            .Take(1)
            .SubscribeWithState(this, (_,self) => self.Close())
            .AddTo(gameObject);

        execButton.DelayOnClickAsObservable()
            .Subscribe(_ =>
                {
                    // The check uses greater-or-equal, so an exact balance is enough. Example:
                    // with a price of 10, 10 coins buys and leaves 0, while 9 coins opens the
                    // shortage popup.
                    if (UserCoinData.Instance.NumberOfCoin.Value >= coinConsumption)
                    {
                        // Coins are spent before lives are added, in the same click.
                        UserCoinData.Instance.UseCoins(coinConsumption);
                        LifeData.Instance.GainLifes(recoveryAmount);
                        Close();
                    }
                    else
                    {
                        Close();
                        CoinShortagePopup.Create();
                    }
                })
            .AddTo(gameObject);
    }

    void OnDestroy()
    {
        DisposableHelper.Dispose(ref this.backButtonDisposable);
    }

    private void Close()
    {
        Destroy(gameObject);
    }
}
