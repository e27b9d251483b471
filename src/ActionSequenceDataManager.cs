/*
 * A lazily created singleton whose only field is a private map of ActionData keyed by string, plus
 * a plain record of one action's type, end value, duration, ease, target transform and initial
 * position and rotation.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActionSequenceDataManager {
	private Dictionary<string, ActionData> actionDic;

	static private ActionSequenceDataManager _instance;
	public ActionSequenceDataManager(){
		if (_instance != null) {
			throw new System.Exception ("actionsequencedatamanger is a singleton");
		}
	}
	static public ActionSequenceDataManager instance{
		get{ 
			if (_instance == null) {
				_instance = new ActionSequenceDataManager ();
			}
			return _instance;
		}
	}
}

public class ActionData{
	public int typeId;
	public Vector3 endVal;
	public float duration;
	public int easeId;
	public Transform soldierList;
	public Vector3 initPos;
	public Vector3 initRotation;

}
