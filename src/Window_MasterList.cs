/*
 * Builds the list of masters for one question type from MasterHelper.Master_QTypePrices, with one
 * row cloned from the template transform_item for each master, all placed under transform_Content.
 * The rows read and write paging state (PageIndex, AllPage, QTypeId) kept in MasterHelper, which
 * this window shares with other code. While pages remain, a Load More button follows the rows.
 * Clicking it removes the button, advances PageIndex and posts ds/SelectMaster for the next page.
 * Later pages are added by calling ReceiveDsSelectMaster again, which can be reached through the
 * static _thisPage.
 */
using System;
using System.Collections.Generic;
using BDFramework.UI;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 模块名：Window_MasterList
/// 描述：- the masters who answer a question type; a row opens the master's profile -
/// </summary>
[UI((int)WindowsID.Window_MasterList, "Windows/MasterList")]
public class Window_MasterList : AWindow
{
    #region 对象绑定
    [TransformPath("StatusBar")]
    public RawImage StatusBar;
    [TransformPath("TitleBar")]
    public RawImage TitleBar;
    [TransformPath("TitleBar/back")]
    public UIMessageButton btn_back;
    [TransformPath("TitleBar/title")]
    public Text txt_title;
    [TransformPath("ScrollView/Viewport/item")]
    public Transform transform_item;
    [TransformPath("ScrollView/Viewport/Content")]
    public Transform transform_Content;
    [TransformPath("ScrollView/Viewport/LoadMore")]
    public Transform transform_LoadMore;
    #endregion 对象绑定

    /// <summary>
    /// Holds the most recent window whose Init ran; it is assigned before base.Init.
    /// </summary>
    public static Window_MasterList _thisPage;

    public Window_MasterList(string path) : base(path)
    {
    }

    public override void Init()
    {
        _thisPage = this;
        base.Init();
        StatusBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        TitleBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        btn_back.AddClickEvent(() => { CommonUtil.BackPage(); });
        txt_title.text = MasterHelper.QTypeName;
        // Every page loaded so far: the first came with the request that opened the list.
        ReceiveDsSelectMaster(MasterHelper.Master_QTypePrices);
    }

    /// <summary>
    /// Appends one row a master, then a Load More while pages remain.
    /// </summary>
    internal void ReceiveDsSelectMaster(List<LC_V_Master_QTypePrice> master_QTypePrices)
    {
        foreach (var item in master_QTypePrices)
        {
            // Every lookup by child index below depends on the template's hierarchy. Card child 0
            // holds the head (0), name (1), price (8) and the reply line (11/1); row child 1 is
            // the notice shown when the master's orders are full.
            var row = UnityEngine.Object.Instantiate(transform_item);
            CommonUtil.ShowHead(item.MasterIcon, item.MasterUserId.ToString(), row.GetChild(0).GetChild(0).GetComponent<RoundedRawImage>());
            row.GetChild(0).GetChild(1).GetComponent<Text>().text = item.MasterName;
            row.GetChild(0).GetChild(8).GetComponent<Text>().text = string.Format("￥{0}", item.HdPrice);
            if (item.IsOrderTakingJs)
            {
                row.GetChild(1).gameObject.SetActive(true);
                row.GetChild(1).GetComponent<Text>().text = item.MasterName + "今日订单已满";
            }
            // As in the favourites: the reply time is averaged over the orders.
            row.GetChild(0).GetChild(11).GetChild(1).GetComponent<Text>().text = $"{(int)Math.Floor(Convert.ToDecimal(item.ReplySpeed) / (item.OrderNumber == 0 ? 1 : item.OrderNumber))}分钟回复";
            // Each iteration's item is a fresh variable, so every click handler keeps its own
            // master.
            row.GetComponent<UIMessageButton>().AddClickEvent(() =>
            {
                if (item.IsOrderTakingJs)
                {
                    CommonUtil.Toast(item.MasterName + "今日订单已满");
                    return;
                }
                MasterHelper.ToDaShiDetail(item.MasterId);
            });
            row.gameObject.SetActive(true);
            // Rows from this call go after any earlier rows, ahead of the Load More button created
            // below.
            row.SetParent(transform_Content, false);
        }

        // With PageIndex 1 and AllPage 3 a button appears; after two loads PageIndex is 3 and none
        // is added.
        if (MasterHelper.PageIndex < MasterHelper.AllPage)
        {
            var more = UnityEngine.Object.Instantiate(transform_LoadMore);
            more.GetComponent<UIMessageButton>().AddClickEvent(() =>
            {
                // The button is destroyed before the request, so at most one Load More is shown at
                // a time. A new one appears only if ReceiveDsSelectMaster runs again.
                UnityEngine.GameObject.Destroy(more.gameObject);
                MasterHelper.PageIndex++;
                MonoSingleton<HttpHelper>.instance.RequestPost("ds/SelectMaster", string.Format("QTypeId={0}&Page={1}",
                    MasterHelper.QTypeId, MasterHelper.PageIndex), null);
            });
            more.gameObject.SetActive(true);
            more.SetParent(transform_Content, false);
        }
    }
}
