using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using BDFramework.UI;
using BDFramework.ScreenView;
using BDFramework.Net;
using BDFramework.ResourceMgr;
using System;
using LitJson;
using UnityEngine.EventSystems;

[UI((int)WindowsID.WIN_TUIGUANGPAGE, "Windows/TuiGuangPage")]
public class Window_TuiGuangPage : AWindow
{
    //此代码块为自动化工具生成，请不要修改
    //开始注Tag代码块,Tag_Type=TransfromInit
    #region  变量和控件 
    [TransformPath("StatusBar")]
    public RawImage StatusBar;
    [TransformPath("TitleBar")]
    public RawImage TitleBar;
    [TransformPath("TitleBar/back")]
    public UIMessageButton btn_back;
    [TransformPath("TitleBar/rule")]
    public UIMessageButton btn_rule;
    [TransformPath("ScrollView/Viewport/Content/UserInfo/head")]
    public RoundedRawImage img_head;
    [TransformPath("ScrollView/Viewport/Content/UserInfo/name")]
    public Text txt_name;
    [TransformPath("ScrollView/Viewport/Content/UserInfo/rank")]
    public Image img_rank;
    [TransformPath("ScrollView/Viewport/Content/UserInfo/num")]
    public Text txt_num;
    [TransformPath("ScrollView/Viewport/Content/UserInfo/copy")]
    public UIMessageButton btn_copy;
    [TransformPath("ScrollView/Viewport/Content/UserInfo/shengji")]
    public UIMessageButton btn_shengji;
    [TransformPath("ScrollView/Viewport/Content/TiXian")]
    public UIMessageButton btn_TiXian;
    [TransformPath("ScrollView/Viewport/Content/FenSi")]
    public UIMessageButton btn_FenSi;
    [TransformPath("ScrollView/Viewport/Content/FenSi/Num1")]
    public Text txt_zhuce;
    [TransformPath("ScrollView/Viewport/Content/FenSi/Num2")]
    public Text txt_fenxiangke;
    [TransformPath("ScrollView/Viewport/Content/FenSi/Num3")]
    public Text txt_allfenxiangke;
    [TransformPath("ScrollView/Viewport/Content/FenSi/Num4")]
    public Text txt_fensi;
    [TransformPath("ScrollView/Viewport/Content/ShouYi/Num1")]
    public Text txt_jinri;
    [TransformPath("ScrollView/Viewport/Content/ShouYi/Num2")]
    public Text txt_zuori;
    [TransformPath("ScrollView/Viewport/Content/ShouYi/Num3")]
    public Text txt_tdjl;
    [TransformPath("ScrollView/Viewport/Content/ShouYi/Num4")]
    public Text txt_tdxf;
    [TransformPath("ScrollView/Viewport/Content/ShouYi")]
    public UIMessageButton btn_Shouyi;
    [TransformPath("ScrollView/Viewport/Content/Share")]
    public UIMessageButton btn_Share;
    [TransformPath("ScrollView/Viewport/Content/XueTang")]
    public UIMessageButton btn_XueTang;

    #endregion
    #region 其他变量
    /// <summary>
    /// 分享用户的信息
    /// </summary>
    private static JsonData spreadInfoModel;

    #endregion
    #region 构造
    public Window_TuiGuangPage(string path)
    : base(path)
    {
    }
    #endregion

