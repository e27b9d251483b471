using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reload and gun-change button: cdImg fills from 1 to 0 over the cooldown, the Button on the
/// same object is not interactable meanwhile.
/// </summary>
public class LoadBtn : MonoBehaviour {
	public Image cdImg;
	float _duration;

	public void startCD(float duration) {
		_duration = duration;
		cdImg.fillAmount = 1;
		GetComponent<Button>().interactable = false;
	}

	public void onUpdate(float remaining) {
		if (remaining <= 0) {
			stopCd();
			return;
		}
		cdImg.fillAmount = remaining / _duration;
	}

	public void stopCd() {
		cdImg.fillAmount = 0;
		GetComponent<Button>().interactable = true;
	}
}
