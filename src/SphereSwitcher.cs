/*
 * A one-shot switch: when a target-tagged object enters, it flips gravity on every sphere carrying
 * the switchable tag, hides itself and plays a sound. A GUI stop click re-arms it and shows it
 * again.
 */
using System;
using UniRx;
using UnityEngine;

public class SphereSwitcher : MonoBehaviour
{
    [SerializeField]
    private string targetTagName = "Sphere";

    [SerializeField]
    private string switchableObjectTagName = "Sphere";

    private Vector3 buttonPosition;
    private bool isSwitched = false;

    private void Start()
    {
        // The subscription belongs to this component, not to the GameObject's active state, so it
        // still fires while the switch is hidden and can reactivate it.
        GUIController.Instance.ObserveStopClick()
            .Subscribe(_ => {
                isSwitched = false;
                gameObject.SetActive(true);
            })
            .AddTo(this);
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (!collider.gameObject.CompareTag(targetTagName))
        {
            return;
        }

        // The flag ignores further entries until the stop click clears it.
        if (isSwitched)
        {
            return;
        }
        isSwitched = true;

        // remove switcher
        gameObject.SetActive(false);

        var objects = GameObject.FindGameObjectsWithTag(switchableObjectTagName);
        foreach (var obj in objects)
        {
            // Every object with the switchable tag must have a Sphere component.
            var sphere = obj.GetComponent<Sphere>();
            sphere.GiveGravityEffect();
        }
        PlaySound();
    }

    private void PlaySound()
    {
        // The sound plays from a separate temporary object because this one has just been
        // deactivated. That object is destroyed once the clip's length has passed.
        var soundObj = new GameObject("Gravity Sound");
        var source = soundObj.AddComponent<AudioSource>();
        source.clip = Resources.Load<AudioClip>("SEs/gravity");
        source.volume = 0.2f;
        source.Play();
        Destroy(soundObj, source.clip.length);
    }
}
