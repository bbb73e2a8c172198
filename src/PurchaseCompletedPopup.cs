/*
 * A result popup for a purchase, with a success title and empty detail, or a failure title and a
 * retry hint.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseCompletedPopup : SimpleMessagePopup
{
    [SerializeField] private Text title;
    [SerializeField] private Text detail;

    public static GameObject Create(bool isSucceeded)
    {
        var obj = SimpleMessagePopup.Create("PurchaseCompletedPopup");
        // The shared Create only loads the prefab, so this subclass's texts are filled in
        // afterwards through GetComponent.
        var pcp = obj.GetComponent<PurchaseCompletedPopup>();

        pcp.title.text = isSucceeded ? "購入しました" : "購入に失敗しました";
        pcp.detail.text = isSucceeded ? string.Empty : "時間をおいてもう一度\nお試しください";

        return obj;
    }
}
