using UnityEngine;
using common;

public class ShakeCamera : MonoBehaviour, ITimerEvent
{
    public Transform go;
    public float ShakeTime = 2;
    public float ShakeDelta = 0.3f;
    public Vector3 initPosition;
    private float timeSinceStart;

    /// <summary>
    /// Called by TimerManager while registered; it resets the position and unregisters once
    /// ShakeTime has passed.
    /// </summary>
    public void onUpdate()
    {
        if (Time.timeSinceLevelLoad - timeSinceStart < ShakeTime)
        {
            transform.position = new Vector3(initPosition.x - ShakeDelta + 30 * UnityEngine.Random.value,
                initPosition.y - ShakeDelta + 30 * UnityEngine.Random.value, go.position.z);
        }
        else
        {
            stopShaking();
        }
    }

    /// <summary>
    /// Captures the resting position before shaking so stopShaking can restore it.
    /// </summary>
    public void startShaking(float time)
    {
        go = transform;
        initPosition = go.position;
        ShakeTime = time;
        timeSinceStart = Time.timeSinceLevelLoad;
        TimerManager.instance.addEventListeners(this);
    }

    public void stopShaking()
    {
        go.position = initPosition;
        TimerManager.instance.removeEventListeners(this);
    }
}
