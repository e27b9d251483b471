/*
 * Runs a gas countdown and drops waves of collectable supply items through the camera's view. init
 * fills the gas and draws the first random gap between waves. onUpdate is not a Unity message, so
 * it runs only when called. It drains gas and gap by frame time, reports death when gas runs out
 * and otherwise spawns a wave each time the gap expires. Spawned items are tracked in items for
 * stopAll, pauseAll and resumeAll, and the save-point methods snapshot and restore the gas and gap
 * timers.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;
using common;

public class SupplyFloatGroup : MonoBehaviour
{
    public Transform floatItem;

    public float gasMax = 20;
    public float gasSupplyNum = 20;
    public float extraRate = 0.2f;
    public float gapMax = 10;
    public float gapMin = 6;
    public float fallTime = 6;

    private float _itemGapMin;
    private float _itemGapMax;

    /// <summary>
    /// The gap length is drawn between gapMin and gapMax; _curGap counts down from it, and the same
    /// value also sets the next wave's size.
    /// </summary>
    private float _curGapAmount;
    private float _curGap;
    private float _curItemGap;

    private float _curGasRemained;

    private float _gasAtSavePoint;
    private float _gapAtSavePoint;
    private float _gapAmountAtSavePoint;

    private float halfX;
    private Vector3 initPos = Vector3.zero;
    private Vector3 endPos = Vector3.zero;

    public Dictionary<SupplyFloatItem, bool> items = new Dictionary<SupplyFloatItem, bool>();

    private Transform cam;

    public void init()
    {
        _curGapAmount = UnityEngine.Random.Range(gapMin, gapMax);

        _curGap = _curGapAmount;
        _curGasRemained = gasMax;

        GameManager.instance.mainUI.gasBar.maxVal = gasMax;
        GameManager.instance.mainUI.gasBar.init();
        GameManager.instance.mainUI.gasBar.val = _curGasRemained;
    }

    public void Start()
    {
        cam = Camera.main.transform;

        // Start and end points are camera-local at depth 60; the end height lies 11 below the
        // mirror of the start height, and halfX scales the horizontal spread by screen aspect.
        initPos.y = -Mathf.Sin(Camera.main.fieldOfView * 0.5f) * 30;
        initPos.z = 60f;
        endPos.y = -initPos.y - 11;
        endPos.z = 60f;

        halfX = UIModule.instance.actualWidth / UIModule.instance.actualHeight * initPos.y * 0.6f;

        // Preloads 5 instances into the "game" pool.
        PrefabPool pl = new PrefabPool(floatItem);
        pl.preloadAmount = 5;
        PoolManager.Pools["game"].CreatePrefabPool(pl);
    }

    public void onUpdate()
    {
        _curGap -= Time.deltaTime;
        _curGasRemained -= Time.deltaTime;

        GameManager.instance.mainUI.gasBar.val = _curGasRemained;

        // When gas is out, the death is reported and no wave spawns on this call.
        if (_curGasRemained <= 0)
        {
            GameManager.instance.onAttack(DeadReason.Gas);
            return;
        }

        if (_curGap <= 0)
        {
            // Wave size rounds gap times extraRate: a gap of 8 at rate 0.2 gives 1.6 + 0.5, which
            // truncates to 2 items, each delayed 0.5 s more than the one before.
            int amount = (int)(_curGapAmount * extraRate + 0.5f);

            float x;
            SupplyFloatItem item;
            for (int i = 0; i < amount; i++)
            {
                x = UnityEngine.Random.Range(-halfX, halfX); 
                initPos.x = x;
                endPos.x = x;

                item = GameManager.instance.gamePool.Spawn(floatItem).GetComponent<SupplyFloatItem>();
                // Parenting to the camera without keeping world position makes the items fall in
                // view as the camera moves.
                item.tf.SetParent(cam, false);
                item.tf.localRotation = Quaternion.Euler(Vector3.zero);

                item.init(new Vector3(initPos.x, initPos.y, initPos.z), new Vector3(endPos.x, endPos.y, endPos.z), fallTime, i * 0.5f);

                x = UnityEngine.Random.Range(-halfX, halfX);

                // Pooled items come back as the same instances, so the ContainsKey check keeps
                // each one registered only once.
                if (!items.ContainsKey(item))
                {
                    items.Add(item, true);
                }

                // Only the first item of a wave gets the guide, and only while guideSupply is
                // still 0.
                if (i == 0 && PlayerPrefs.GetInt("guideSupply") == 0)
                {
                    item.guide();
                }
            }
            _curGapAmount = UnityEngine.Random.Range(gapMin, gapMax);
            _curGap = _curGapAmount;
        }
    }

    public void onSupply()
    {
        _curGasRemained += gasSupplyNum;
        // Refill clamps at gasMax: with gasMax 20, 15 gas plus 20 yields 20.
        if (_curGasRemained > gasMax)
        {
            _curGasRemained = gasMax;
        }

        GameManager.instance.mainUI.gasBar.val = _curGasRemained;
    }

    /// <summary>
    /// Stops only items that are still active, then forgets all of them.
    /// </summary>
    public void stopAll()
    {
        if (items.Count == 0)
        {
            return;
        }

        Dictionary<SupplyFloatItem, bool>.Enumerator it = items.GetEnumerator();
        for (; it.MoveNext(); )
        {
            if (it.Current.Key.tf.gameObject.activeSelf)
            {
                it.Current.Key.stop();
            }
        }

        items.Clear();
    }

    public void pauseAll()
    {
        Dictionary<SupplyFloatItem, bool>.Enumerator it = items.GetEnumerator();
        for (; it.MoveNext(); )
        {
            it.Current.Key.pause();
        }
    }

    public void resumeAll()
    {
        Dictionary<SupplyFloatItem, bool>.Enumerator it = items.GetEnumerator();
        for (; it.MoveNext(); )
        {
            it.Current.Key.resume();
        }
    }

    public void recordAtSavePoint()
    {
        _gapAtSavePoint = _curGap;
        _gapAmountAtSavePoint = _curGapAmount;
        _gasAtSavePoint = _curGasRemained;
    }

    public void setAtSavePoint()
    {
        _curGap = _gapAtSavePoint;
        _curGapAmount = _gapAmountAtSavePoint;
        _curGasRemained = _gasAtSavePoint;

        // After the restore, gas below 80% of the gap shortens the gap, then fallTime is added to
        // gas. For example, gas 5, gap 10 and fallTime 6 give a gap of 4 and gas of 11.
        if (_curGasRemained > gasMax)
        {
            _curGasRemained = gasMax;
        }
        else if (_curGasRemained < _curGap * 0.8f)
        {
            _curGap = _curGasRemained * 0.8f;
        }
        _curGasRemained += fallTime;

        GameManager.instance.mainUI.gasBar.val = _curGasRemained;
    }
}
