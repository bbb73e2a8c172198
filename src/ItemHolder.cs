/*
 * Shows one placeable item in the tool bar. Each click alternates between adding the item's prefab
 * to the stage and removing that same instance, and a cross mark shows while it is placed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UniRx;

public class ItemHolder : MonoBehaviour, IPointerClickHandler
{
    public Image itemIcon;
    public Button itemButton;
    public Image cross;

    private GameObject itemPrefab = null;
    private GameObject currentObject = null;

    public void Init(Sprite sprite, GameObject prefab)
    {
        gameObject.SetActive(true);
        itemIcon.sprite = sprite;
        itemIcon.SetNativeSize();
        // Sprite の サイズ設定

        itemPrefab = prefab;
    }

    public void OnPointerClick(PointerEventData pointer)
    {
        // currentObject holds the instance this holder added, so the next click removes exactly
        // that one.
        if (currentObject == null)
        {
            currentObject = StageItemManager.Current.AddItem(itemPrefab);
            cross.gameObject.SetActive(true);
            AudioManager.Instance.PlayToolButtonSound();
        }
        else
        {
            // Clearing the reference lets the next click add a fresh instance; only the add path
            // plays the tool sound.
            StageItemManager.Current.RemoveItem(currentObject);
            currentObject = null;
            cross.gameObject.SetActive(false);
        }
    }
    // Use this for initialization
    void Start()
    {
        GUIController.Instance.ObserveRetryClick().Subscribe(_ =>
        {
            cross.gameObject.SetActive(false);
        }).AddTo(this);
    }
}
