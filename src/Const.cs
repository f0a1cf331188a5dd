using UnityEngine;

public class Const
{
    /// <summary>
    /// 正式服域名
    /// </summary>
    public const string YuMing = "http://pay.game-platform.example/";
    /// <summary>
    /// 线上域名
    /// </summary>
    public const string XianShang = "http://pay.game-platform.example/";
    /// <summary>
    /// 测试服域名
    /// </summary>
    public const string CeShi = "http://192.168.1.62:5915/";
    
    #region 生成推广域名

    /// <summary>
    /// 生成app
    /// </summary>
    public const string CreateAPK = "http://pay.game-platform.example/tuiguang/CreateAPK";
    /// <summary>
    /// 生成推广地址
    /// </summary>
    public const string CreateAPKLink = "http://pay.game-platform.example/tuiguang/CreateAPKLink";
    /// <summary>
    /// 获取专属链接
    /// </summary>
    public const string GetZhuanShuLianJie = "http://pay.game-platform.example/tuiguang/GetZhuanShuLianJie";

    #endregion
    

    /// <summary>
    /// The constants from here on are storage key names, not values, and are probably used with
    /// PlayerPrefs.
    /// </summary>
    public const string UID = "UID";
    /// <summary>
    /// 版本号
    /// </summary>
    public const string VersionCode = "VersionCode";
    /// <summary>
    /// 是否是生成地址进来的
    /// </summary>
    public const string IsCreate = "IsCreate";

    //常见问题界面 用户存储  省市ID  和  名字
    public const string USER_SAVE_PROVINCESID = "USER_SAVE_PROVINCESID";
    public const string USER_SAVE_COUNTIESID = "USER_SAVE_COUNTIESID";
    public const string USER_SAVE_PROVINCENAME = "USER_SAVE_PROVINCENAME";
    public const string USER_SAVE_COUNTIESNAME = "USER_SAVE_COUNTIESNAME";
    public const string USER_SAVE_GAMELISTING = "USER_SAVE_GAMELISTING";
   
}
