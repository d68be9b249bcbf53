/*
 * Caches coroutine yield instructions so that coroutines reuse shared instances instead of
 * allocating new ones for each wait.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Yielders
{
    static Dictionary<float, WaitForSeconds> _timeInterval
       = new Dictionary<float, WaitForSeconds>(100);
    static WaitForEndOfFrame _endOfFrame
       = new WaitForEndOfFrame();
    static WaitForFixedUpdate _fixedUpdate
       = new WaitForFixedUpdate();

    public static WaitForEndOfFrame EndOfFrame
    {
        get { return _endOfFrame; }
    }

    public static WaitForFixedUpdate FixedUpdate
    {
        get { return _fixedUpdate; }
    }

    /// <summary>
    /// Creates one WaitForSeconds per distinct duration on its first request; keys are exact float
    /// values, so 0.1 and 0.10001 get separate entries.
    /// </summary>
    public static WaitForSeconds Get(float seconds)
    {
        if (!_timeInterval.ContainsKey(seconds))
        {
            _timeInterval.Add(seconds, new WaitForSeconds(seconds));
        }

        return _timeInterval[seconds];
    }

    public static WaitForSeconds ExplosionStep = new WaitForSeconds(0.05f);
}
