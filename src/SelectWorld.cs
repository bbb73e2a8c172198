/*
 * Main world selection screen with paged pack panels and up and down arrow buttons. Awake opens
 * the scroller on the stored current pack index, wires the arrows to the previous and next page,
 * and makes Android back quit the app. Start numbers the pack panels and may show the daily bonus.
 * It keeps each arrow visible only when a page exists in its direction: alpha is set instantly for
 * the starting page, and later page changes fade it over 0.3 seconds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UniRx;
using DG.Tweening;

public class SelectWorld : MonoBehaviour
{
    public Canvas canvas;

    public Transform container;

    // スクロールするパネルの親
    public ScrollSnapRect scrollSnapRect;

    // シーン内に置かれるパネルたち
    public StagePackButton[] packs;

    public Image upArrow;

    public Image downArrow;

    private IDisposable escapeDisposable;

    private void Awake()
    {
        // This is set in Awake so the scroller opens on the pack the player last used.
        scrollSnapRect.startingPage = StageStateData.Instance.CurrentPackIndex;

		BannerSwitcher.Instance.ActivateOneBanner();

        upArrow.GetComponent<Button>()
            .onClick
            .AsObservable()
            .Subscribe(_ =>
            {
                scrollSnapRect.PreviousScreen();
            });

        downArrow.GetComponent<Button>()
            .onClick
            .AsObservable()
            .Subscribe(_ =>
            {
                scrollSnapRect.NextScreen();
            });

        IObservable<Unit> escape;
        escapeDisposable = AndroidBackButtonUtil.BeginObserve(this, out escape);
        escape
            .Subscribe(_ =>
            {
                Application.Quit();
            })
            .AddTo(gameObject);
    }

    void OnDestroy()
    {
        DisposableHelper.Dispose(ref escapeDisposable);
    }

    void Start()
    {
        AudioManager.Instance.PlayDefault();

        for (int i = 0; i < packs.Length; i++)
        {
            // Each panel's index matches its array position, so panel i represents pack i.
            packs[i].PackIndex = i;
        }

        if (BonusManager.Instance.CheckLoginBonus())
        {
            DailyBonusPopup.Create();
        }

        // For example, with 3 pages, starting on page 0 hides the up arrow and starting on page 2
        // hides the down arrow.
        if (scrollSnapRect.CurrentPage <= 0)
        {
            var c = upArrow.color;
            c.a = 0f;
            upArrow.color = c;
        }

        if (scrollSnapRect.CurrentPage >= scrollSnapRect.PageCount - 1)
        {
            var c = downArrow.color;
            c.a = 0f;
            downArrow.color = c;
        }

        // Share lets both arrow pipelines use a single per-frame check of CurrentPage.
        var currentPage = scrollSnapRect.ObserveEveryValueChanged(x => x.CurrentPage).Share();

        currentPage
            .Select(x => x > 0)
            .Select(x =>
            {
                // The Switch below keeps only the newest fade's timer subscribed when the page
                // changes again quickly.
                if (x)
                {
                    return FadeAsync(upArrow, 0.3f, null, 1f);
                }
                else
                {
                    return FadeAsync(upArrow, 0.3f, null, 0f);
                }
            })
            .Switch()
            .Subscribe()
            .AddTo(gameObject);

        currentPage
            .Select(x => x < scrollSnapRect.PageCount - 1)
            .Select(x =>
            {
                // This is true while a later page exists, for example on pages 0 and 1 of 3.
                if (x)
                {
                    return FadeAsync(downArrow, 0.3f, null, 1f);
                }
                else
                {
                    return FadeAsync(downArrow, 0.3f, null, 0f);
                }
            })
            .Switch()
            .Subscribe()
            .AddTo(gameObject);
    }

    private static IObservable<Unit> FadeAsync(Image image, float duration, float? from, float to)
    {
        return Observable.Defer(() =>
        {
            // A null from keeps the current alpha as the fade's start, which is how every caller
            // here uses it.
            if (from.HasValue)
            {
                var c = image.color;
                c.a = from.Value;
                image.color = c;
            }
            // Defer means the tween starts only when the result is subscribed, not when FadeAsync
            // is called.
            image.DOFade(to, duration);
            // The timer ends after the same duration, so the stream completes when the fade
            // finishes.
            return Observable.Timer(TimeSpan.FromSeconds(duration)).AsUnitObservable();
        });
    }
}
