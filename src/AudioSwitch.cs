/*
 * Keeps an icon in step with the shared audio on/off state and toggles that state when clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UniRx;

public class AudioSwitch : MonoBehaviour, IPointerClickHandler
{
	[SerializeField]
	private Image icon;

	[SerializeField]
	private Sprite onSprite;

	[SerializeField]
	private Sprite offSprite;

	void Start ()
	{
		AudioManager.Instance.IsOn
		.Subscribe(_ =>
		{
			SwitchButton (AudioManager.Instance.IsOn.Value);
		})
		.AddTo (this);
	}

	void SwitchButton (bool isOn)
	{
		icon.sprite = isOn ? onSprite : offSprite;
	}

    public void OnPointerClick(PointerEventData eventData)
    {
    	AudioManager.Instance.Switch ();
		if (AudioManager.Instance.IsOn.Value)
		{
			// The sound is scheduled 0.15 s out only when the toggle has just turned audio on;
			// Invoke finds PlayButtonSound by its name string.
			Invoke("PlayButtonSound", 0.15f);
		}
    }

    void PlayButtonSound()
	{
		AudioManager.Instance.PlayButtonSound ();	
	}
}
