// Replacement of the vp_Timer plug-in: its callback types, and In, which calls back after a delay on the frame loop.
using System.Collections;
using UnityEngine;

public class vp_Timer
{
    public delegate void Callback();
    public delegate void ArgCallback(object args);

    public static void In(float delay, Callback callback)
    {
        EngineLoop.Start(Later(delay, callback), null);
    }

    static IEnumerator Later(float delay, Callback callback)
    {
        yield return new WaitForSeconds(delay);
        callback();
    }
}
