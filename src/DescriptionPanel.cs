/*
 * Shows a panel with given text and hides it on the first click of its close button, then runs an
 * optional callback.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class DescriptionPanel : MonoBehaviour
{
    private string Description { get; set; }

    [SerializeField] Text description;
    [SerializeField] Button closeButton;

    void Start()
    {
        description.text = Description;
    }

    public void Show(string description, Action OnClose = null)
    {
        this.gameObject.SetActive(true);
        Description = description;
        this.description.text = Description;
        // First() ends this subscription after one click, so each Show call reacts once;
        // AddTo(this) disposes it if the panel is destroyed first.
        closeButton.OnClickAsObservable().First().Subscribe(_ => {
            Close();
            if (OnClose != null) OnClose();
        })
        .AddTo(this);
    }

    private void Close()
    {
        this.gameObject.SetActive(false);
    }
}
