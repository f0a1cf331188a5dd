/*
 * Declares a statically linked native function that receives an order-info string.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class AliPay{
    [DllImport("__Internal")]
    public static extern void _Alipay(string orderinfo);
}
