/*
 * A plain data holder pairing a string, a float, an int and four optional callbacks.
 */
using UnityEngine.UI;

public class Tipdata
{
    public string text;
    public float Timer;
    public System.Action action_close;
    public System.Action action_sure;
    public System.Action action_cancle;
    public System.Action action_alonesure;
    public int GameID;
}
