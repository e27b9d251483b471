/*
 * Drives actionTarget through an ordered list of Action steps, tweening moves, rotations and timed
 * pauses with DOTween and chaining each finished tween into the next step. Save, drama,
 * conversation and end steps hand control to GameManager or scene objects. Movement and rotation
 * steps that carry a soldier list also spawn enemies and stop the chain until a call from outside,
 * such as playSequenceByOthers, resumes it. Spawned soldiers come from a RandomPointGroup, either
 * all at once or topped up as they die, and each gets a generated SoldierAction script built by
 * walking the group's RandomPoint graph. playBack rewinds to recorded start positions back to the
 * last save point, and clearStuffBeforeSavePoint removes soldiers spawned since it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using Debug = UnityEngine.Debug;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ActionSequence : MonoBehaviour
{

    /// <summary>
    /// Object moved and rotated by the sequence; its position and rotation are recorded on each
    /// Action before it plays so playBackwards can restore them.
    /// </summary>
    public Transform actionTarget;
    /// <summary>
    /// Used by startGame only while _actionIdx is still zero or less, so an index already reached
    /// is kept on a later start.
    /// </summary>
    public int startIdx;
    public SupplyFloatGroup supplyFloatGroup;

    /// <summary>
    /// Steps in play order; _actionIdx indexes into this list.
    /// </summary>
    public List<Action> _actionList = new List<Action>();
    public Dictionary<object, bool> _editorListItemStates = new Dictionary<object, bool>();
    protected Tweener _curTween;
    /// <summary>
    /// Starts true, so playSequenceByOthers throws until playSequence has stopped at a soldier
    /// list, a drama, a conversation, the end step or the list's end, each of which clears it.
    /// </summary>
    protected bool _isPlaying = true;
    /// <summary>
    /// Group of the latest soldier list, null when that list has no RandomPointGroup; onSoldierDead
    /// uses it to decide whether to respawn.
    /// </summary>
    protected RandomPointGroup _group;
    public RandomPointSoldierData[] roleData;
    protected RandomPoint[] _randomPoints;
    protected RandomSoldierActionData[] _soldierAtPoint;
    protected int _sceneRoleCount;
    /// <summary>
    /// Soldiers of an Instant group currently alive; reset by setSoldierList, raised per spawn and
    /// lowered by onSoldierDead.
    /// </summary>
    private int _aliveCount;
    /// <summary>
    /// Index of the next step to play, not the one playing, because playSequence increments it
    /// right after reading.
    /// </summary>
    protected int _actionIdx;
    /// <summary>
    /// Soldiers spawned for the current list; the Normal builder gives its last entry whatever of
    /// basicAmount this leaves.
    /// </summary>
    protected int _curListSoldierCount;
    /// <summary>
    /// Show-delay slots of a Normal group; each spawned soldier takes one at random and removes it,
    /// so no two soldiers share a slot.
    /// </summary>
    protected List<float> _delayList = new List<float>();

    public int actionIdx { get { return _actionIdx; } }
    public bool isPlaying { get { return _isPlaying; } }

    /// <summary>
    /// Depth-first walk that adds every Soldier in the hierarchy that is neither a hostage nor a
    /// boss; when the soldier has no SoldierData of its own, the hostage flag is read from the one
    /// on its datas object.
    /// </summary>
    void Recursive(Transform parentGameObject, List<Soldier> sList)
    {
        Soldier s = parentGameObject.GetComponent<Soldier>();
        if (s != null)
        {
            SoldierData sData = s.GetComponent<SoldierData>();
            if (sData == null)
            {
                if (!s.datas.GetComponent<SoldierData>().isHostage && !s.isBoss)
                {
                    sList.Add(s);
                }
            }
            else
            {
                if (!sData.isHostage && !s.isBoss)
                {
                    sList.Add(s);
                }
            }
        }
        foreach (Transform child in parentGameObject)
        {
            Recursive(child, sList);
        }
    }

    /// <summary>
    /// Registers with GameManager on load and picks up the SupplyFloatGroup on the same object.
    /// </summary>
    void Awake()
    {
        GameManager.instance.actionSequence = this;
        supplyFloatGroup = GetComponent<SupplyFloatGroup>();
    }

    /// <summary>
    /// Restores every RandomPointSoldierData under this object to its basic HP, attack gap, speed
    /// and idle time.
    /// </summary>
    public void init()
    {
        roleData = GetComponentsInChildren<RandomPointSoldierData>();
        for (int i = 0; i < roleData.Length; i++)
        {
            roleData[i].hp = roleData[i].BasicHP;
            roleData[i].attackGap = roleData[i].basicAttackGap;
            roleData[i].speed = roleData[i].basicSpeed;
            roleData[i].idleTime = roleData[i].basicIdleTime;
        }
    }

    public virtual void startGame()
    {
        // Keeps an index left by an earlier run or a rewind; startIdx applies only from zero.
        if (_actionIdx <= 0) _actionIdx = startIdx;
        init();
        playSequence();
    }

    /// <summary>
    /// Continues the chain after it stopped. A tween still running from the stopped step is killed,
    /// leaving actionTarget wherever that tween had reached, before the next step plays.
    /// </summary>
    public void playSequenceByOthers()
    {
        if (_isPlaying)
        {
            throw new Exception("action is playing");
        }
        _isPlaying = true;
        if (_curTween != null)
        {
            _curTween.Kill();
            _curTween = null;
        }
        playSequence();
    }

    /// <summary>
    /// Returns true, and marks the sequence stopped, once every step has been played.
    /// </summary>
    protected virtual bool checkActionIdx()
    {
        if (_actionIdx >= _actionList.Count)
        {
            _isPlaying = false;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Plays the step at _actionIdx and advances. Tweened steps continue through OnComplete;
    /// zero-duration moves, rotations and saves recurse at once; soldier lists, dramas,
    /// conversations and the end step stop the chain.
    /// </summary>
    void playSequence()
    {
        if (checkActionIdx())
        {
            return;
        }
        // A stopped game returns before the index advances, so the same step plays on the next
        // call.
        if (GameManager.instance.curStatus == GameManager.GameStatus.stop)
        {
            return;
        }
        _isPlaying = true;
        Action a = _actionList[_actionIdx];
        _actionIdx++;
        // Fog is set by every step, including the drama, conversation and end steps that return
        // early below.
        if (a.isUseFog) FightFog.instance.startFog();
        else FightFog.instance.endFog();
        // Recorded each time the step plays, giving playBackwards the position and rotation to
        // return to.
        a.initPos = actionTarget.position; a.initRotation = actionTarget.rotation.eulerAngles;
        bool completePlaySeq = false;
        switch (a.type)
        {
            case Action.operationType.movement:
                // A zero or negative duration snaps the target and lets the chain recurse without
                // a tween.
                if (a.duration <= 0)
                {
                    _curTween = null;
                    actionTarget.localPosition = a.endVal;
                    completePlaySeq = true;
                }
                else
                {
                    _curTween = actionTarget.DOMove(a.endVal, a.duration).SetEase(a.easeType);
                }
                // A soldier list holds the chain: completePlaySeq is cleared even after a snap,
                // and no OnComplete is attached below, so the next step waits for an outside call.
                if (a.soldierList != null)
                {
                    _isPlaying = false;
                    completePlaySeq = false;
                    setSoldierList(a.soldierList);
                    if(_curTween != null)
                    {
                        // While the target is still moving, every frame realigns the heads of
                        // GameManager's current soldiers.
                        _curTween.onUpdate = () => {
                            for (int i = 0, imax = GameManager.instance.curSoldiers.Length; i < imax; i++)
                            {
                                GameManager.instance.curSoldiers[i].resetHeadPos();
                            }
                        };
                    }
                }
                break;
            case Action.operationType.rotation:
                if (a.duration <= 0)
                {
                    _curTween = null;
                    actionTarget.localRotation = Quaternion.Euler(a.endVal);
                    completePlaySeq = true;
                }
                else
                {
                    _curTween = actionTarget.DORotate(a.endVal, a.duration).SetEase(a.easeType);
                }
                if (a.soldierList != null)
                {
                    _isPlaying = false;
                    completePlaySeq = false;
                    setSoldierList(a.soldierList);
                    if (_curTween != null)
                    {
                        _curTween.onUpdate = () => {
                            for (int i = 0, imax = GameManager.instance.curSoldiers.Length; i < imax; i++)
                            {
                                GameManager.instance.curSoldiers[i].resetHeadPos();
                            }
                        };
                    }
                }
                break;
            case Action.operationType.pause:
                // Tweening to the current position changes nothing visible and serves as a timer
                // of a.duration seconds.
                _curTween = actionTarget.DOMove(actionTarget.position, a.duration);
                break;
            case Action.operationType.save:
                GameManager.instance.recordBulletNumAtSavePoint();
                // Stores the index after the save step, because _actionIdx has already advanced; a
                // rewind stops at this same index.
                GameManager.instance.newestSaveIdx = _actionIdx;
                _curTween = null;
                completePlaySeq = true;
                break;
            // Drama, conversation and end steps return before the trigger and tween handling, so
            // playSequence fires none of their triggers and the chain stays stopped.
            case Action.operationType.drama:
                _isPlaying = false;
                _curTween = null;
                a.dramaOrCoversition.gameObject.SetActive(true);
                a.dramaOrCoversition.GetComponent<Drama>().startDrama();
                return;
            case Action.operationType.conversition:
                _isPlaying = false;
                _curTween = null;
                GameManager.instance.startConverstion(a.dramaOrCoversition.GetComponent<DramaTalk>());
                return;
            case Action.operationType.end:
                _isPlaying = false;
                _curTween = null;
                GameManager.instance.onEnd();
                return;

        }
        // Every EventTrigger under the step's trigger object fires with the forward parameter;
        // playBackwards fires the same triggers with lastTriggerParam.
        if (a.trigger != null)
        {
            EventTrigger[] triggers = a.trigger.GetComponentsInChildren<EventTrigger>();
            for (int i = 0, imax = triggers.Length; i < imax; i++)
            {
                triggers[i].trigger(a, a.triggerParam);
            }
        }
        if (_curTween != null)
        {
            // Passing false keeps the tween on scaled time, so it slows or stops with
            // Time.timeScale.
            _curTween.SetUpdate(false);
            if (a.soldierList == null)
            {
                _curTween.OnComplete(playSequence);
            }
        }
        // Immediate steps recurse, so a run of them plays within one call.
        if (completePlaySeq)
        {
            playSequence();
        }
    }

    /// <summary>
    /// Spawns the list's soldiers when it carries a RandomPointGroup, Normal groups through one
    /// path and every other type through the Instant path; a list without a group spawns nothing
    /// here but still becomes GameManager's current list.
    /// </summary>
    protected virtual void setSoldierList(Transform item)
    {
        _aliveCount = 0; _curListSoldierCount = 0;
        _group = item.GetComponent<RandomPointGroup>();
        if (_group != null)
        {
            if (_group.type == RandomGroupType.Normal)
            {
                setRandoemSoldierList(item);
            }
            else
            {
                setInstRandoemSoldierList(item);
            }
        }
        GameManager.instance.curSoldierList = item;
    }

    /// <summary>
    /// Builds a Normal group once: every soldier is spawned now, and a later call for the same
    /// group only reselects the list, keeping the soldiers already there.
    /// </summary>
    protected virtual void setRandoemSoldierList(Transform item)
    {
        if (_group.created)
        {
            GameManager.instance.curSoldierList = item;
            return;
        }
        _group.created = true;
        _group.quater = Quaternion.Euler(_group.rotation);

        _randomPoints = item.GetComponentsInChildren<RandomPoint>();
        _soldierAtPoint = item.GetComponentsInChildren<RandomSoldierActionData>();
        for (int i = 0, imax = _randomPoints.Length; i < imax; i++)
        {
            _randomPoints[i].init();
        }

        int startIndex = 0;
        int curs = 0;
        int curMax;
        int moveCount;
        int attackGap;
        float rawValue;
        Transform tf;
        SoldierActionSequence action;
        Soldier soldier;
        SoldierData soldierData;
        int delayValue;
        RandomSoldierActionData d;
        // Splits maxShowDelay into basicAmount equal bands and draws one delay per band; with
        // maxShowDelay 6, basicAmount 3 and basicShowDelay 1, the slots fall in 1 to 3, 3 to 5 and
        // 5 to 7.
        float basicDelay = _group.maxShowDelay / _group.basicAmount;
        _delayList.Clear();
        for (int i = 0; i < _group.basicAmount; i++)
        {
            _delayList.Add(_group.basicShowDelay + UnityEngine.Random.Range(basicDelay * i, basicDelay * (i + 1)));
        }
        // Each entry's count is basicAmount times a rate drawn between rate.x and rate.y, rounded,
        // and the last entry takes the remainder instead. With basicAmount 10, a first entry
        // drawing 0.34 gets 3 and the last gets 7, unless maxNum caps it. System.Math.Round rounds
        // halves to even, so 2.5 gives 2.
        for (int k = 0; k < _soldierAtPoint.Length; k++)
        {
            d = _soldierAtPoint[k];
            rawValue = UnityEngine.Random.Range(d.rate.x, d.rate.y);
            if (k == _soldierAtPoint.Length - 1)
            {
                curMax = _group.basicAmount - _curListSoldierCount;
            }
            else curMax = (int)System.Math.Round(_group.basicAmount * rawValue);
            if (d.maxNum > 0 && curMax > d.maxNum) curMax = d.maxNum;
            // Rounded shares never take more than the amount still left.
            if (curMax > _group.basicAmount - _curListSoldierCount) curMax = _group.basicAmount - _curListSoldierCount;
            // Spawn points are used round robin from a random start; the first soldier takes the
            // point after the one drawn.
            startIndex = UnityEngine.Random.Range(0, d.bornPoint.Length);
            for (int i = 0; i < curMax; i++)
            {
                moveCount = 0;
                curs = 0;
                // Unity's integer Random.Range excludes the upper bound, so an attackGap of (2, 5)
                // gives 2, 3 or 4.
                attackGap = UnityEngine.Random.Range((int)d.soldierData.attackGap.x, (int)d.soldierData.attackGap.y);
                // Data-type soldiers share one shadowless prefab and take their look from
                // solderPrefab through datas; other soldiers spawn solderPrefab itself.
                if (d.soldierData.isDataType)
                {
                    tf = GameManager.instance.gamePool.Spawn(GameManager.instance.prefabSetting.solderNoShadow);
                    soldier = tf.GetComponent<Soldier>();
                    soldier.datas = d.soldierData.solderPrefab;
                    soldier.setHP(d.soldierData.hp);
                }
                else
                {
                    tf = GameManager.instance.gamePool.Spawn(d.soldierData.solderPrefab);
                    soldier = tf.GetComponent<Soldier>();
                    soldierData = tf.GetComponent<SoldierData>();
                    // A pooled prefab without SoldierData gets one added, so roleData is set
                    // either way.
                    if (soldierData == null)
                    {
                        soldierData = tf.gameObject.AddComponent<SoldierData>();
                    }
                    soldier.roleData = soldierData;
                    // A RandomBoss takes the configured HP as the maximum of every hit part
                    // instead of through setHP.
                    if (soldier is RandomBoss)
                    {
                        RandomBoss randomBoss = (RandomBoss)soldier;
                        for (int l = 0, lmax = randomBoss.hitPartList.Length; l < lmax; l++)
                        {
                            randomBoss.hitPartList[l].maxHp = d.soldierData.hp;
                        }
                    }
                    else
                    {
                        soldier.setHP(d.soldierData.hp);
                    }
                }
                _sceneRoleCount++;
                _curListSoldierCount++;
                tf.tag = "Enemy";
                action = tf.GetComponent<SoldierActionSequence>();
                // Taking a random slot and removing it hands out each delay once; the clamp above
                // keeps the soldier count within the number of slots.
                delayValue = UnityEngine.Random.Range(0, _delayList.Count);
                action.showingDelay = _delayList[delayValue];
                _delayList.RemoveAt(delayValue);
                soldier.supply = d.type;
                tf.SetParent(item, false);
                tf.localRotation = _group.quater;
                // delayValue is reused here as the spawn point index.
                delayValue = startIndex = (startIndex + 1) % d.bornPoint.Length;
                RandomPoint rp = d.bornPoint[delayValue];
                action.showType = rp.showtype;
                tf.localPosition = rp.position;
                if (d.soldierData.isDataType)
                {
                    SpriteRenderer spr = soldier.GetComponent<SpriteRenderer>();
                    spr.sortingLayerName = rp.layer;
                    spr.sortingOrder = rp.orderInLayer;
                }
                // Steps are written over the pooled soldier's existing SoldierAction objects by
                // index curs, adding new ones only past the end; the list is trimmed once the path
                // is built.
                SoldierAction sa;
                if (action._actionList.Count <= curs)
                {
                    sa = new SoldierAction(tf);
                    action._actionList.Add(sa);
                }
                else
                {
                    sa = action._actionList[curs];
                }
                if (d.soldierData.isDataType)
                {
                    tf.GetComponent<SpriteRenderer>().sortingLayerName = rp.layer;
                }
                // The first step moves in zero time to the spawn point, because building walks tf
                // along the path and leaves it at the path's last point.
                sa.type = SoldierAction.operationType.movement;
                sa.duration = 0;
                sa.endVal = rp.position;
                sa.changeOrder = false;
                curs++;
                // A pausing spawn point adds an idle of idleTime.x to idleTime.y seconds before
                // the first move.
                if (rp.isPause)
                {
                    createPause(tf, UnityEngine.Random.Range(d.soldierData.idleTime.x, d.soldierData.idleTime.y), action, ref curs);
                }

                // At least four moves are tried. The walk ends early once moveCount is zero after
                // a call, which happens right after an attack resets it or at a dead end reached
                // before any move.
                int max = attackGap + 1;
                if (max < 4) max = 4;
                for (int m = 0; m < max; m++)
                {
                    nextMovement(tf, ref rp, action, d, ref moveCount, ref attackGap, ref curs);
                    if (moveCount == 0) break;
                }
                // Up to three times, looks for an already written step whose initPosition is one
                // of rp's next points; when none matches, one more step is taken and the search
                // repeats. Without a match the path ends with no loop.
                int ind = 0;
                bool foundLoop = false;
                int maxCur;
                while (ind < 3)
                {
                    ind++;
                    maxCur = curs;
                    for (int j = 0, jmax = rp.nextPoints.Length; j < jmax; j++)
                    {
                        for (int l = 0; l < maxCur; l++)
                        {
                            // A match inserts a loop step before the step that moves to that point
                            // and puts loopEnd after the last step. Steps A, B, C with B matched
                            // become A, loop, B, C, loopEnd, and curs ends at 5.
                            if (action._actionList[l].initPosition == rp.nextPoints[j].position)
                            {
                                if (action._actionList.Count <= curs)
                                {
                                    sa = new SoldierAction(tf);
                                }
                                else
                                {
                                    // Reusing the slot at curs removes it first, so the insert
                                    // leaves the list's length unchanged.
                                    sa = action._actionList[curs]; action._actionList.RemoveAt(curs);
                                }
                                sa.type = SoldierAction.operationType.loop;
                                sa.breakHP = 0;
                                action._actionList.Insert(l, sa);
                                curs++;
                                if (action._actionList.Count <= curs)
                                {
                                    sa = new SoldierAction(tf);
                                    action._actionList.Add(sa);
                                }
                                else
                                {
                                    sa = action._actionList[curs];
                                }
                                sa.type = SoldierAction.operationType.loopEnd;
                                foundLoop = true;
                                break;
                            }
                        }
                        if (foundLoop) break;
                    }
                    if (foundLoop) break;
                    nextMovement(tf, ref rp, action, d, ref moveCount, ref attackGap, ref curs);
                }
                // A pooled soldier's older, longer list loses the steps this path did not write
                // (a found loop's loopEnd stands at curs).
                if (foundLoop) curs++;
                action._actionList.RemoveRange(curs, action._actionList.Count - curs);
            }
        }
    }

    /// <summary>
    /// Rebuilds an Instant group on every call: soldiers already under the list, inactive ones
    /// included, go back to the pool, quotas are redrawn and the first wave spawns without updating
    /// GameManager's list.
    /// </summary>
    protected virtual void setInstRandoemSoldierList(Transform item)
    {

        if (_group.created)
        {
            Soldier[] items = item.GetComponentsInChildren<Soldier>(true);
            for (int i = 0, imax = items.Length; i < imax; i++)
            {
                GameManager.instance.gamePool.Despawn(items[i].go);
            }
        }
        _group.created = true;
        _group.quater = Quaternion.Euler(_group.rotation);

        _randomPoints = item.GetComponentsInChildren<RandomPoint>();
        _soldierAtPoint = item.GetComponentsInChildren<RandomSoldierActionData>();
        for (int i = 0, imax = _randomPoints.Length; i < imax; i++)
        {
            _randomPoints[i].init();
        }
        initSoldierPointData();
        createWhenSoldierDie(item, false);
    }

    protected virtual void createWhenSoldierDie(Transform item, bool updateCount = true)
    {
        // Tops the group up to a target drawn between minNumAtSameTime and maxNumAtSameTime, the
        // upper bound excluded: with 3 and 6 the target is 3, 4 or 5, and with 2 alive and a draw
        // of 4, two spawn.
        int soldierCount = UnityEngine.Random.Range(_group.minNumAtSameTime, _group.maxNumAtSameTime) - _aliveCount;
        if (soldierCount <= 0 || _group.soldierToCreate.Count == 0) {
            return;
        }
        int curs = 0;
        // Stops early once every entry's quota is used up.
        for(int i = 0; i < soldierCount && _group.soldierToCreate.Count > 0; i++)
        {
            RandomSoldierActionData d;
            int soldierPoint = UnityEngine.Random.Range(0, _group.soldierToCreate.Count);
            print(soldierPoint.ToString() + "," + _group.soldierToCreate.Count.ToString());
            d = _group.soldierToCreate[soldierPoint];
            // An entry leaves the draw when it reaches maxNum, so no entry spawns more than its
            // quota until the quotas are redrawn.
            d.curNum++;
            if (d.curNum >= d.maxNum)
            {
                _group.soldierToCreate.RemoveAt(soldierPoint);
            }

            Transform tf;
            SoldierActionSequence action;
            Soldier soldier;
            SoldierData soldierData;
            int ind;
            int moveCount;
            int attackGap;
            int sbInd = UnityEngine.Random.Range(0, d.bornPoint.Length);
            curs = 0;
            moveCount = 0;
            attackGap = UnityEngine.Random.Range((int)d.soldierData.attackGap.x, (int)d.soldierData.attackGap.y);
            if (d.soldierData.isDataType)
            {
                tf = GameManager.instance.gamePool.Spawn(GameManager.instance.prefabSetting.solderNoShadow);
                soldier = tf.GetComponent<Soldier>();
                soldier.datas = d.soldierData.solderPrefab;
                soldier.setHP(d.soldierData.hp);
            }
            else
            {
                tf = GameManager.instance.gamePool.Spawn(d.soldierData.solderPrefab);
                soldier = tf.GetComponent<Soldier>();
                soldierData = tf.GetComponent<SoldierData>();
                if (soldierData == null)
                {
                    soldierData = tf.gameObject.AddComponent<SoldierData>();
                }
                soldier.roleData = soldierData;
                if (soldier is RandomBoss)
                {
                    RandomBoss randomBoss = (RandomBoss)soldier;
                    for (int l = 0, lmax = randomBoss.hitPartList.Length; l < lmax; l++)
                    {
                        randomBoss.hitPartList[l].maxHp = d.soldierData.hp;
                    }
                }
                else
                {
                    soldier.setHP(d.soldierData.hp);
                }
            }
            _aliveCount++;
            _sceneRoleCount++;
            _curListSoldierCount++;
            tf.tag = "Enemy";
            action = tf.GetComponent<SoldierActionSequence>();
            // Soldiers of one wave appear a second apart: 0, 1, 2 seconds and so on.
            action.showingDelay = 1 * i;
            soldier.supply = d.type;
            tf.SetParent(item, false);
            tf.localRotation = _group.quater;
            // Same round robin as the Normal builder, but here a pausing spawn point adds no idle
            // step.
            ind = sbInd = (sbInd + 1) % d.bornPoint.Length;
            RandomPoint rp = d.bornPoint[ind];
            action.showType = rp.showtype;
            tf.localPosition = rp.position;
            SoldierAction sa;
            if (action._actionList.Count <= curs)
            {
                sa = new SoldierAction(tf);
                action._actionList.Add(sa);
            }
            else
            {
                sa = action._actionList[curs];
            }
            // Data-type soldiers take both the sorting layer and the sorting order of their spawn
            // point.
            if (d.soldierData.isDataType)
            {
                tf.GetComponent<SpriteRenderer>().sortingLayerName = rp.layer;
                tf.GetComponent<SpriteRenderer>().sortingOrder = rp.orderInLayer;
            }
            sa.type = SoldierAction.operationType.movement;
            sa.duration = 0;
            sa.endVal = rp.position;
            sa.changeOrder = false;
            curs++;
			int max = attackGap + 1;
			if(max < 4) max = 4;
			for (int m = 0; m < max; m++)
            {
                nextMovement(tf, ref rp, action, d, ref moveCount, ref attackGap, ref curs);
                if (moveCount == 0) break;
            }
            // Loop search as in setRandoemSoldierList: up to three rounds, a loop step inserted
            // before the matched step and loopEnd after the last one.
            int cCurs;
            bool foundLoop = false;
            int ii = 0;
            while (ii < 3)
            {
                ii++;
                cCurs = curs;
                for (int j = 0, jmax = rp.nextPoints.Length; j < jmax; j++)
                {
                    for (int l = 0; l < cCurs; l++)
                    {
                        if (action._actionList[l].initPosition == rp.nextPoints[j].position)
                        {
                            if (action._actionList.Count <= curs)
                            {
                                sa = new SoldierAction(tf);
                            }
                            else
                            {
                                sa = action._actionList[curs]; action._actionList.RemoveAt(curs);
                            }
                            sa.type = SoldierAction.operationType.loop;
                            sa.breakHP = 0;
                            action._actionList.Insert(l, sa);
                            curs++;
                            if (action._actionList.Count <= curs)
                            {
                                sa = new SoldierAction(tf);
                                action._actionList.Add(sa);
                            }
                            else
                            {
                                sa = action._actionList[curs];
                            }
                            sa.type = SoldierAction.operationType.loopEnd;
                            foundLoop = true;
                            break;
                        }
                    }
                    if (foundLoop) break;
                }
                if (foundLoop) break;
                nextMovement(tf, ref rp, action, d, ref moveCount, ref attackGap, ref curs);
            }
            // A pooled soldier's older, longer list loses the steps this path did not write (a
            // found loop's loopEnd stands at curs).
            if (foundLoop) curs++;
            action._actionList.RemoveRange(curs, action._actionList.Count - curs);
            soldier.trigger(null);
        }
        // The first wave from setInstRandoemSoldierList skips this; respawns after a death refresh
        // GameManager's list.
        if (updateCount) {
            GameManager.instance.updateCurSoldierList();
        }
    }

    /// <summary>
    /// Draws each entry's quota as basicAmount times a rate between rate.x and rate.y, rounded with
    /// halves to even, and refills soldierToCreate with the entries whose quota is above zero.
    /// Unlike the Normal builder, quotas are not forced to add up to basicAmount.
    /// </summary>
    protected virtual void initSoldierPointData()
    {
        RandomSoldierActionData d;
        float rawValue;
        _group.soldierToCreate.Clear();
        for(int i = 0, imax = _soldierAtPoint.Length; i < imax; i++)
        {
            d = _soldierAtPoint[i];
            rawValue = UnityEngine.Random.Range(d.rate.x, d.rate.y);
            d.maxNum = (int)System.Math.Round(_group.basicAmount * rawValue);
            d.curNum = 0;
            // An entry whose quota rounds to zero is never drawn.
            if (d.maxNum > 0) _group.soldierToCreate.Add(d);
        }
    }

    /// <summary>
    /// Appends one move to a random next point of rp and advances rp along the path through ref; a
    /// point with no next points returns without writing a step or touching the counters.
    /// </summary>
    protected void nextMovement(Transform tf, ref RandomPoint rp, SoldierActionSequence action, RandomSoldierActionData d, ref int moveCount, ref int attackGap, ref int soldierActionIdx)
    {
        if (rp.nextPoints.Length == 0)
        {
            return;
        }
        int ind = UnityEngine.Random.Range(0, rp.nextPoints.Length);
        rp = rp.nextPoints[ind];
        SoldierAction sa;
        if (action._actionList.Count <= soldierActionIdx)
        {
            sa = new SoldierAction(tf);
            action._actionList.Add(sa);
        }
        else
        {
            sa = action._actionList[soldierActionIdx];
        }
        soldierActionIdx++;
        sa.type = SoldierAction.operationType.movement;
        sa.initPosition = rp.position;
        // Only x varies: the target lies within xRange of the point, while y and z are the point's
        // own.
        sa.endVal = new Vector3(UnityEngine.Random.Range(rp.position.x + rp.xRange.x, rp.position.x + rp.xRange.y), rp.position.y, rp.position.z);
        // Duration is distance over speed from the position the walk has reached: 6 units at speed
        // 2 take 3 seconds.
        sa.duration = Vector3.Distance(tf.localPosition, sa.endVal) / d.soldierData.speed;
        sa.changeOrder = true;
        sa.orderInLayer = rp.orderInLayer;
        moveCount++;
        // tf is moved along so the next step measures its distance from here.
        tf.localPosition = sa.endVal;
        // && binds before ||: a negative attackGap disables attacks; otherwise a mustAttack point
        // always attacks, and an attackable point attacks once moveCount reaches attackGap.
        if (attackGap >= 0 && rp.mustAttack || attackGap >= 0 && rp.isAttackable && moveCount >= attackGap)
        {
            // An attack is a half-second pause followed by an attack step; the gap is redrawn and
            // moveCount reset, which ends the caller's forward walk.
            createPause(tf, 0.5f, action, ref soldierActionIdx);
            moveCount = 0;
            attackGap = UnityEngine.Random.Range((int)d.soldierData.attackGap.x, (int)d.soldierData.attackGap.y);
            createAttack(tf, action, ref soldierActionIdx);
        }
        else if (rp.isPause)
        {
            createPause(tf, UnityEngine.Random.Range(d.soldierData.idleTime.x, d.soldierData.idleTime.y), action, ref soldierActionIdx);
        }
    }

    /// <summary>
    /// Writes an attack step at soldierActionIdx, reusing an existing SoldierAction there, and
    /// advances the index.
    /// </summary>
    void createAttack(Transform tf, SoldierActionSequence action, ref int soldierActionIdx)
    {
        SoldierAction sa;
        if (action._actionList.Count <= soldierActionIdx)
        {
            sa = new SoldierAction(tf);
            action._actionList.Add(sa);
        }
        else
        {
            sa = action._actionList[soldierActionIdx];
        }
        sa.type = SoldierAction.operationType.attack;
        sa.changeOrder = false; soldierActionIdx++;
    }

    /// <summary>
    /// Writes a pause of duration seconds at soldierActionIdx, reusing a slot the same way
    /// createAttack does.
    /// </summary>
    void createPause(Transform tf, float duration, SoldierActionSequence action, ref int soldierActionIdx)
    {
        SoldierAction sa;
        if (action._actionList.Count <= soldierActionIdx)
        {
            sa = new SoldierAction(tf);
            action._actionList.Add(sa);
        }
        else
        {
            sa = action._actionList[soldierActionIdx];
        }
        sa.type = SoldierAction.operationType.pause;
        sa.duration = duration;
        sa.changeOrder = false; soldierActionIdx++;
    }

    public void pause()
    {
        if (_curTween != null)
        {
            _curTween.Pause();
        }
    }

    /// <summary>
    /// Plays only a tween that exists and is not already playing.
    /// </summary>
    public void resume()
    {
        if (_curTween != null && !_curTween.IsPlaying())
        {
            _curTween.Play();
        }
    }

    /// <summary>
    /// Moves from the next step back to the one last played, then rewinds from there.
    /// </summary>
    public void playBack()
    {
        _actionIdx--;
        playBackwards();
    }

    /// <summary>
    /// Only Instant groups respawn; a death in a Normal group or in a list without a group changes
    /// nothing here.
    /// </summary>
    public void onSoldierDead()
    {
        if (_group == null || _group.type != RandomGroupType.Instant)
        {
            return;
        }
        _aliveCount--;
        createWhenSoldierDie(GameManager.instance.curSoldierList);
    }

    /// <summary>
    /// Rewinds actions in reverse until a save point or the start of the list. Drama, talk and end
    /// actions are stepped over at once, their triggers left alone as forward play leaves them.
    /// </summary>
    void playBackwards()
    {
        // Below zero the rewind has passed the first step: it stops at index 0 and tells
        // GameManager.
        if (_actionIdx < 0)
        {
            _curTween = null;
            _actionIdx = 0;
            GameManager.instance.cameraPlayBackComplete();
            return;
        }
        // Reads then decrements, so each step is undone once, last played first.
        Action a = _actionList[_actionIdx];
        _actionIdx--;
        switch (a.type)
        {
            case Action.operationType.movement:
                // Tweens back to the position and rotation recorded when the step played forward,
                // using the forward ease and duration.
                _curTween = actionTarget.DOMove(a.initPos, a.duration).SetEase(a.easeType).
                    OnComplete(playBackwards);
                break;
            case Action.operationType.rotation:
                _curTween = actionTarget.DORotate(a.initRotation, a.duration).SetEase(a.easeType).
                    OnComplete(playBackwards);
                break;
            case Action.operationType.pause:
                _curTween = actionTarget.DOMove(actionTarget.position, a.duration).OnComplete(playBackwards);
                break;
            case Action.operationType.save:
                _curTween = null;
                // After the decrement the save sits at _actionIdx + 1, so adding 2 lands on the
                // step after it. A save at index 3 leaves 2, which becomes 4, the same index
                // stored as newestSaveIdx.
                _actionIdx+=2;
                GameManager.instance.cameraPlayBackComplete();
                return;
            default:
                playBackwards();
                return;
        }
        // Triggers fire with lastTriggerParam on the way back.
        if (a.trigger != null)
        {
            EventTrigger[] triggers = a.trigger.GetComponentsInChildren<EventTrigger>();
            for (int i = 0, imax = triggers.Length; i < imax; i++)
            {
                triggers[i].trigger(a, a.lastTriggerParam);
            }
        }
        if (_curTween != null)
        {
            _curTween.SetUpdate(false);
        }
    }

    /// <summary>
    /// Walks back from _idx, inclusive, to the nearest save step or index 0, and two seconds later
    /// removes the soldiers of every step with a soldier list: plain lists are hidden, group
    /// soldiers go back to the pool.
    /// </summary>
    public void clearStuffBeforeSavePoint(int _idx)
    {
        for (int i = _idx; i > -1; i--)
        {
            if (_actionList[i].type == Action.operationType.save)
            {
                break;
            }
            if (_actionList[i].soldierList != null)
            {
                RandomPointGroup p = _actionList[i].soldierList.GetComponent<RandomPointGroup>();
                if (p == null)
                {
                    StartCoroutine(clearSoldier(_actionList[i].soldierList.gameObject));
                }
                else
                {
                    StartCoroutine(clearRandomSoldier(_actionList[i].soldierList.gameObject));
                }
            }
        }
    }

    /// <summary>
    /// Hides every soldier's head, inactive ones included, then hides the whole list at once.
    /// </summary>
    protected virtual void clearSoldierImediately(GameObject soldiers)
    {
        var head = soldiers.GetComponentsInChildren<Soldier>(true);
        for (int i = 0, imax = head.Length; i < imax; i++)
        {
            head[i].hideHead();
        }
        soldiers.SetActive(false);
    }

    /// <summary>
    /// Hides the head of every soldier under the list, inactive ones included, and returns each to
    /// the pool; the list object itself stays active.
    /// </summary>
    protected virtual void clearRandomSoldierImediately(GameObject soldiers)
    {
        var head = soldiers.GetComponentsInChildren<Soldier>(true);
        for (int i = 0, imax = head.Length; i < imax; i++)
        {
            head[i].hideHead();
            GameManager.instance.gamePool.Despawn(head[i].go);
        }
    }
    /// <summary>
    /// Coroutines share this one instance.
    /// </summary>
    public WaitForSeconds waitTwoSecs = new WaitForSeconds(2.0f);

    protected virtual IEnumerator clearSoldier(GameObject soldiers)
    {
        yield return waitTwoSecs;
        // Only soldiers still active after the wait are handled.
        var head = soldiers.GetComponentsInChildren<Soldier>(false);
        for (int i = 0; i < head.Length; i++)
        {
            head[i].hideHead();
        }
        soldiers.SetActive(false);
    }

    protected virtual IEnumerator clearRandomSoldier(GameObject soldiers)
    {
        yield return waitTwoSecs;
        // GetComponentsInChildren without an argument skips inactive soldiers.
        var head = soldiers.GetComponentsInChildren<Soldier>();
        for (int i = 0, imax = head.Length; i < imax; i++)
        {
            head[i].hideHead();
            GameManager.instance.gamePool.Despawn(head[i].go);
        }
    }

    /// <summary>
    /// Tells GameManager the scene's sequence is gone.
    /// </summary>
    void OnDestroy()
    {
        GameManager.instance.onGameSceneDestroy();
    }
}

/// <summary>
/// Serialized step data. Unity stores operationType values as integers, so reordering the enum
/// changes the type of steps already saved.
/// </summary>
[Serializable]
public class Action
{
    public enum operationType { pause, movement, rotation, save, drama, end, conversition }
    public operationType type;
    /// <summary>
    /// Target position for movement and Euler angles for rotation; other types ignore it.
    /// </summary>
    public Vector3 endVal;
    /// <summary>
    /// Zero or less makes movement and rotation instant; a pause step waits this long.
    /// </summary>
    public float duration;
    public Ease easeType;
    /// <summary>
    /// Honoured only by movement and rotation steps.
    /// </summary>
    public Transform soldierList;
    public bool isUseFog;
    /// <summary>
    /// Filled in at play time rather than authored; playBackwards returns to these values.
    /// </summary>
    public Vector3 initPos, initRotation;
    /// <summary>
    /// Must carry a Drama component for drama steps and a DramaTalk component for conversation
    /// steps.
    /// </summary>
    public Transform dramaOrCoversition;
    public Transform trigger;
    /// <summary>
    /// Passed to triggers on forward play; lastTriggerParam is passed on rewind.
    /// </summary>
    public int triggerParam;
    public int lastTriggerParam;
}
