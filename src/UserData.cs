using System;
using System.Collections.Generic;

/// <summary>
/// 用户数据: 登录用户的资料, 和页面之间传递的状态。
/// </summary>
public class UserData : ClassSingleTon<UserData>
{
    #region 用户资料 (GetUserInfo)
    /// <summary>用户 Id, 资料回来之前为 0, 退出登录后为 -99</summary>
    public int UserId { get; set; }
    /// <summary>昵称</summary>
    public string NickName { get; set; }
    /// <summary>手机号</summary>
    public string Telephone { get; set; }
    /// <summary>头像: 网址, 或 PicHead 里的图名</summary>
    public string HeadIcon { get; set; }
    /// <summary>性别: 1 男, 2 女</summary>
    public int Gender { get; set; }
    /// <summary>元宝</summary>
    public int Yuanbao { get; set; }
    /// <summary>佣金</summary>
    public decimal Commission { get; set; }
    /// <summary>会员数 1</summary>
    public int MemberNumber1 { get; set; }
    /// <summary>会员数 2</summary>
    public int MemberNumber2 { get; set; }
    /// <summary>是否会员</summary>
    public bool IsVip { get; set; }
    /// <summary>今天是否已签到</summary>
    public bool IsSign { get; set; }
    /// <summary>大师状态: 0 未申请, 1 审核中, 其他为大师</summary>
    public int IsMaster { get; set; }
    /// <summary>分享客等级</summary>
    public int Grade { get; set; }
    /// <summary>大师 Id, 不是大师时为 0</summary>
    public int MasterId { get; set; }
    /// <summary>是否绑定 QQ</summary>
    public bool IsBindQQ { get; set; }
    /// <summary>是否绑定微信</summary>
    public bool IsBindWx { get; set; }
    /// <summary>互动问答是否接单已满</summary>
    public bool IsOrderTakingHd { get; set; }
    /// <summary>即时咨询是否接单已满</summary>
    public bool IsOrderTakingJs { get; set; }
    /// <summary>余额和分享客信息</summary>
    public UserMyMoney userMyMoney { get; set; }
    #endregion

    #region 登录
    /// <summary>登录方式: "1" 微信, "2" QQ, "3" 手机</summary>
    public string LoginType { get; set; }
    /// <summary>绑定手机: 1 第三方登录后绑定, 2 更换手机号</summary>
    public int BindPhoneType { get; set; }
    /// <summary>第三方 OpenId</summary>
    public string OpenId { get; set; }
    /// <summary>第三方昵称</summary>
    public string ThirdName { get; set; }
    /// <summary>第三方性别, "男" 或 "女"</summary>
    public string ThirdGender { get; set; }
    /// <summary>第三方头像网址</summary>
    public string ThirdHeadUrl { get; set; }
    #endregion

    #region 页面状态
    /// <summary>首页第一次打开, 检查版本</summary>
    public bool IsFirstMainPage { get; set; } = true;
    /// <summary>首页当前的标签, 即底部按钮名; 没登录时只有万年历可用</summary>
    public string NavigationFlag { get; set; } = "btn_wannianli";
    /// <summary>网页的标题</summary>
    public string WebViewTitle { get; set; }
    /// <summary>网页的地址</summary>
    public string WebViewUrl { get; set; }
    /// <summary>分享图片的编号</summary>
    public string ShareFlag { get; set; }
    /// <summary>老黄历要看的日期</summary>
    public DateTime HuangLiDataTime { get; set; }
    /// <summary>万年历农历模式下今天的日期</summary>
    public NongLiInitRiShuJu NongLiData { get; set; }
    /// <summary>万年历节气历模式下今天的日期</summary>
    public JieQiLiInitRiShuJu JieQiLiData { get; set; }
    #endregion

    #region 测算
    /// <summary>起名的条件</summary>
    public QMUserInputData QiMingData { get; set; }
    /// <summary>八字排盘的条件</summary>
    public BaZiPaiPanInputData BaZiPaiPanData { get; set; } = new BaZiPaiPanInputData();
    /// <summary>八字反推生日的条件</summary>
    public BaZiZalraRixInputData BaZiZalraRixData { get; set; } = new BaZiZalraRixInputData();
    /// <summary>问事求卦: 0 六爻, 1 梅花, 2 六壬, 3 奇门</summary>
    public int WsqgType { get; set; }
    /// <summary>占卜的事项</summary>
    public string ZhanBuType { get; set; }
    /// <summary>卦的六爻: 0 少阴, 1 少阳, 2 老阴, 3 老阳</summary>
    public List<int> LiuGuaList { get; set; }
    /// <summary>起卦时间的回复 (LiuYaoBean 的 JSON)</summary>
    public string LiuYaoBeanString { get; set; }
    /// <summary>风水定向: 1 财喜罗盘, 2 风水定向</summary>
    public int DingXiangType { get; set; }
    /// <summary>风水的宅向</summary>
    public string FengShuiType { get; set; }
    /// <summary>风水定向测出的坐向</summary>
    public string FengShuiZuoXiang { get; set; }
    /// <summary>风水布局的房间</summary>
    public string BuJuType { get; set; }
    /// <summary>生男生女的结果, "男" 或 "女"</summary>
    public string NanNvFlag { get; set; }
    #endregion

    #region 择日
    /// <summary>找到的日子</summary>
    public List<ZeRiChaXunData> ZeRiDateList { get; set; }
    /// <summary>1 宜, 2 忌</summary>
    public int ZeRiYiJiFlag { get; set; }
    /// <summary>事项类别, 0 为婚姻</summary>
    public int ZeRiTypeFlag { get; set; }
    /// <summary>事项</summary>
    public string ZeRiTypeContent { get; set; }
    /// <summary>是否结合八字</summary>
    public bool IsUseBaZi { get; set; }
    /// <summary>本人生日</summary>
    public GongNongLiZhuanHuan ZeRiBirth { get; set; }
    /// <summary>男方生日</summary>
    public GongNongLiZhuanHuan ZeRiManDate { get; set; }
    /// <summary>女方生日</summary>
    public GongNongLiZhuanHuan ZeRiWomanDate { get; set; }
    #endregion
}
