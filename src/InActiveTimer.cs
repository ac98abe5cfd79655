/*
 * Holds an object's readiness flag. SetTimer blocks action for a given time, and Update re-enables
 * action and movement once that time passes; death or ignoreTimer stops this automatic re-enable.
 */
using UnityEngine;

public class InActiveTimer : MonoBehaviour
{
    public bool readyForAction;
    private float TimerReadyForAction;
    public bool IsDead;
    public bool ignoreTimer;
    public bool MovementAllowed;

    private void Start()
    {
    }

    private void Update()
    {
        if (readyForAction == false && IsDead == false && ignoreTimer == false && Time.time > TimerReadyForAction)
        {
            readyForAction = true;
            MovementAllowed = true;
        }
    }

    public void SetTimer(float _time)
    {
        MovementAllowed = false;
        TimerReadyForAction = Time.time + _time;
        readyForAction = false;
    }

    /// <summary>
    /// Same wait, but the caller decides whether movement is allowed during it.
    /// </summary>
    public void SetTimer(float _time, bool _movementAllowed)
    {
        MovementAllowed = _movementAllowed;
        TimerReadyForAction = Time.time + _time;
        readyForAction = false;
    }

    /// <summary>
    /// Makes the object ready at once, without waiting for any pending timer.
    /// </summary>
    public void SetAlive()
    {
        readyForAction = true;
        IsDead = false;
    }

    public void SetDead()
    {
        IsDead = true;
    }
}
