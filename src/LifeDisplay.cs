/*
 * Mirrors LifeData on screen. Hearts below the current life count are opaque and the rest are half
 * transparent. The timer text shows FULL, the number of missing lives, or the countdown to the
 * next life.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class LifeDisplay : MonoBehaviour {

    [SerializeField] List<Image> heartImages;
    [SerializeField] Text timer;

    void Start() {
        LifeData.Instance.NumberOfLife.Subscribe(v => {
            for (int i = 0; i < heartImages.Count; i++) {
                heartImages[i].color = (i < v) ? Color.white : new Color(1, 1, 1, 0.5f);
            }

            int diff = LifeData.Instance.LifeDifference();
            if (diff == 0) {
                timer.text = "FULL";
            } else {
                timer.text = "+" + Math.Abs(diff).ToString();
            }
        }).AddTo(this);

        LifeData.Instance.RecoveryTimeLeft.Subscribe(_ => {
            // Each tick replaces the +N text with mm:ss only while lives are missing.
            // TimeSpan.Minutes is only the minutes component, from 0 to 59.
            if (LifeData.Instance.LifeDifference() > 0) {
                TimeSpan timeSpan = LifeData.Instance.RecoveryTimeLeft.Value;
                timer.text = string.Format("{0:00}:{1:00}", timeSpan.Minutes, timeSpan.Seconds);
            }
        }).AddTo(this);
    }
}
