/*
 * Sets up the main page screen view and maps the main page's network reply codes to their
 * handlers. BeginInit loads windows and, when asked, shows the MainPage window on the bottom
 * layer. ScreenViewCodeBinding registers one callback per reply code. Each callback casts its
 * payload and forwards it either to the page instance held in Window_MainPage._thisPage or to
 * static handlers on Window_BaZiPaiPan. The payload types differ by code, so the cast in each
 * callback has to match what the sender passes for that code.
 */
using BDFramework;
using BDFramework.Mgr;
using BDFramework.UI;
using BDFramework.ScreenView;
using LitJson;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 主页面背景和导航栏
/// </summary>
[ScreenView("MainPage", true)]
public class ScreenView_MainPage : IScreenView
{
	public string Name { get; private set; }
    /// <summary>
    /// Holds the flag last passed to BeginInit, so it records whether the MainPage window was shown
    /// on entry.
    /// </summary>
    public bool IsLoad { get; private set; }
    public void BeginExit()
    {

    }

    public void BeginInit(bool IsLoadPage = true)
    {
        IsLoad = IsLoadPage;
        // Windows are loaded with the argument 1 whatever the flag is; only showing the MainPage
        // window depends on IsLoadPage.
        UIManager.instance.LoadWindows(1, true);
        if (IsLoadPage)
        {
            UIManager.instance.ShowWindow((int)WindowsID.MainPage, true, UILayer.Bottom);
        }
        Debug.Log("进入  MainPage");
    }

    /// <summary>
    /// Each code string here is the key the reply is sent under, so a typo leaves that reply with
    /// no handler. Every binding passes false as its third argument.
    /// </summary>
    public void ScreenViewCodeBinding()
    {
        //登录获得用户信息
        NetMessage.BlindCode("GetUserInfo", (obj) =>
        {           
            // Handlers on the main page are reached through the static _thisPage field when the
            // reply arrives, not captured when the binding is made.
            Window_MainPage._thisPage.HandleUserInfo((ApiResult)obj);
        }, false);
        //获取签到
        NetMessage.BlindCode("UserSign", (obj) =>
        {
           Window_MainPage._thisPage.HandleUserSign((ApiResult)obj);
        }, false);
        //获取更新
        NetMessage.BlindCode("CheckVersion", (obj) =>
        {
           Window_MainPage._thisPage.HandleCheckVersion((ApiResult)obj);
        }, false);

        #region 生歌数据
        //获取十二星座年龄
        NetMessage.BlindCode("jc/GetShiErXingZuoData", (obj) =>
        {
            Window_MainPage._thisPage.HandleShiErXingZuoData((ApiResult)obj);
        }, false);
        #endregion

        #region 日历数据接口       
        //获取每日公历数据
        NetMessage.BlindCode("rl/GetGongRiLiData", (obj) =>
        {
            // The three calendar codes carry a pair whose key is a Transform, not a bare
            // ApiResult; a payload of the other type would throw InvalidCastException in the cast.
            Window_MainPage._thisPage.HandleGongLi((KeyValuePair<Transform, ApiResult>)obj);
        }, false);
        //获取每日农历运势
        NetMessage.BlindCode("rl/GetNongRiLiData", (obj) =>
        {
            Window_MainPage._thisPage.HandleNongLi((KeyValuePair<Transform, ApiResult>)obj);
        }, false);
        //获取每日节气数据
        NetMessage.BlindCode("rl/GetJieQiLiData", (obj) =>
        {
            Window_MainPage._thisPage.HandleJieQiLi((KeyValuePair<Transform, ApiResult>)obj);
        }, false);
        //根据日期获取每日万年历数据
        NetMessage.BlindCode("rl/GetRiLiInfoByRiQi", (obj) =>
        {
            Window_MainPage._thisPage.HandleMeiRiInfoData((ApiResult)obj);
        }, false);
        //获取农历查看权限 和 钱包总额
        NetMessage.BlindCode("rl/UserGouMaiRiLi", (obj) =>
        {
            Window_MainPage._thisPage.HandleUserGouMaiRiLi((ApiResult)obj);
        }, false);
        #endregion

        #region 问大师数据接口
        //获取问题类型
        NetMessage.BlindCode("ds/GetQuestionTypes", (obj) =>
        {
            // The question types are deserialized into the static MasterHelper list before the
            // page is notified, so DsGetQuestionTypes can read the new list.
            MasterHelper.Master_HotQuestionType = JsonMapper.ToObject<List<LC_T_Master_QuestionType>>(((ApiResult)obj).ReturnData);
            Window_MainPage._thisPage.DsGetQuestionTypes();
        }, false);
        #endregion

        #region 百晓生排盘
        //获取所有朝代接口   
        NetMessage.BlindCode("jc/GetAllChaoDai", (obj) =>
        {
            // These handlers are static, so no page instance is looked up for the chart replies.
            Window_BaZiPaiPan.HandleGetAllChaoDai((ApiResult)obj);
        }, false);
        //根据朝代获取朝代接口  
        NetMessage.BlindCode("jc/GetNianHaoByChaoDai", (obj) =>
        {
            Window_BaZiPaiPan.HandleNianHaoByChaoDai((ApiResult)obj);
        }, false);
        //购买解析接口
        NetMessage.BlindCode("jc/GouMaiChaNianHao", (obj) =>
        {
            Window_BaZiPaiPan.HandleGouMaiChaNianHao((ApiResult)obj);
        }, false);
        #endregion

    }
}
