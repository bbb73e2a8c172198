/*
 * Plays a one-shot warning animation while a row of images keeps scrolling left. The sequence
 * fades the container in over two seconds, slides two belts apart by 1334 units, blinks the center
 * group in, out and in again, fades the container out, and then deactivates the object. Update
 * scrolls each image at 50 units per second and wraps it from -1290 back to 1290.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using DG.Tweening;

public class EmergencyEffect : MonoBehaviour
{
    [SerializeField] CanvasGroup container;
    [SerializeField] CanvasGroup centerHives;
    [SerializeField] Image centerBelt1;
    [SerializeField] Image centerBelt2;
    [SerializeField] List<Image> emergencyImages;
    [SerializeField] GameObject smoothMovesObject;

    Sequence startSequence;

    void Awake()
    {
        startSequence = DOTween.Sequence();
    }

    void Start()
    {
        startSequence.Append(container.DOFade(1, 2).SetEase(Ease.InOutCubic))
                     .Append(centerBelt1.gameObject.transform.DOLocalMoveX(-1334, 1.5f).SetRelative().SetEase(Ease.InOutCubic))
                     .Join(centerBelt2.gameObject.transform.DOLocalMoveX(1334, 1.5f).SetRelative().SetEase(Ease.InOutCubic))
                     .Append(centerHives.DOFade(1, 1).SetEase(Ease.InOutCubic))
                     .Append(centerHives.DOFade(0, 1).SetEase(Ease.InOutCubic))
                     .Append(centerHives.DOFade(1, 1).SetEase(Ease.InOutCubic))
                     .Append(container.DOFade(0, 2).SetEase(Ease.InOutCubic))
                     .AppendCallback(() => gameObject.SetActive(false))
                     .Play();
    }

    void Update()
    {
        MoveBelts();
    }

    void MoveBelts()
    {
        var delta = Time.deltaTime;
        emergencyImages.ForEach(image =>
        {
            var localPosition = image.gameObject.transform.localPosition;
            localPosition.x += delta * -50;

            image.gameObject.transform.localPosition = localPosition;

            // On a wrap y and z are reset to zero as well as x; at 50 units per second, one
            // crossing of 2580 units takes about 51.6 seconds.
            if (image.gameObject.transform.localPosition.x <= -1290)
            {
                var newLocalPosition = Vector3.zero;
                newLocalPosition.x = 1290;
                image.gameObject.transform.localPosition = newLocalPosition;
            }
        });
    }
}
