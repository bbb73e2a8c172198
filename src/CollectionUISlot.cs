/*
 * Shows one collection slot in one of three states: the full thumbnail for an unlocked item, a
 * tinted silhouette for a locked one, or nothing when no item falls on it. SetSprite stores the
 * item and must come before Show or ShowSilhouette, because both reuse the stored thumbnail. A
 * click marks the item as read, clears its new marker and, once ObserveClick has been called,
 * forwards the click.
 */
using System;
using UnityEngine;
using UnityEngine.AssetBundles;
using UnityEngine.UI;
using UniRx;

public class CollectionUISlot : MonoBehaviour
{
    public Image frameImage;
    public Image filmImage;
    public Image newImage;
    public Button button;
    public Text unlockCondition;

    CollectionMetadata.Item metadataItem;
    Sprite thumbnail;

    Material defaultMaterial;
    Material silhouetteMaterial;
    Subject<Unit> click;

    public CollectionMetadata.Item MetadataItem
    {
        get { return metadataItem; }
    }

    public void SetSprite(CollectionMetadata.Item metadataItem, Sprite thumbnail, string unlockCondition)
    {
        this.metadataItem = metadataItem;
        this.thumbnail = thumbnail;
        this.unlockCondition.text = unlockCondition;
    }

    public IObservable<Sprite> MainSpriteAsync()
    {
        return metadataItem.LoadSpriteAsync();
    }

    public IObservable<AudioClip> VoiceAsync()
    {
        return metadataItem.LoadVoiceAsync();
    }

    public void Show()
    {
        filmImage.enabled = true;
        filmImage.sprite = thumbnail;
        filmImage.material = defaultMaterial;
        button.interactable = true;
        // The new marker appears only for unlocked items the player has not opened yet.
        newImage.enabled = !UserCoinData.Instance.IsCollectionItemRead(metadataItem.index);
        unlockCondition.enabled = true;
    }

    public void ShowSilhouette()
    {
        filmImage.enabled = true;
        filmImage.sprite = thumbnail;
        filmImage.material = silhouetteMaterial;
        button.interactable = false;
        newImage.enabled = false;
        unlockCondition.enabled = true;
    }

    public void Hide()
    {
        filmImage.enabled = false;
        button.interactable = false;
        newImage.enabled = false;
        unlockCondition.enabled = false;
    }

    public IObservable<Unit> ObserveClick()
    {
        // The subject is created lazily on first request, so clicks that come before anyone
        // observes are not forwarded.
        return click ?? (click = new Subject<Unit>());
    }

    void Awake()
    {
        var normalShader = Resources.Load<Shader>("Shaders/Sprites-Default");
        var silhouetteShader = Resources.Load<Shader>("Shaders/Silhouette");
        newImage.enabled = false;
        // Each slot builds its own two materials from the loaded shaders, and OnDestroy destroys
        // both together with the click subject.
        defaultMaterial = new Material(normalShader);
        silhouetteMaterial = new Material(silhouetteShader);
        silhouetteMaterial.color = new Color32(193, 171, 132, 255);

        // Only Show makes the button interactable, so only unlocked items can be marked as read
        // from here.
        button.DelayOnClickAsObservable()
                           .Subscribe(_ =>
                           {
                               UserCoinData.Instance.MarkCollectionItemAsRead(metadataItem.index);
                               newImage.enabled = false;
                               if(click != null) click.OnNext(Unit.Default);
                           });
    }

    void OnDestroy()
    {
        Destroy(defaultMaterial);
        Destroy(silhouetteMaterial);
        DisposableSubjectHelper.Dispose(ref click);
    }
}
