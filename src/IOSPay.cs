/*
 * Declares a statically linked native function that takes payment order fields.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class IOSPay  {
    [DllImport("__Internal")]
    public static extern void _WXPay(string appid, string partnerid, string prepayid, string noncster, string time, string sign);
}
