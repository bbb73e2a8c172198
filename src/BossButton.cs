/*
 * Shows a boss entry's locked, unlocked, solved and completed look, and forwards clicks to a
 * callback the caller supplies.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class BossButton : MonoBehaviour
{
    [SerializeField]
    Button button;

    [SerializeField]
    Image lockedImage;

    [SerializeField]
    Image unlockedImage;

    [SerializeField]
    Sprite solvedSprite;

    [SerializeField]
    Sprite unsolvedSprite;

    [SerializeField]
    private Image completeImage;

    /// <summary>
    /// The boss counts as unlocked whenever unlockedImage is active, which UnlockBoss sets.
    /// </summary>
    public bool IsUnlocked
    {
        get
        {
            return unlockedImage.gameObject.activeSelf;
        }
    }

    public void SetupAppearance(CardData cardData)
    {
        completeImage.enabled = cardData.IsCompleted;
        unlockedImage.sprite = cardData.isClear ? solvedSprite : unsolvedSprite;
    }

    /// <summary>
    /// Each call adds another subscription, so calling this twice runs both callbacks on every
    /// click; the subscriptions end with this component.
    /// </summary>
    public void SetButtonOnClickListener(System.Action callback)
    {
        button.DelayOnClickAsObservable()
            .Subscribe(_ => {
                callback();
            })
            .AddTo(this);
    }

    public void UnlockBoss()
    {
        button.interactable = true;
        lockedImage.gameObject.SetActive(false);
        unlockedImage.gameObject.SetActive(true);
    }
}
