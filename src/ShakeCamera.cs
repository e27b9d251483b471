using UnityEngine;
using common;

public class ShakeCamera : MonoBehaviour, ITimerEvent
{
    public Transform go;
    public float ShakeTime = 2;
    public float ShakeDelta = 0.3f;
    public Vector3 initPosition;
    private float timeSinceStart;
    private bool _shaking;

    /// <summary>
    /// Called by TimerManager while registered; it resets the position and unregisters once
    /// ShakeTime has passed.
    /// </summary>
    public void onUpdate()
    {
        if (Time.timeSinceLevelLoad - timeSinceStart < ShakeTime)
        {
            transform.position = new Vector3(initPosition.x - ShakeDelta + 2 * ShakeDelta * UnityEngine.Random.value,
                initPosition.y - ShakeDelta + 2 * ShakeDelta * UnityEngine.Random.value, go.position.z);
        }
        else
        {
            stopShaking();
        }
    }

    /// <summary>
    /// Captures the resting position before shaking so stopShaking can restore it; a shake started
    /// while one runs keeps the resting position already captured.
    /// </summary>
    public void startShaking(float time)
    {
        go = transform;
        if (!_shaking)
        {
            initPosition = go.position;
        }
        _shaking = true;
        ShakeTime = time;
        timeSinceStart = Time.timeSinceLevelLoad;
        TimerManager.instance.addEventListeners(this);
    }

    public void stopShaking()
    {
        go.position = initPosition;
        _shaking = false;
        TimerManager.instance.removeEventListeners(this);
    }
}
