/*
 * Exception type holding only a message string, passed to System.Exception.
 */
using UnityEngine;
using System;

public class ChineseCalendarException : System.Exception {
    public ChineseCalendarException(string msg) : base(msg)
    {
    }
}
