/*
 * Wires a button that opens the collection screen and keeps a badge showing how many collection
 * items are still unread. The badge is refreshed once at startup and again each time a
 * collection-close message arrives. That subscription is held in a field and disposed on destroy
 * or on quit.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UniRx;

public class CollectionButton : MonoBehaviour
{
    public GameObject badge;
    public Text badgeText;

    IDisposable updateBadgeDisposable;

	void Awake()
    {
        GetComponent<Button>().DelayOnClickAsObservable()
                              .Subscribe(_ => CollectionScreen.Create()).AddTo(gameObject);

        // StartWith runs the refresh immediately, so the badge is right before any collection
        // screen has been closed; a count of zero hides it.
        updateBadgeDisposable = MessageBroker.Default.Receive<CollectionCloseMessage>()
                                            .AsUnitObservable()
                                            .StartWith(Unit.Default)
                                            .Subscribe(_ =>
        {
            var count = UserCoinData.Instance.CountUnreadCollectionItems();
            if (count > 0)
            {
                badge.SetActive(true);
                badgeText.text = count.ToString();
            }
            else
            {
                badge.SetActive(false);
            }
        });
    }

    void OnDestroy()
    {
        DisposableHelper.Dispose(ref updateBadgeDisposable);
    }

    void OnApplicationQuit()
    {
        DisposableHelper.Dispose(ref updateBadgeDisposable);
    }
}
