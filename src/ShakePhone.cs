using System;
using UnityEngine;

/// <summary>
/// 摇一摇: a component of the casting page; ShakeAction runs in each frame that the phone is
/// shaken, that is while the accelerometer reads more than twice gravity.
/// </summary>
public class ShakePhone : MonoBehaviour
{
    public Action ShakeAction;

    void Update()
    {
        if (ShakeAction != null && Input.acceleration.magnitude > 2f)
        {
            ShakeAction();
        }
    }
}
