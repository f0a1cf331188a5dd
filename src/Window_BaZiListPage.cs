/*
 * Shows a paged list of the user's saved BaZi records fetched from the server, and lets each
 * record be opened, pinned, unpinned or deleted. Init resets the static Page and requests page 1.
 * HandleUserAddBaZI then clones a row per record from a template and adds a load-more clone while
 * the total page count ZYS exceeds Page. A row's setting button opens SettingDialog. Confirming
 * runs ClickQueDingBianJi, which stores the row in ThisItemTrfm before posting a request, because
 * the pin, unpin and delete handlers act on that stored row when the reply arrives.
 */
using System;
using System.Collections.Generic;
using BDFramework.UI;
using DG.Tweening;
using UnityEngine;
using Application = UnityEngine.Application;
using UnityEngine.SceneManagement;
using LitJson;
using UnityEngine.UI;

/// <summary>
/// UI：Window_BaZiListPage
/// </summary>
[UI((int) WindowsID.Window_BaZiListPage, "Windows/BaZiListPage")]
public class Window_BaZiListPage  : AWindow
{

    #region 生成
    /// <summary>
    /// 状态栏id
    /// </summary>
    [TransformPath("StatusBar")]
    public RawImage StatusBar;

    /// <summary>
    /// 标题栏id
    /// </summary>
    [TransformPath("TitleBar")]
    public RawImage TitleBar;

    /// <summary>
    /// 返回
    /// </summary>
    [TransformPath("TitleBar/back")]
    public UIMessageButton btn_back;

    /// <summary>
    /// 八字记录条目
    /// </summary>
    [TransformPath("ScrollView/Viewport/item")]
    public UIMessageButton btn_BaZiJiLuItem;

    /// <summary>
    /// 八字记录列表
    /// </summary>
    [TransformPath("ScrollView/Viewport/Content")]
    public RectTransform btn_BaZiJiLuList;

    /// <summary>
    /// 加载更多
    /// </summary>
    [TransformPath("ScrollView/Viewport/loadmore")]
    public UIMessageButton btn_HuoQuGengDuo;

    /// <summary>
    /// 无历史记录
    /// </summary>
    [TransformPath("ScrollView/Viewport/NoData")]
    public RawImage NoData;

    /// <summary>
    /// 设置弹窗
    /// </summary>
    [TransformPath("SettingDialog")]
    public RawImage SettingDialog;

    /// <summary>
    /// 弹窗标题
    /// </summary>
    [TransformPath("SettingDialog/Title")]
    public RawImage Dialog_title;

    /// <summary>
    /// 取消编辑
    /// </summary>
    [TransformPath("SettingDialog/option/cancel")]
    public UIMessageButton btn_QuXiaoBianJi;

    /// <summary>
    /// 确定编辑
    /// </summary>
    [TransformPath("SettingDialog/option/sure")]
    public UIMessageButton btn_QueDingBianJi;

    #endregion

    #region 成员变量

    /// <summary>
    /// 页面自己
    /// </summary>
    public static Window_BaZiListPage _thisPage;
    
    /// <summary>
    /// 页码
    /// </summary>
    private static int Page = 0;

    /// <summary>
    /// 点击的子项目的
    /// </summary>
    private Transform ThisItemTrfm;

    /// <summary>
    /// Collects the records of every page received so far; rows are still built straight from each
    /// reply.
    /// </summary>
    List<BaZiJiLuShuJu> _tempJLSJ = new List<BaZiJiLuShuJu>();

    #endregion

    #region 生命周期

    public Window_BaZiListPage(string path) : base(path)
    {
    }

    //初始化 View
    public override void Init()
    {
        // Static reference to the live instance, so code holding no instance can reach this
        // window.
        _thisPage = this;
        base.Init();
        // Skin colour comes from PlayerPrefs key "SkinColor", defaulting to hex e81123, and tints
        // the bars, dialog title and confirm text.
        Color CommonColor = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        StatusBar.color = CommonColor;
        TitleBar.color = CommonColor;
        Dialog_title.color = CommonColor;
        btn_QueDingBianJi.GetComponent<Text>().color = CommonColor;
        // Page is static and outlives the window, so it is reset here; the load below raises it to
        // 1, so the first request asks for page 1.
        Page = 0;
       
        this.btn_back.AddClickEvent((() => { CommonUtil.BackPage(); }));

        btn_HuoQuGengDuo.AddClickEvent(HuoQuGengDuoShuJu);
        
        HuoQuGengDuoShuJu(null);
    }

