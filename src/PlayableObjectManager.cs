/*
 * Connects the GUI play and stop clicks to every active object carrying one of the configured
 * tags, calling Play or Reset on its IPlayable component.
 */
using UnityEngine;
using UniRx;
using UnityEngine.Serialization;

public class PlayableObjectManager : MonoBehaviour
{
    [FormerlySerializedAs("movableTagNames")]
    public string[] playableObjectTags;

    private void Start()
    {
        // Set subscription of events
        GUIController.Instance.ObservePlayClick()
            .Subscribe(_ =>
            {
                foreach (var objTag in playableObjectTags) { PlayObjectsByTag(objTag);  }
            })
            .AddTo(gameObject);

        GUIController.Instance.ObserveStopClick()
            .Subscribe(_ =>
            {
                foreach (var objTag in playableObjectTags) { ResetObjectsByTag(objTag);  }
            })
            .AddTo(gameObject);
    }

    private void PlayObjectsByTag(string tagName)
    {
        // The search runs on every click, so tagged objects that appear later are included, while
        // inactive ones are not found.
        var objects = GameObject.FindGameObjectsWithTag(tagName);

        foreach (var obj in objects)
        {
            // Each tagged object must carry an IPlayable component; otherwise playable is null
            // here.
            var playable = obj.GetComponent<IPlayable>();
            playable.Play();
        }
    }

    private void ResetObjectsByTag(string tagName)
    {
        var objects = GameObject.FindGameObjectsWithTag(tagName);

        foreach (var obj in objects)
        {
            var playable = obj.GetComponent<IPlayable>();
            playable.Reset();
        }
    }
}