    public override void Init()
    {
        //针对控件的初始化（包含按钮的事件绑定）

        base.Init();
    }
    public override void FirstLoadData()
    {
        //设置颜色
        Color skinColor = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        StatusBar.color = skinColor;
        TitleBar.color = skinColor;
        btn_shengji.GetComponent<RoundedRawImage>().color = skinColor;
        btn_copy.GetComponent<RoundedRawImage>().color = skinColor;

        //返回
        btn_back.AddClickEvent(() => {
            CommonUtil.BackPage();

        });
        //规则
        btn_rule.AddClickEvent(() =>
        {
            UserData.instance.WebViewTitle = "芬香规则";
            UserData.instance.WebViewUrl = "https://static.example/files/Unity/fenxiangke/fenxiang2.html";
            CommonUtil.NextPage("WebviewPage");
        });
        //芬香客学堂
        btn_XueTang.AddClickEvent(()=> 
        {
            UserData.instance.WebViewTitle = "芬香客学堂";
#if UNITY_EDITOR
            UserData.instance.WebViewUrl = "https://static.example/files/Unity/fenxiangke/fenxiang1.html";
#elif UNITY_IOS
             UserData.instance.WebViewUrl  = "https://static.example/files/Unity/fenxiangke/fenxiang1.html?Terminal=iOS";
#elif UNITY_ANDROID
             UserData.instance.WebViewUrl  = "https://static.example/files/Unity/fenxiangke/fenxiang1.html?Terminal=Android";
#endif
            CommonUtil.NextPage("WebviewPage");
        });
        //提现
        btn_TiXian.AddClickEvent(() =>
        {
            CommonUtil.NextPage("YongJinTixian");
        });
        //芬丝（我的用户）
        btn_FenSi.AddClickEvent(()=> {
            ScreenViewManager.instance.MainLayer.BeginNavToLoadApi("WoDeYongHu", () => {
                MonoSingleton<HttpHelper>.instance.RequestPost("GetMyMambers", string.Format("UId={0}&Page=1&IsFx=false", UserData.instance.UserId));
            }, obj => {
                NetMessage.AddDataManager("GetMyMambers", (ApiResult)obj);
                return 0;
            });
        });
        //收益详情
        btn_Shouyi.AddClickEvent(()=> 
        {
            ScreenViewManager.instance.MainLayer.BeginNavTo("WoDeYuePage");
        });
        //点击分享
        btn_Share.AddClickEvent(()=> {
            CommonUtil.NextPage("SharePage");
        });
        //显示头像
        CommonUtil.ShowHead(UserData.instance.HeadIcon, UserData.instance.UserId.ToString(), img_head);
        //显示昵称
        txt_name.text = UserData.instance.NickName;


        //升级分享客
        btn_shengji.AddClickEvent(() => {
            ScreenViewManager.instance.MainLayer.BeginNavToLoadApi("ShengJiFenXiangKe", () => {
                MonoSingleton<HttpHelper>.instance.RequestPost("tg/GetSpreadGrade");
            }, obj => {
                NetMessage.AddDataManager("tg/GetSpreadGrade", JsonMapper.ToObject<List<LC_T_MoneyGradePrice>>(((ApiResult)obj).ReturnData));
                return 0;
            });
        });

        string data = NetMessage.GetDataManager<string>("tg/GetSpreadInfo", false);
        if (!string.IsNullOrEmpty(data))
        {
            spreadInfoModel = JsonMapper.ToObject(data);
        }

        if (spreadInfoModel != null)
        {
            UserData.instance.userMyMoney = new UserMyMoney
            {
                AllMoney = decimal.Parse(spreadInfoModel["AllMoney"].ToString()),
                CanMoney = decimal.Parse(spreadInfoModel["CanMoney"].ToString()),
                CanNotMoney = decimal.Parse(spreadInfoModel["CanNotMoney"].ToString()),
                FrozenMoney = decimal.Parse(spreadInfoModel["FrozenMoney"].ToString()),
                LimitMoney = decimal.Parse(spreadInfoModel["LimitMoney"].ToString()),
                TeamReward = decimal.Parse(spreadInfoModel["TeamReward"].ToString()),
                TeamSpend = decimal.Parse(spreadInfoModel["TeamSpend"].ToString()),
                TotalTackMoney = decimal.Parse(spreadInfoModel["TotalTackMoney"].ToString()),
                Grade = int.Parse(spreadInfoModel["Grade"].ToString()),
                ExpireTime = DateTime.Parse(spreadInfoModel["ExpireTime"].ToString()),
                IsFirstGrade = bool.Parse(spreadInfoModel["IsFirstGrade"].ToString()),
                FrozenTeamMoney = decimal.Parse(spreadInfoModel["FrozenTeamMoney"].ToString())
            };

            string Grade = spreadInfoModel["Grade"].ToString();
            img_rank.sprite = BResources.LoadSprite("PicRank", Grade);
            img_rank.SetNativeSize();

            txt_num.text = spreadInfoModel["InviteCode"].ToString();
            //复制邀请码
            btn_copy.AddClickEvent(() => {
                CommonUtil.Clipboard(txt_num.text);
            });

            //芬丝的数量
            var fenxiangke1 = int.Parse(spreadInfoModel["MyRegisterCount"].ToString());
            txt_zhuce.text = fenxiangke1 > 1000 ? "1000+" : fenxiangke1.ToString();
            //芬丝客的数量
            var fenxiangke = int.Parse(spreadInfoModel["MySpreadCount"].ToString());
            txt_fenxiangke.text = fenxiangke > 1000 ? "1000+" : fenxiangke.ToString();
            //总芬丝客的数量
            var fenxiangke2 = int.Parse(spreadInfoModel["AllSpreadCount"].ToString());
            txt_allfenxiangke.text = fenxiangke2 > 1000 ? "1000+" : fenxiangke2.ToString();
            //总用户的数量
            var fensi = int.Parse(spreadInfoModel["AllMembersCount"].ToString());
            txt_fensi.text = fensi > 10000 ? "10000+" : fensi.ToString();

            //今日预计收益
            txt_jinri.text = spreadInfoModel["TodayProfit"].ToString();
            //昨日收益
            txt_zuori.text = spreadInfoModel["YesterdayProfit"].ToString();
            //团队奖励
            txt_tdjl.text = UserData.instance.userMyMoney.TeamReward.ToString();
            //团队消费
            txt_tdxf.text = UserData.instance.userMyMoney.TeamSpend.ToString();
            //保存利润
            UserData.instance.Commission = UserData.instance.userMyMoney.AllMoney;
        }


        base.FirstLoadData();
    }


    //窗口的销毁
    public override void Destroy()
    {
        base.Destroy();


    }
    //关闭窗口
    public override void Close()
    {
        base.Close();


    }

    //刷新面板
    public override void Update()
    {
        base.Update();
    }

}