    void HuoQuGengDuoShuJu(object _Message)
    {
        // Incremented before the request, so Page always equals the page last requested, which
        // HandleUserAddBaZI compares against.
        Page++;
        UserAddBaZiListData(null);
    }


    void ClickQueDingBianJi(BaZiJiLuShuJu data, Transform item)
    {
        Toggle TotopToggle = SettingDialog.transform.Find("Popup/totop").GetComponent<Toggle>();
        Toggle DeleteToggle = SettingDialog.transform.Find("Popup/delete").GetComponent<Toggle>();
        // If neither toggle is checked, confirming only hides the dialog; with both checked, both
        // branches below run and send two requests for the same row.
        if (TotopToggle.isOn | DeleteToggle.isOn)
        {
            if (TotopToggle.isOn)
            {
                if (data.SFZD)
                {
                    ThisItemTrfm = item;
                    Window_BaZiListPage.QuXiaoZhiDingBaZi(data.JLID);
                    // The flag flips as soon as the request is sent rather than in the reply
                    // handler, so the dialog label on the next open shows the opposite action.
                    data.SFZD = false;
                }
                else
                {
                    ThisItemTrfm = item;
                    Window_BaZiListPage.ZhiDingBaZiJiLu(data.JLID);
                    data.SFZD = true;
                }
            }

            if (DeleteToggle.isOn)
            {
                ThisItemTrfm = item;
                Window_BaZiListPage.ShanChuBaZiJiLu(data.JLID);
            }
        }
        else
        {
            SettingDialog.gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// 获取八字记录
    /// </summary>
    /// <param name="_Message"></param>
    public static void UserAddBaZiListData(object _Message)
    {
        
        // Posts a form body such as Uid=42&Page=2; the reply is handled by HandleUserAddBaZI.
        MonoSingleton<HttpHelper>.instance.RequestPost("bz/GetUserAddBaZi",
            string.Format("Uid={0}&Page={1}", UserData.instance.UserId, Page),
            null);
    }

    public void HandleUserAddBaZI(ApiResult data)
    {
        int ReturnCode = data.ReturnCode;
        if (ReturnCode == 0)
        {
            UserAddBaZiJiLu jiLu = JsonMapper.ToObject<UserAddBaZiJiLu>(data.ReturnData);
            _tempJLSJ.AddRange(jiLu.BZSJ);
            // The empty-state image appears only when page 1 is empty; an empty later page hides
            // it.
            if (Page == 1 && jiLu.BZSJ.Count == 0)
            {
                NoData.gameObject.SetActive(true);
            }
            
            else
            {
                NoData.gameObject.SetActive(false);

            }

            // The earlier load-more clone, named "loadmore" below, is destroyed so a fresh one can
            // be appended after the new rows.
            if (btn_BaZiJiLuList.transform.Find("loadmore") != null)
            {
                
                UnityEngine.Object.Destroy(btn_BaZiJiLuList.transform.Find("loadmore").gameObject);
            }

            

            for (int i = 0; i < jiLu.BZSJ.Count; i++)
            {
                var item = jiLu.BZSJ[i];
              // The template row is cloned, activated and parented with worldPositionStays false,
              // so it takes its layout from the list content.
              Transform itemObject=UnityEngine.Object.Instantiate(btn_BaZiJiLuItem).transform;
              itemObject.gameObject.SetActive(true);
              itemObject.SetParent(btn_BaZiJiLuList.transform,false);
                if (item.SFZD)
                {
                    // Pinned rows are tinted DBDBDB; other rows keep the template colour.
                    itemObject.GetComponent<RawImage>().color = CommonUtil.HexToColor("DBDBDB");
                }
                itemObject.Find("ngz").GetComponent<Text>().text = CommonUtil.BaZiYanSeSheZhiStr(item.NGZ);
                itemObject.Find("ygz").GetComponent<Text>().text = CommonUtil.BaZiYanSeSheZhiStr(item.YGZ);
                itemObject.Find("rgz").GetComponent<Text>().text = CommonUtil.BaZiYanSeSheZhiStr(item.RGZ);
                itemObject.Find("sgz").GetComponent<Text>().text = CommonUtil.BaZiYanSeSheZhiStr(item.SGZ);
                itemObject.Find("name").GetComponent<Text>().text = item.XM;
                itemObject.Find("gender").GetComponent<Text>().text = item.XB == 1 ? "男" : "女";
                // For example, 1990-3-5 8:07 renders as 1990年03月05日08点07分.
                itemObject.Find("date").GetComponent<Text>().text =
                    $"{item.CSRQ.Year}年{item.CSRQ.Month:00}月{item.CSRQ.Day:00}日{item.CSRQ.Hour:00}点{item.CSRQ.Minute:00}分";
                // Tapping a row copies its record into the shared BaZiPaiPanData, with SRLX 1,
                // IsRun false and IsXBZ false, then moves to the XianTianMingPan page. The
                // loop-local item gives each closure its own record.
                itemObject.GetComponent<UIMessageButton>().AddClickEvent((o =>
                {
                    UserData.instance.BaZiPaiPanData.XM = item.XM;
                    UserData.instance.BaZiPaiPanData.XB = item.XB;
                    UserData.instance.BaZiPaiPanData.SRLX = 1;
                    UserData.instance.BaZiPaiPanData.IsRun = false;
                    // A new DateTimeEntity is built field by field, so the shared data does not
                    // point at the record's own CSRQ.
                    UserData.instance.BaZiPaiPanData.CSRQ = new DateTimeEntity
                    {
                        Year = item.CSRQ.Year,
                        Month = item.CSRQ.Month,
                        Day = item.CSRQ.Day,
                        Hour = item.CSRQ.Hour,
                        Minute = item.CSRQ.Minute,
                        Second = item.CSRQ.Second
                    };
                    UserData.instance.BaZiPaiPanData.JD = item.JD;
                    UserData.instance.BaZiPaiPanData.WD = item.WD;
                    UserData.instance.BaZiPaiPanData.IsXBZ = false;
                    CommonUtil.NextPage("XianTianMingPan");
                }));
                
                // Clearing first leaves exactly one setting handler on the clone.
                itemObject.Find("setting").GetComponent<UIMessageButton>().RemoveClickEvents();

                itemObject.Find("setting").GetComponent<UIMessageButton>().AddClickEvent((o =>
                {
                    SettingDialog.gameObject.SetActive(true);
                   
                    if (item.SFZD)
                    {
                        SettingDialog.transform.Find("Popup/totop/Label").GetComponent<Text>().text = "取消置顶";
                    }

                    else
                    {
                        SettingDialog.transform.Find("Popup/totop/Label").GetComponent<Text>().text = "置顶记录";
                    }
                    // Confirm and cancel are shared by every row, so each opening of a row's
                    // settings clears and rebinds them to that row's item and itemObject.
                    btn_QueDingBianJi.RemoveClickEvents();

                   
                    btn_QueDingBianJi.AddClickEvent((() =>
                    {
                        
                        ClickQueDingBianJi(item,itemObject);
                        // The toggles are reset after confirming so the next opening starts
                        // unchecked; the dialog stays visible until a reply handler or the
                        // no-selection branch hides it.
                        SettingDialog.transform.Find("Popup/totop").GetComponent<Toggle>().isOn = false;
                        SettingDialog.transform.Find("Popup/delete").GetComponent<Toggle>().isOn = false;
                    }));
                    
                    
                    btn_QuXiaoBianJi.RemoveClickEvents();

                    btn_QuXiaoBianJi.AddClickEvent((() =>
                    {
                        SettingDialog.transform.Find("Popup/totop").GetComponent<Toggle>().isOn = false;
                        SettingDialog.transform.Find("Popup/delete").GetComponent<Toggle>().isOn = false;
                        SettingDialog.gameObject.SetActive(false);
                    }));
                }));

               
            }

            // ZYS is the total page count: with ZYS 3 and Page 2 a load-more button is added, and
            // with Page 3 none is.
            if (jiLu.ZYS > Page)
            {
                Transform loadmoreObject=UnityEngine.Object.Instantiate(btn_HuoQuGengDuo).transform;
                loadmoreObject.gameObject.SetActive(true);
                loadmoreObject.name = "loadmore";
                loadmoreObject.SetParent(btn_BaZiJiLuList.transform,false);
                // Each load-more clone gets its own click handler that fetches the next page.
                loadmoreObject.GetComponent<UIMessageButton>().AddClickEvent(HuoQuGengDuoShuJu);
            }
        }
        else
        {
            CommonUtil.Toast(data.ReturnMessage);
        }
    }

    /// <summary>
    /// 置顶八字记录
    /// </summary>
    /// <param name="JLID"></param>
    public static void ZhiDingBaZiJiLu(int JLID)
    {
        // Same Uid and JLID form body as the unpin and delete requests; only the endpoint differs.
        MonoSingleton<HttpHelper>.instance.RequestPost("bz/StickieUserAddBaZi",
            string.Format("Uid={0}&JLID={1}", UserData.instance.UserId, JLID), null);
    }

    public void HandleZhiDingBaZI(ApiResult data)
    {
        int ReturnCode = data.ReturnCode;
        if (ReturnCode == 0)
        {
            SettingDialog.gameObject.SetActive(false);
            // A pinned row is tinted and moved to sibling index 0, the top of the list.
            this.ThisItemTrfm.GetComponent<RawImage>().color = CommonUtil.HexToColor("DBDBDB");
            this.ThisItemTrfm.SetAsFirstSibling();
        }
        else
        {
            CommonUtil.Toast(data.ReturnMessage);
        }
    }

    /// <summary>
    /// 取消置顶八字记录
    /// </summary>
    /// <param name="JLID"></param>
    public static void QuXiaoZhiDingBaZi(int JLID)
    {
        MonoSingleton<HttpHelper>.instance.RequestPost("bz/CancelStickieUserAddBaZi",
            string.Format("Uid={0}&JLID={1}", UserData.instance.UserId, JLID), null);
    }

    public void HandleQuXiaoZhiDingBaZi(ApiResult data)
    {
        int ReturnCode = data.ReturnCode;
        if (ReturnCode == 0)
        {
            SettingDialog.gameObject.SetActive(false);
            // Unpinned rows go back to white.
            this.ThisItemTrfm.GetComponent<RawImage>().color = CommonUtil.HexToColor("FFFFFF");
            // The row moves to the second-to-last slot. With 6 children and the load-more clone
            // last, it lands at index 4, just above the button.
            this.ThisItemTrfm.SetSiblingIndex(btn_BaZiJiLuList.childCount - 2);
        }
        else
        {
            CommonUtil.Toast(data.ReturnMessage);
        }
    }
    
    /// <summary>
    /// 删除八字记录
    /// </summary>
    /// <param name="JLID"></param>
    public static void ShanChuBaZiJiLu(int JLID)
    {
        MonoSingleton<HttpHelper>.instance.RequestPost("bz/DeleteUserAddBaZi",
            string.Format("Uid={0}&JLID={1}", UserData.instance.UserId, JLID), null);
    }

    public void HandleShanChuBaZiJiLu(ApiResult data)
    {
        int ReturnCode = data.ReturnCode;
        if (ReturnCode == 0)
        {
            SettingDialog.gameObject.SetActive(false);
            // The row is destroyed and the reference cleared, so a stale transform is not reused.
            UnityEngine.Object.Destroy(ThisItemTrfm.gameObject);
            ThisItemTrfm = null;
        }
        else
        {
            CommonUtil.Toast(data.ReturnMessage);
        }
    }
    #endregion
    /// <summary>
    /// 释放
    /// </summary>
    public override void Destroy()
    {
        // Only delegates; neither the static _thisPage nor the static Page is cleared here.
        base.Destroy();
    }

    /// <summary>
    /// 关闭，非立即关闭，可以等待下关闭动画
    /// </summary>
    public override void Close()
    {
        base.Close();
    }

    /// <summary>
    /// 每帧更新
    /// </summary>
    public override void Update()
    {
        // There is no per-frame work beyond the base update.
        base.Update();
    }
}
