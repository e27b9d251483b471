/*
 * Serializable data for a scripted sequence of soldier steps, such as pauses, moves, attacks,
 * loops and guides, kept on a scene object together with fold-out states for list display. Each
 * SoldierAction can point at a Transform whose child sequences get linked back to the action's
 * target through calledBy.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoldierActionSequence : MonoBehaviour
{
    public enum ShowType
    {
        Normal,
        Alpha,
        Black,
    }

    public List<SoldierAction> _actionList = new List<SoldierAction>();

    public Dictionary<object, bool> prefabsFoldOutStates = new Dictionary<object, bool>();

    public Dictionary<object, bool> _editorListItemStates = new Dictionary<object, bool>();

    public Transform actionTarget;
    public Transform calledBy;
    public ShowType showType = ShowType.Normal;
    public float showingDelay;
}

[System.Serializable]
public class SoldierAction
{
    public enum operationType
    {
        pause,
        movement,
        attack,
        loop,
        loopEnd,
        guide,
    }

    public operationType type;
    public Vector3 endVal;
    public Vector3 initPosition;
    public float duration;
    public bool changeOrder;
    public bool atkTip;
    public RoleActions roleAction;
    public bool customAttack;
    public int breakHP;
    public int loopCount;
    public int loopEndIdx;
    public int orderInLayer = -1;

    [HideInInspector]
    public Transform target;

    [SerializeField]
    private Transform _callingList;
    public Transform callingList
    {
        get
        {
            return _callingList;
        }
        // The setter keeps calledBy in sync. Sequences under the previous Transform are unlinked,
        // then every sequence under the new one, children included, gets calledBy set to target.
        // target must already be set, because the link stores whatever target holds at that
        // moment. Assigning the same Transform again skips the unlink and only relinks.
        set
        {
            if (_callingList != null && _callingList != value)
            {
                SoldierActionSequence[] callingLists = _callingList.GetComponentsInChildren<SoldierActionSequence>();
                for (int i = 0; i < callingLists.Length; i++)
                {
                    callingLists[i].calledBy = null;
                }
            }

            if (value != null)
            {
                SoldierActionSequence[] callingLists = value.GetComponentsInChildren<SoldierActionSequence>();
                for (int i = 0; i < callingLists.Length; i++)
                {
                    callingLists[i].calledBy = target;
                }
            }
            _callingList = value;
        }
    }

    public AttackType curType;

    public Transform stuff;

    /// <summary>
    /// Stores the owning transform as target so that later callingList assignments link back to it.
    /// </summary>
    public SoldierAction(Transform actionTarget)
    {
        target = actionTarget;
    }
}
