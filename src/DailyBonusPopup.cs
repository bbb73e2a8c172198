/*
 * Shows the consecutive-login stamp card. Start reveals one stamp per login day and animates the
 * latest one, then waits one second and plays the fanfare reward overlay for that day. When the
 * overlay closes, the popup destroys itself. The banner is hidden while this plays and is shown
 * again from OnDestroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using UniRx;
using UniRx.Toolkit;
using UniRx.Triggers;

public class DailyBonusPopup : MonoBehaviour {
    public AudioClip fanfareClip;
    public AudioSource audio;
    public GameObject effectPrefab;
    public Sprite[] rewardSprites;
    public Canvas canvas;

    [FormerlySerializedAs("stumps")] public List<DailyBonusStamp> stamps;

    public static GameObject Create() {
        return Instantiate(Resources.Load<GameObject>("Popups/DailyBonusPopup"));
    }

    void Awake() {
        canvas.worldCamera = Camera.main;
    }

    void OnDestroy() {
        if (BannerSwitcher.Instance) {
            BannerSwitcher.Instance.Show();
        }
    }

    void Start() {
        var continuingDays = LoginBonusData.Instance.ConsecutiveLoginDays;

        // ConsecutiveLoginDays must not exceed stamps.Count. With 3 days, stamps 0 to 2 show their
        // balloon, hide the silhouette and bonus, and clear the flower image material.
        for (var i = 0; i < continuingDays; i++) {
            stamps[i].gameObject.SetActive(true);
            stamps[i].balloon.gameObject.SetActive(true);
            stamps[i].silhouette.gameObject.SetActive(false);
            stamps[i].bonus.gameObject.SetActive(false);
            stamps[i].flowersParent.GetComponent<Image>().material = null;
        }

        if (continuingDays <= 0) {
            return;
        }

        // The latest stamp also picks the reward sprite, so 3 days plays stamps[2] and uses
        // rewardSprites[2].
        var index = continuingDays - 1;
        stamps[index].PlayAsync()
                     .Delay(TimeSpan.FromSeconds(1))
                     .ContinueWith(_ => ShowRewardOverlayAsync(rewardSprites[index]))
                     .Subscribe(_ => Destroy(gameObject))
                     .AddTo(gameObject);
        BannerSwitcher.Instance.Hide();
    }

    IObservable<Unit> ShowRewardOverlayAsync(Sprite rewardSprite) {
        // Defer holds back the sound and the effect until the chain subscribes after the
        // one-second delay.
        return Observable.Defer(() => {
            audio.PlayOneShot(fanfareClip);

            var effect = Instantiate(effectPrefab);
            effect.transform.SetParent(transform, false);
            var controller = effect.GetComponent<GachaEffectController>();

            controller.init(rewardSprite, 2.0f);
            return controller.ObserveClose();
        });
    }
}
