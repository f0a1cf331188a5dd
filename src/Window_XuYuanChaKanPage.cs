/*
 * Shows the prayer history of the deity whose id is BlessTowerHelper.PleaseGodId in two lists:
 * XianQiu for prayers in NowPray and ShiXian for those in AchievePray. The two tabs slide the
 * shared FunctionCentent container sideways to switch lists. FirstLoadData reads the record stored
 * by ScreenView_XuYuanChaKanPage after qft/GetPrayRecords and clones a template row per prayer.
 * Tapping a pending row's button posts qft/Votive and, on success, moves that prayer into
 * AchievePray and adds a ShiXian row.
 */
using System.Collections.Generic;
using BDFramework.Net;
using BDFramework.ScreenView;
using BDFramework.UI;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine;
using DG.Tweening;
using LitJson;
using ResourceMgr = BDFramework.ResourceMgr;

/// <summary>
/// 祈愿历史记录
/// </summary>
[UI((int) WindowsID.UI_XUYUANCHAKANPAGE_PAGE, @"Windows/XuYuanChaKanPage")]
public class Window_XuYuanChaKanPage : AWindow
{
    #region  控件属性
    [TransformPath("StatusBar")]   public RawImage StatusBar;
    [TransformPath("TitleBar")]   public RawImage TitleBar;
    [TransformPath("TitleBar/back")]   public UIMessageButton btn_back;
    [TransformPath("FunctionCentent/XuYuan1/icon")]    public Image Img_Icon1;
    [TransformPath("FunctionCentent/XuYuan2/icon")]    public Image Img_Icon2;
    [TransformPath("FunctionCentent/XuYuan2/xuyuan")]    public UIMessageButton btn_xuyuan2;
    [TransformPath("FunctionCentent/XuYuan1/xuyuan")]    public UIMessageButton btn_xuyuan1;
    /// <summary>
    /// Template row kept under Viewport; FirstLoadData clones it per prayer, and clones are
    /// activated explicitly before being parented into the Content below.
    /// </summary>
    [TransformPath("FunctionCentent/XianQiu/Viewport/Item")]    public Transform transform_XianQiuitem;
    [TransformPath("FunctionCentent/XianQiu/Viewport/Content")]    public Transform transform_XianQiuContent;
    [TransformPath("FunctionCentent/ShiXian/Viewport/Item")]    public Transform transform_ShiXianitem;
    [TransformPath("FunctionCentent/ShiXian/Viewport/Content")]    public Transform transform_ShiXianContent;
    [TransformPath("FunctionChoose/weishixian")] public UIMessageButton btn_weishixian;
   [TransformPath("FunctionChoose/yishixian")] public UIMessageButton btn_yishixian;
    
    [TransformPath("FunctionCentent")] public Transform transform_FunctionCentent;
   [TransformPath("FunctionChoose/line")] public Transform transform_line;
   #endregion

   /// <summary>
   /// Skin color read once in Init; the selected tab's text uses it, the other tab uses 323232.
   /// </summary>
   Color skinColor;
    /// <summary>
    /// True while a qft/Votive request is in flight; it blocks a second tap until the reply handler
    /// clears it.
    /// </summary>
    bool isVotePending;
    public  Window_XuYuanChaKanPage(string path) : base(path)
    {
        //xml 路径
    }

    public override void Init()
    {
        base.Init();
        skinColor = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        StatusBar.color = skinColor;
        TitleBar.color = skinColor;
        btn_weishixian.GetComponent<Text>().color = skinColor;
        transform_line.GetComponent<RawImage>().color = skinColor;
        btn_back.AddClickEvent(() =>
        {
            CommonUtil.BackPage();
        });
        btn_xuyuan1.AddClickEvent(() =>
        {
            // Both wish buttons clear IsFirstPray, so a prayer started from this page is posted
            // with IsFirst=False by Window_XuYuanTianXiePage.
            BlessTowerHelper.IsFirstPray = false;
            ScreenViewManager.instance.MainLayer.BeginNavTo("XuYuanTianXiePage");
            
        });
        btn_xuyuan2.AddClickEvent(() =>
        {
            BlessTowerHelper.IsFirstPray = false;
            ScreenViewManager.instance.MainLayer.BeginNavTo("XuYuanTianXiePage");
            
        });
        btn_weishixian.AddClickEvent(()=>
        {
            // Slides the container to x = 360 and the underline to x = -180 over 0.3 s; the
            // btn_yishixian tab uses the mirrored -360 and 180.
            transform_FunctionCentent.DOLocalMoveX(360f, 0.3f);
            transform_line.DOLocalMoveX(-180f, 0.3f);
            btn_weishixian.GetComponent<Text>().color = skinColor;
            btn_yishixian.GetComponent<Text>().color = CommonUtil.HexToColor("323232");
        });
        btn_yishixian.AddClickEvent(()=>
        {
            transform_FunctionCentent.DOLocalMoveX(-360f, 0.3f);
            transform_line.DOLocalMoveX(180f, 0.3f);
            btn_weishixian.GetComponent<Text>().color = CommonUtil.HexToColor("323232");
            btn_yishixian.GetComponent<Text>().color = skinColor;
        });
    }

