/*
 * A result popup for purchase restore, with a fixed title and a detail text that depends on
 * success.
 */
using UnityEngine;
using UnityEngine.UI;

public class RestoreCompletedPopup : SimpleMessagePopup
{
    public Text title;
    public Text detail;

    public static GameObject Create(bool isSucceeded)
    {
        var obj = SimpleMessagePopup.Create("RestoreCompletedPopup");
        var pcp = obj.GetComponent<RestoreCompletedPopup>();

        pcp.title.text = "復元";
        pcp.detail.text = isSucceeded ? "復元に成功しました" : "復元に失敗しました";

        return obj;
    }
}
