using UnityEngine;

/// <summary>
/// A level event under an action's trigger: a non-zero param shows the Guide on this object. On
/// rewind ActionSequence passes lastTriggerParam (0 unless set), so the guide does not show again.
/// </summary>
public class EventTrigger : MonoBehaviour {
	public void trigger(Action a, int param) {
		if (param != 0) {
			GetComponent<Guide>().show();
		}
	}
}