    public override void FirstLoadData()
    {
        // Requires an entry whose Id equals PleaseGodId; List.Find returns null when none matches,
        // and the GodCode read would then throw.
        PleaseGodsRecord nowRecord = BlessTowerHelper.pleaseGodsRecords.Find(n => n.Id == BlessTowerHelper.PleaseGodId);
        Img_Icon1.sprite = BDFramework.ResourceMgr.BResources.LoadSprite("PicShenXiang", nowRecord.GodCode.ToString());
        Img_Icon2.sprite = Img_Icon1.sprite;
        // The record comes from the screen's qft/GetPrayRecords handler, which removes older
        // records for this deity before adding, so Find returns the latest one.
        QFTPrayRecord QFTEntity = BlessTowerHelper.qFTPrayRecords.Find(n => n.PleaseGodId == BlessTowerHelper.PleaseGodId);
        foreach (var item in QFTEntity.NowPray)
        {
            // Rows depend on the template's child order: child 1 holds the desire and EdgeMaster
            // texts, child 2 holds the button at index 0 and the date at index 1.
            Transform transform = GameObject.Instantiate(transform_XianQiuitem);
            transform.GetChild(1).GetChild(0).GetComponent<Text>().text = item.Desire;
            transform.GetChild(1).GetChild(1).GetComponent<Text>().text = item.EdgeMaster;
            transform.GetChild(2).GetChild(1).GetComponent<Text>().text = item.PrayDate;
            // The closure captures this iteration's transform and item, so each button acts on its
            // own row and prayer.
            transform.GetChild(2).GetChild(0).GetComponent<UIMessageButton>().AddClickEvent(() =>
            {
                if (isVotePending) return;
                isVotePending = true;
                // The row disappears at tap time, before the server answers.
                GameObject.Destroy(transform.gameObject);
                // This shared callback slot holds only one handler, so taps on other rows are
                // ignored until a reply arrives.
                NetMessageProcessing.instance.ApiMsgCallBack = (d) =>
                {
                    ApiResult data = (ApiResult) d;
                    if (data.ReturnCode == 0)
                    {
                        QFTEntity.AchievePray.Add(item);
                        QFTEntity.NowPray.Remove(item);
                        Transform transformsx = GameObject.Instantiate(transform_ShiXianitem);
                        transformsx.GetChild(1).GetChild(0).GetComponent<Text>().text = item.Desire;
                        transformsx.GetChild(1).GetChild(1).GetComponent<Text>().text = item.EdgeMaster;
                        transformsx.GetChild(2).GetChild(1).GetComponent<Text>().text = item.PrayDate;
                        transformsx.gameObject.SetActive(true);
                        transformsx.SetParent(transform_ShiXianContent, false);
                    }
                    Transform.DORotate(new Vector3(0,0,0),0.05f).OnComplete(()=>
                    {
                        LayoutRebuilder.ForceRebuildLayoutImmediate(transform_ShiXianContent.GetComponent<RectTransform>());
                    });
                    // Clearing the shared slot stops later API replies from reaching this handler,
                    // and releasing the flag lets another row be tapped.
                    NetMessageProcessing.instance.ApiMsgCallBack = null;
                    isVotePending = false;
                };
                // Posted only after the callback is assigned, so the reply finds the handler
                // waiting; a prayer with id 7 is sent as PrayId=7.
                HttpHelper.instance.RequestPost("qft/Votive", string.Format("PrayId={0}", item.Id));
            });
            transform.gameObject.SetActive(true);
            transform.SetParent(transform_XianQiuContent, false);
        }
        // The 0.05 s tween's OnComplete forces the Content layout to rebuild after the cloned rows
        // are in place, so the list is sized to them.
        transform_XianQiuitem.DORotate(new Vector3(0,0,0),0.05f).OnComplete(()=>
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(transform_XianQiuContent.GetComponent<RectTransform>());
        });
        // Fulfilled rows use the same child layout but get no button handler.
        foreach (var item in QFTEntity.AchievePray)
        {
            Transform transform = GameObject.Instantiate(transform_ShiXianitem);
            transform.GetChild(1).GetChild(0).GetComponent<Text>().text = item.Desire;
            transform.GetChild(1).GetChild(1).GetComponent<Text>().text = item.EdgeMaster;
            transform.GetChild(2).GetChild(1).GetComponent<Text>().text = item.PrayDate;
            transform.gameObject.SetActive(true);
            transform.SetParent(transform_ShiXianContent, false);
        }
        transform_ShiXianitem.DORotate(new Vector3(0,0,0),0.05f).OnComplete(()=>
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(transform_ShiXianContent.GetComponent<RectTransform>());
        });
        base.FirstLoadData();
    }

    /// <summary>
    /// 在这里修改基类数据
    /// </summary>
    public override void Destroy()
    {
        base.Destroy();
    }
    
    /// <summary>
    /// 隐藏窗口时
    /// </summary>
    public override void Close()
    {
        base.Close();
    }

    /// <summary>
    /// UI 显示时,的刷新函数
    /// </summary>
    public override void Update()
    {
        base.Update();
    }
    
}
