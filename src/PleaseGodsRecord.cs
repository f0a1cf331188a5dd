using System;
using System.Collections.Generic;

/// <summary>
/// 祈福台: 一尊请来的神和它的供奉 (也存在 PlayerPrefs "qftGetPleaseGods")。
/// </summary>
public class PleaseGodsRecord
{
    /// <summary>记录 Id, 0 为末尾的空台</summary>
    public int Id { get; set; }
    /// <summary>神明代码, 0 为空台</summary>
    public int GodCode { get; set; }
    /// <summary>供桌代码</summary>
    public int Desk { get; set; }
    /// <summary>屏风代码</summary>
    public int Screen { get; set; }
    /// <summary>累计天数</summary>
    public int AllDay { get; set; }
    /// <summary>连续天数</summary>
    public int SustainDay { get; set; }
    /// <summary>诚心值</summary>
    public int Sincerity { get; set; }
    /// <summary>请神时间</summary>
    public DateTime PleaseGodTime { get; set; }
    /// <summary>供品: 供品类型 → (供品代码, 名称); 空台也有一个空的</summary>
    public Dictionary<string, MyKeyValue<int, string>> TributeList { get; set; } = new Dictionary<string, MyKeyValue<int, string>>();
    /// <summary>是否已许愿</summary>
    public bool IsPray { get; set; }
    /// <summary>今天是否已拜神</summary>
    public bool IsKowtow { get; set; }
    /// <summary>左灯代码, 0 为无</summary>
    public int LeftLamp { get; set; }
    /// <summary>右灯代码, 0 为无</summary>
    public int RigthLamp { get; set; }
    /// <summary>祈福历程里这条供奉的说明</summary>
    public string BlessTowerData { get; set; }
}
