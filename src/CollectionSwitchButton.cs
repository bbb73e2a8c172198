/*
 * Toggles a button between two looks: the on sprite goes with an interactable button, the off
 * sprite with a non-interactable one.
 */
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class CollectionSwitchButton : MonoBehaviour
{
    [SerializeField] Image image;
    [SerializeField] Button button;

    public Button Button => button;

    [SerializeField] Sprite onSprite;
    [SerializeField] Sprite offSprite;

    public void SwitchButton(bool isOn)
    {
        image.sprite = isOn ? onSprite : offSprite;
        button.interactable = isOn;
    }
}
