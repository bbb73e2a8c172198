/*
 * Reveals a string one character at a time on the attached UI Text, waiting a fixed delay per
 * character, and reports when the whole string is shown. Play restarts the named coroutine
 * TypeCharacters, Skip sets a flag that the loop checks after each wait, and completion is exposed
 * through IsFinished and a lazily created subject. Awake caches the Text that TypeCharacters
 * writes to.
 */
using System;
using System.Collections;
using UniRx;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

/// <summary>
/// 文字と色を生成して表示させたい
///   ・速度(Speed),文字間隔(Character)
/// </summary>
[RequireComponent(typeof(Text))]
public class CharacterLineText : MonoBehaviour
{
    Text text;
    bool skip;
    bool finished;

    Subject<Unit> finishedSubject;

    [FormerlySerializedAs("wordWaitSecond")] public float charWaitSeconds = 0.1f;

    /// <summary>
    /// 文字生成終了
    /// </summary>
    public bool IsFinished
    {
        get { return finished; }
    }

    /// <summary>
    /// 文字生成終了したら通知する
    /// </summary>
    public IObservable<Unit> FinishedAsObservable()
    {
        // The subject is created on first request, so completion is pushed only if someone asked
        // for the observable before the run ended.
        return finishedSubject ?? (finishedSubject = new Subject<Unit>());
    }

    /// <summary>
    /// 第一引数に渡されたものを表示する。
    /// </summary>
    public void Play(string s)
    {
        // A coroutine stopped by name must have been started by name, which is why a new Play can
        // cancel the previous run.
        StopCoroutine("TypeCharacters");
        StartCoroutine("TypeCharacters", s);
    }

    IEnumerator TypeCharacters(string s)
    {
        finished = false;
        skip = false;
        text.text = string.Format("<color=#ffffff00>{0}</color>", s);

        // The delay is read once per run, so changing charWaitSeconds mid-run has no effect until
        // the next Play.
        var wait = new WaitForSeconds(charWaitSeconds);
        for (int i = 0; i < s.Length; i++)
        {
            // The unshown tail stays in the text, transparent, so layout and wrapping hold steady
            // as characters appear.
            text.text = string.Format("{0}<color=#ffffff00>{1}</color>", s.Substring(0, i), s.Substring(i));
            yield return wait;
            // The flag is checked after the wait, so a skip still sits out the current delay, up
            // to 0.1 seconds by default.
            if (skip)
            {
                break;
            }
        }

        // This is reached both after a skip and after the loop ends; an empty string skips the
        // loop entirely.
        text.text = s;
        finished = true;

        if (finishedSubject != null)
        {
            finishedSubject.OnNext(Unit.Default);
        }
    }

    public void Skip()
    {
        skip = true;
    }

    void Awake()
    {
        text = GetComponent<Text>();
    }

}
