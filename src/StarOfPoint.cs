using System;
using UnityEngine;
using UniRx;

public class StarOfPoint : MonoBehaviour
{

    [SerializeField]
    bool isActiveTrigger = true;
    [SerializeField]
    string targetTagName = "Sphere";
    /// <summary>
    /// Stays true from the first hit until a stop click, so other code can read whether the star
    /// was reached.
    /// </summary>
    public bool DidSendTriggerEvent { get; private set; }

    void Start()
    {
        GUIController.Instance.ObserveStopClick().Subscribe(
            _ =>
            {
                DidSendTriggerEvent = false;
                this.gameObject.SetActive(true);
            }
        ).AddTo(this);
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        // With isActiveTrigger off, the star never hides or sets the flag.
        if (!isActiveTrigger)
        {
            return;
        }
        if (!collider.gameObject.CompareTag(targetTagName))
        {
            return;
        }
        if (!DidSendTriggerEvent)
        {
            DidSendTriggerEvent = true;
            this.gameObject.SetActive(false);
        }
    }

}
