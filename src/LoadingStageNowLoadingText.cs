/*
 * Coroutine that updates the loading label every half second, cycling the base text with zero,
 * one, two and then three dots appended.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Toolkit;
using System.Text;

public class LoadingStageNowLoadingText : MonoBehaviour {
    public Text text;

    IEnumerator Start() {
        // A single WaitForSeconds is reused for every yield.
        WaitForSeconds wait = new WaitForSeconds(0.5f);
        StringBuilder builder = new StringBuilder("なうろーでぃんぐ");

        while (true) {
            text.text = builder.ToString();
            yield return wait;
            builder.Append('・');
            text.text = builder.ToString();
            yield return wait;
            builder.Append('・');
            text.text = builder.ToString();
            yield return wait;
            builder.Append('・');
            text.text = builder.ToString();
            yield return wait;
            // Removes the three dots so that the loop restarts from the base text.
            builder.Length -= 3;
        }
    }
}
