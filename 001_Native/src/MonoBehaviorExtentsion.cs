/*
 * Coroutine helpers that wait the given seconds with WaitForSeconds, then call an action with
 * zero, one or two arguments; nothing runs until the result is passed to StartCoroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class MonoBehaviorExtentsion
{

    public static IEnumerator DelayMethod<T1, T2>(this MonoBehaviour mono,float waitTime, Action<T1, T2> action, T1 t1, T2 t2)
    {
        // WaitForSeconds counts scaled time, so with Time.timeScale at 0 the action is held back.
        yield return new WaitForSeconds(waitTime);
        action(t1, t2);
    }


    public static IEnumerator DelayMethod<T>(this MonoBehaviour mono, float waitTime, Action<T> action, T t)
    {
        yield return new WaitForSeconds(waitTime);
        action(t);
    }


    public static IEnumerator DelayMethod(this MonoBehaviour mono,float waitTime, Action action)
    {
        yield return new WaitForSeconds(waitTime);
        action();
    }
}
