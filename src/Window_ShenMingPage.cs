/*
 * Lists the entries of BlessTowerHelper.DaoJiaoShenMingDic in two grids, switched by two tab
 * buttons that slide a marker line and the shared content panel. Init clones one cell per entry
 * from a hidden template and marks the cells whose key already appears in
 * BlessTowerHelper.pleaseGodsRecords. Each cell is wired to ShowJianJie, which fills a dialog with
 * the entry's name and description. The dialog offers the PleaseGod action only for codes not yet
 * recorded, and tapping it hides it and clears the handlers it added.
 */
using System.Text;
using BDFramework;
using BDFramework.UI;
using UnityEngine;
using UnityEngine.UI;
using System;
using LitJson;
using BDFramework.Http;
using BDFramework.JsonFx;
using BDFramework.Mgr;
using BDFramework.Net;
using BDFramework.ResourceMgr;
using DG.Tweening;
using static BlessTowerHelper;

/// <summary>
/// 模块名：Window_ShenMingPage
/// 创建时间：2025-11-30 12:12
/// 描述：- page displaying introduction of a deity -
/// </summary>
[UI((int)WindowsID.Window_ShenMingPage, "Windows/ShenMingPage")]
public class Window_ShenMingPage : AWindow
{

    #region 对象绑定
    [TransformPath("StatusBar")]
    public RawImage StatusBar;
    [TransformPath("TitleBar")]
    public RawImage TitleBar;
    [TransformPath("TitleBar/back")]
    public UIMessageButton btn_back;
    [TransformPath("FunctionChoose/DaoJiao")]
    public UIMessageButton btn_daojiao;
    [TransformPath("FunctionChoose/FoJiao")]
    public UIMessageButton btn_fojiao;
    [TransformPath("FunctionChoose/Line")]
    public RawImage btn_line;
    [TransformPath("FunctionContent")]
    public Transform FunctionContent;
    [TransformPath("FunctionContent/DaoJiao/Viewport/Content")]
    public GridLayoutGroup gridDaoJiaoContent;
    [TransformPath("FunctionContent/DaoJiao/Viewport/Item")]
    public UIMessageButton gridDaoJiaoItem;
    [TransformPath("FunctionContent/FoJiao/Viewport/Content")]
    public GridLayoutGroup gridFoJiaoCintent;
    [TransformPath("FunctionContent/FoJiao/Viewport/Item")]
    public UIMessageButton gridFoJiaoItem;
    [TransformPath("JianJieDialog")]
    public UIMessageButton JianJieDialog;
    [TransformPath("JianJieDialog/BG/Name/Text")]
    public Text jianjie_name;
    [TransformPath("JianJieDialog/BG/Content")]
    public Text jianjie_content;
    [TransformPath("JianJieDialog/BG/GongFeng")]
    public UIMessageButton jianjie_gongfeng;

    #endregion 对象绑定


    #region public

    #endregion public

    #region override

    public Window_ShenMingPage(string path) : base(path)
    {

    }

    public override void Init()
    {
        
        base.Init();

        // The colour comes from the saved "SkinColor" hex string, falling back to "e81123" when
        // none is stored.
        StatusBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        TitleBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));

        btn_back.AddClickEvent(() => { CommonUtil.BackPage(); });
        btn_daojiao.AddClickEvent(DaoJiaoClick, null);
        btn_fojiao.AddClickEvent(FoJiaoClick, null);
        Transform GridItem = null;
        // IsDao picks the grid: true entries are cloned from the DaoJiao template into its
        // Content, others from the FoJiao template; the templates stay hidden and each clone is
        // activated.
        foreach (var item in BlessTowerHelper.DaoJiaoShenMingDic)
        {
            if (item.Value.IsDao)
            {
                GridItem = UnityEngine.Object.Instantiate(gridDaoJiaoItem.transform);
                GridItem.SetParent(gridDaoJiaoContent.transform);
            }
            else
            {
                GridItem = UnityEngine.Object.Instantiate(gridFoJiaoItem.transform);
                GridItem.SetParent(gridFoJiaoCintent.transform);
            }
            GridItem.gameObject.SetActive(true);
            // Cell children by index: 0 is the image from the "PicShenXiang" sprite set named by
            // icon, 1 is a marker shown when a record with this key exists, 2 is the type text and
            // 3 is the name.
            GridItem.GetChild(0).GetComponent<Image>().sprite = BResources.LoadSprite("PicShenXiang", item.Value.icon);
            GridItem.GetChild(1).gameObject.SetActive(BlessTowerHelper.pleaseGodsRecords.Find(n => n.GodCode == item.Key) != null);
            GridItem.GetChild(2).GetComponent<Text>().text = item.Value.type;
            GridItem.GetChild(3).GetComponent<Text>().text = item.Value.name;
            GridItem.GetComponent<UIMessageButton>().AddClickEvent(ShowJianJie, item.Value);
        }
    }

    private void DaoJiaoClick(object _Message)
    {
        // Moves the line to -180 and the content panel to 360 over 0.3 s. FoJiaoClick mirrors both
        // values, so the panel shifts 720 units between the two tabs.
        btn_line.transform.DOLocalMoveX(-180, 0.3f);
        FunctionContent.DOLocalMoveX(360, 0.3f);

        

    }

    private void FoJiaoClick(object _Message)
    {
        btn_line.transform.DOLocalMoveX(180, 0.3f);
        FunctionContent.DOLocalMoveX(-360, 0.3f);


    }

    private void ShowJianJie(object _Message)
    {
        JianJieDialog.gameObject.SetActive(true);
        // The message is the ShenMing value passed as the cell's click argument in Init.
        ShenMing shenMing = (ShenMing)_Message;
        jianjie_name.text = shenMing.name;
        jianjie_content.text = shenMing.desc;
        // The record lookup here parses icon as an integer, so icon must hold digits or int.Parse
        // throws. The grid marker in Init matches on the dictionary key instead.
        if (BlessTowerHelper.pleaseGodsRecords.Find(n => n.GodCode == int.Parse(shenMing.icon)) != null)
        {
            jianjie_gongfeng.gameObject.SetActive(false);
        }
        else
        {
            jianjie_gongfeng.gameObject.SetActive(true);
            jianjie_gongfeng.AddClickEvent(() =>
            {
                BlessTowerHelper.PleaseGod(int.Parse(shenMing.icon));
            });
        }

        // Closing clears the handlers on both buttons, so the next ShowJianJie starts without the
        // PleaseGod action of the previous entry.
        JianJieDialog.AddClickEvent(() => {

            jianjie_gongfeng.RemoveClickEvents();
            JianJieDialog.RemoveClickEvents();
            JianJieDialog.gameObject.SetActive(false);
        });

        // Rebuilds the description's layout at once so its size matches the new text in the same
        // frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(jianjie_content.GetComponent<RectTransform>());
    }

    /// <summary>
    /// 页面关闭的时候
    /// </summary>
    public override void Destroy()
    {
        base.Destroy();
    }


    public override void Close()
    {
        base.Close();
    }

    public override void Update()
    {
        base.Update();
    }

    #endregion
}
