/*
 * Runs a paged collection view that lays metadata items across a fixed set of slots, one page at a
 * time, with arrow buttons to move between pages. The current page is a reactive value that drives
 * the page label and the arrow state, but UpdateSlots must still be called after each page change
 * to refill the slots. A count of unlocked items updates whenever an unlock flag is replaced.
 * Clicking a slot loads that item's sprite and voice and shows a popup effect.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using DG.Tweening;
using UnityEngine.Serialization;
using Zenject;

public class CollectionUI : MonoBehaviour
{
    public Text numberOfStickers;
    public Text pageNumber;
    public Button leftButton;
    public Button rightButton;
    public Image leftButtonImage;
    public Image RightButtonImage;
    public GameObject successEffect;

    public CollectionMetadata metadata;

    [FormerlySerializedAs("items")]
    public CollectionUISlot[] slots;

    readonly ReactiveProperty<int> currentPage = new ReactiveProperty<int>(0);
    int maxPageNumber;

    GameObject itemPopup;

    void Awake()
    {
        // The page count rounds up: 25 items over 12 slots gives ceil(2.08) = 3 pages.
        maxPageNumber = Mathf.CeilToInt((float) metadata.items.Length / slots.Length);

        currentPage.Subscribe(x =>
        {
            pageNumber.text = string.Format("{0} / {1}", x + 1, maxPageNumber);
        });
    }

    void OnDestroy()
    {
        currentPage.Dispose();
    }

	private void Start()
	{
        var flags = UserCoinData.Instance.CollectionItemUnlockFlags;

        flags.ObserveReplace().AsUnitObservable().StartWith(Unit.Default).Subscribe(_ =>
        {
            numberOfStickers.text = string.Format("{0}/{1}", flags.Where(v => v).Count(), metadata.items.Length);
        }).AddTo(gameObject);

        currentPage.Subscribe(v =>
        {
            // Each arrow is both disabled and hidden at its end of the range, so with exactly one
            // page both arrows disappear.
            var isExistPreviousPage = currentPage.Value != 0;
            leftButton.interactable = isExistPreviousPage;
            leftButtonImage.enabled = isExistPreviousPage;

            var isExistNextPage = currentPage.Value != maxPageNumber - 1;
            rightButton.interactable = isExistNextPage;
            RightButtonImage.enabled = isExistNextPage;
        });

        leftButton.onClick.AsObservable().Subscribe(_ => GoToPreviousPage()).AddTo(gameObject);

        rightButton.onClick.AsObservable().Subscribe(_ => GoToNextPage()).AddTo(gameObject);
        UpdateSlots();

        // Clicks from every slot are merged into one stream, and SwitchFirst ignores further
        // clicks while a popup load is still running, so only one popup is built at a time.
        slots.Select(sl => sl.ObserveClick().Select(_ => sl))
            .Merge()
            .Select(ShowItemPopupAsync)
            .SwitchFirst()
            .Subscribe()
            .AddTo(gameObject);
	}

	void GoToPreviousPage()
    {
        if (currentPage.Value > 0)
        {
            currentPage.Value--;
            UpdateSlots();
        }
    }

    void GoToNextPage()
    {
        if (currentPage.Value < maxPageNumber - 1)
        {
            currentPage.Value++;
            UpdateSlots();
        }
    }

    void UpdateSlots()
    {
        for (int i = 0; i < slots.Length; i++)
        {
            var slot = slots[i];

            // Slot i on page p shows item p * slotCount + i; with 12 slots, slot 3 on page 1 shows
            // item 15, and any index past the end hides the slot.
            int itemIndex = currentPage.Value * slots.Length + i;

            if (itemIndex >= metadata.items.Length)
            {
                slot.Hide();
                continue;
            }

            var item = metadata.items[itemIndex];
            // The unlock flag is looked up by the item's own index field, not by its position in
            // the metadata array.
            bool unlocked = UserCoinData.Instance.CollectionItemUnlockFlags[item.index];
            slot.SetSprite(item, item.sprite, unlocked ? string.Empty : item.FormattedUnlockCondition);
            if (unlocked)
            {
                slot.Show();
            }
            else
            {
                slot.ShowSilhouette();
            }
        }
    }

    IObservable<Unit> ShowItemPopupAsync(CollectionUISlot slot)
    {
        return Observable.Create<Unit>(observer =>
        {
            // Destroying the previous popup first keeps popups opened here from stacking.
            if (itemPopup)
            {
                Destroy(itemPopup);
            }
            // The effect is built only once both assets have loaded; the one-second Delay keeps
            // the inner stream running past that point, which holds off the next click through
            // SwitchFirst.
            return slot.MainSpriteAsync()
                              .ZipIntoTuple(slot.VoiceAsync())
                              .Do(tuple =>
                              {
                                  var sprite = tuple.Item1;
                                  var clip = tuple.Item2;
                                  itemPopup = Instantiate(successEffect);
                                  itemPopup.transform.SetParent(Camera.main.transform, false);
                                  var effect = itemPopup.GetComponent<CollectionEffectController>();
                                  effect.Initialize(sprite, clip);
                              }).Delay(TimeSpan.FromSeconds(1)).AsUnitObservable().Subscribe(observer);
        });
    }
}
